/*
 * Builds, in code, the item template that shows each recent data entry on the data-entry page,
 * along with the page's constructor and small helpers the template relies on. The template's
 * factory makes a tappable bordered row with three grid columns: the entry's date and time, its
 * structured data followed by the location name, and an "[A]" marker that appears only when the
 * entry has a binary data filename. Colours and the visibility converter are looked up by resource
 * key through FindResource, first on the page and then on the application. The tap sends the entry
 * itself to EntrySelectedCommand, which is read from the nearest ContentPage ancestor of the row.
 */
using brarenia.core.model;
using Microsoft.Maui.Controls.Internals;

namespace pha.maui.Views;

public partial class DataEntryPage : ContentPage
{
    /// <summary>
    /// Sets up the page from its markup and arranges for OnDisappearing to run once the page is
    /// unloaded.
    /// </summary>
    public DataEntryPage()
    {
        InitializeComponent();

        // Unloaded fires when the page leaves the visual tree. The cast assumes BindingContext is
        // already a DataEntryPage; if it is null or another type, the handler throws.
        Unloaded += (_,_) => ((DataEntryPage)BindingContext).OnDisappearing();
    }

    /// <summary>
    /// Looks up a resource by key, first in the page's own dictionary and then in the
    /// application's, returning null when neither has it or there is no current application.
    /// </summary>
    object FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        // The comparison with true treats a null Application.Current the same as a missing key, so
        // the method returns null instead of throwing.
        return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
    }

    /// <summary>
    /// Applies a binding and returns the same object, which lets a binding be set inside collection
    /// and object initializers and lets calls be nested, as the tap recognizer does to bind both
    /// its command and its parameter.
    /// </summary>
    static T WithBinding<T>(T target, BindableProperty property, BindingBase binding) where T : BindableObject
    {
        target.SetBinding(property, binding);
        return target;
    }

    /// <summary>
    /// Sets the Grid.Column attached property and returns the view, so children can be placed in
    /// their columns while being added in the Children initializer.
    /// </summary>
    static T InColumn<T>(T view, int column) where T : BindableObject
    {
        Grid.SetColumn(view, column);
        return view;
    }

    /// <summary>
    /// Each time the factory runs it builds a new row and calls FindResource again, so resource
    /// changes show up in rows created later. Every TypedBinding getter returns a (value, true)
    /// pair, except the location getter, which returns false when Location is null so that no value
    /// is produced. The setters do nothing, so no edits flow back to the entry. The handlers list
    /// which objects and property names to watch for changes; the location binding watches both the
    /// entry's Location and the location's Name.
    /// </summary>
    DataTemplate LoadDataTemplate() => new DataTemplate(() =>
        new Border
        {
            StrokeThickness = 0,
            BackgroundColor = (Color)FindResource("SurfaceColor"),
            Padding = new Thickness(5, 8),
            GestureRecognizers = 
            {
                WithBinding(
                    WithBinding(
                        new TapGestureRecognizer(),
                        TapGestureRecognizer.CommandProperty,
                        new Binding(nameof(DataEntryPage.EntrySelectedCommand), source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(ContentPage)))),
                    TapGestureRecognizer.CommandParameterProperty,
                    new Binding(".")),
            },
            Content = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(80),
                        new ColumnDefinition(GridLength.Star),
                        new ColumnDefinition(30),
                    },
                    ColumnSpacing = 10,
                    BackgroundColor = Colors.Transparent,
                    Children =
                    {
                        InColumn(new Label { 
                            FormattedText = new FormattedString
                            {
                                Spans =
                                {
                                    WithBinding(new Span
                                    {
                                        FontSize = 12,
                                        TextColor = (Color)FindResource("TextSecondaryColor"),
                                    },
                                    Span.TextProperty,
                                    new TypedBinding<DataEntry, DateTime>(
                                            getter: static de => (de.TimestampUTC, true), 
                                            setter: static (de,_) => {}, 
                                            handlers: new Tuple<Func<DataEntry, object>, string>[]{new (static de => de, nameof(DataEntry.TimestampUTC))}
                                        ) {
                                            // The day and month come first, so a timestamp of 5
                                            // March at 14:07 shows "05/03" and then, after the
                                            // space span, "14:07" in bold. The value is formatted
                                            // as stored, with no time-zone conversion in this
                                            // binding.
                                            StringFormat = "{0:dd/MM}"
                                        }),
                                    new Span
                                    {
                                        Text = " ",
                                    },
                                    WithBinding(new Span
                                    {
                                        FontSize = 12,
                                        TextColor = (Color)FindResource("TextPrimaryColor"),
                                        FontAttributes = FontAttributes.Bold,
                                    },
                                    Span.TextProperty,
                                    new TypedBinding<DataEntry, DateTime>(
                                            getter: static de => (de.TimestampUTC, true), 
                                            setter: static (de,_) => {}, 
                                            handlers: new Tuple<Func<DataEntry, object>, string>[]{new (static de => de, nameof(DataEntry.TimestampUTC))}
                                        ) {
                                            // A 24-hour format with no seconds; 09:05 and 21:05
                                            // show as "09:05" and "21:05".
                                            StringFormat = "{0:HH:mm}"
                                        }),
                                }
                            }
                        }, 0),
                        InColumn(new Label {
                            LineBreakMode = LineBreakMode.TailTruncation,
                            FormattedText = new FormattedString
                            {
                                Spans =
                                {
                                    WithBinding(new Span { 
                                        FontAttributes = FontAttributes.Bold,
                                        TextColor = (Color)FindResource("TextPrimaryColor"),
                                    },
                                    Span.TextProperty,
                                    new TypedBinding<DataEntry, string>(
                                            getter: static de => (de.StructuredData, true), 
                                            setter: static (de,_) => {}, 
                                            handlers: new Tuple<Func<DataEntry, object>, string>[]{new (static de => de, nameof(DataEntry.StructuredData))}
                                        )),
                                    new Span
                                    {
                                        Text = " • ",
                                        TextColor = (Color)FindResource("TextSecondaryColor"),
                                    },
                                    WithBinding(new Span
                                    {
                                        FontSize = 12,
                                        TextColor = (Color)FindResource("TextSecondaryColor"),
                                    },
                                    Span.TextProperty,
                                    new TypedBinding<DataEntry, string>(
                                            getter: static de => de.Location != null ? (de.Location.Name, true) : (default(string), false), 
                                            setter: static (de,_) => {}, 
                                            handlers: new Tuple<Func<DataEntry, object>, string>[]{new (static de => de, nameof(DataEntry.Location)), new (static de => de.Location, nameof(DataEntry.Location.Name))}
                                        )),
                                }
                            }
                        }, 1),
                        WithBinding(InColumn(new Label {
                            FontAttributes = FontAttributes.Bold,
                            Text = "[A]",
                            FontSize = 12,
                            TextColor = (Color)FindResource("AccentColor"),
                            HorizontalOptions = LayoutOptions.End,
                        }, 2),
                        VisualElement.IsVisibleProperty,
                        new TypedBinding<DataEntry, string>(
                                    getter: static de => (de.BinaryDataFilename, true), 
                                    setter: static (de,_) => {}, 
                                    handlers: new Tuple<Func<DataEntry, object>, string>[]{new (static de => de, nameof(DataEntry.BinaryDataFilename))}
                                    ) { 
                                    // IsVisible is a boolean, so the filename string must pass
                                    // through this converter, found by key on the page or the
                                    // application, before it can set the marker's visibility.
                                    Converter = (IValueConverter)FindResource("IsNotNullOrEmptyConverter"),
                                }),
                    },
                },
        }
    );
    }
