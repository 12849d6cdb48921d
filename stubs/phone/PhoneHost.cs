// Stand-in for the phone that hosts the app (on Android, MainActivity and MauiApplication): it
// starts the app the way the platform does and shows what its window holds as text.
using System.Reflection;
using brarenia.core.model;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;
using pha.maui;
using pha.maui.Views;

namespace pha.phone;

public static class PhoneHost
{
    /// <summary>
    /// Starts the app over the data folder given, and gives its window once it has appeared.
    /// Configure may change the app's services first, as a setting would.
    /// </summary>
    public static Window Start(string dataDirectory, Action<MauiAppBuilder>? configure = null)
    {
        // FileSystem takes its platform part only through this internal setter.
        typeof(FileSystem)
            .GetMethod("SetCurrent", BindingFlags.Static | BindingFlags.NonPublic)!
            .Invoke(null, new object[] { new DataFolder(dataDirectory) });
        DispatcherProvider.SetCurrent(new InlineDispatcher());

        var builder = MauiProgram.CreateMauiApp();
        builder.Services.AddSingleton<IAnimationManager>(_ => new AnimationManager(new Ticker()));
        configure?.Invoke(builder);
        var mauiApp = builder.Build();

        var handler = new WindowHandler(mauiApp.Services);
        var app = mauiApp.Services.GetRequiredService<IApplication>();
        var window = (Window)app.CreateWindow(new ActivationState(handler.MauiContext!));
        window.Handler = handler;
        ((IWindow)window).Created();
        ((IWindow)window).Activated();
        return window;
    }

    public static IEnumerable<NavigationPage> Tabs(Window window) => ((TabbedPage)window.Page!).Children.Cast<NavigationPage>();

    public static DataEntryPage EntryPage(Window window) => (DataEntryPage)Tabs(window).Single(t => t.Title == "Enter").RootPage;

    /// <summary>
    /// One entry as the page's row template shows it: its labels' text, the hidden ones left out.
    /// </summary>
    public static string Row(DataEntryPage page, DataEntry entry) => string.Join(" ", RowLabels(page, entry)
        .Where(label => label.IsVisible)
        .Select(label => label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text));

    /// <summary>
    /// A row built from the recent list's item template, inside the list as the list itself does it.
    /// </summary>
    public static View BuildRow(DataEntryPage page, DataEntry entry)
    {
        var list = RecentList(page);
        var row = (View)list.ItemTemplate.CreateContent();
        row.Parent = list;
        row.BindingContext = entry;
        return row;
    }

    static CollectionView RecentList(DataEntryPage page) => page.GetVisualTreeDescendants().OfType<CollectionView>().Single();

    static IEnumerable<Label> RowLabels(DataEntryPage page, DataEntry entry) => BuildRow(page, entry).GetVisualTreeDescendants().OfType<Label>();
}
