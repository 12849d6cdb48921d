/*
 * Builds the entry page in code. The page-level styles go into Resources first, so
 * FindStaticResource can find them. Then the cards for data, attachments, actions and recent
 * entries are nested into a ScrollView. Bindings name view-model properties by string, and
 * HasAttachment switches between the attachment buttons and the attached-file panel.
 */
using Microsoft.Maui.Controls.Shapes;

namespace pha.maui.Views
{
    public partial class DataEntryPage : ContentPage
    {
        /// <summary>
        /// Builds the page layout, its local styles and bindings
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;

            // Local styles
            var iconLabelStyle = new Style(typeof(Label));
            iconLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "FontAwesome" });
            iconLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 20d });
            iconLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindStaticResource("PrimaryColor") });
            iconLabelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            iconLabelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 10, 0) });
            resources.Add("IconLabelStyle", iconLabelStyle);

            var compactLabelStyle = new Style(typeof(Label));
            compactLabelStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            compactLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindStaticResource("TextPrimaryColor") });
            compactLabelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            compactLabelStyle.Setters.Add(new Setter { Property = VisualElement.MinimumWidthRequestProperty, Value = 80d });
            resources.Add("CompactLabelStyle", compactLabelStyle);

            var attachmentButtonStyle = new Style(typeof(Button))
            {
                BasedOn = FindStaticResource("SecondaryButtonStyle") as Style
            };
            attachmentButtonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            attachmentButtonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10, 5) });
            attachmentButtonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 14d });
            resources.Add("AttachmentButtonStyle", attachmentButtonStyle);

            var inputStyle = new Style(typeof(Entry));
            inputStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource("SurfaceColor") });
            inputStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = FindStaticResource("TextPrimaryColor") });
            inputStyle.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = FindStaticResource("TextSecondaryColor") });
            resources.Add("InputStyle", inputStyle);

            var datePickerStyle = new Style(typeof(DatePicker));
            datePickerStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource("SurfaceColor") });
            datePickerStyle.Setters.Add(new Setter { Property = DatePicker.TextColorProperty, Value = FindStaticResource("TextPrimaryColor") });
            resources.Add("DatePickerStyle", datePickerStyle);

            var timePickerStyle = new Style(typeof(TimePicker));
            timePickerStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource("SurfaceColor") });
            timePickerStyle.Setters.Add(new Setter { Property = TimePicker.TextColorProperty, Value = FindStaticResource("TextPrimaryColor") });
            resources.Add("TimePickerStyle", timePickerStyle);

            Style = FindStaticResource("ContentPageStyle") as Style;
            Title = "Health Data Entry";

            var rootLayout = new VerticalStackLayout { Padding = new Thickness(10) };
            rootLayout.SetValue(VisualElement.BackgroundColorProperty, FindStaticResource("BackgroundColor"));

            // Page title
            var titleLabel = new Label
            {
                Text = "Health Data Entry",
                Style = FindStaticResource("PageTitleStyle") as Style,
                HorizontalOptions = LayoutOptions.Center
            };
            rootLayout.Children.Add(titleLabel);

            // Entry card
            var entryCard = new Frame { Style = FindStaticResource("CardStyle") as Style };
            var entryLayout = new VerticalStackLayout { Spacing = 15 };

            var dataGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 10
            };
            var dataLabel = new Label { Text = "Data:", Style = compactLabelStyle };
            Grid.SetColumn(dataLabel, 0);
            dataGrid.Children.Add(dataLabel);
            var dataEntry = new Entry { Placeholder = "Enter health data", Style = inputStyle };
            dataEntry.SetBinding(Entry.TextProperty, new Binding("StructuredData"));
            Grid.SetColumn(dataEntry, 1);
            dataGrid.Children.Add(dataEntry);
            entryLayout.Children.Add(dataGrid);

            var locationGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 10
            };
            var locationLabel = new Label { Text = "Location:", Style = compactLabelStyle };
            Grid.SetColumn(locationLabel, 0);
            locationGrid.Children.Add(locationLabel);
            var locationEntry = new Entry { Placeholder = "Enter location or wait for GPS", Style = inputStyle };
            locationEntry.SetBinding(Entry.TextProperty, new Binding("Location_Name"));
            Grid.SetColumn(locationEntry, 1);
            locationGrid.Children.Add(locationEntry);
            var locationCoordsLabel = new Label { FontSize = 11, VerticalOptions = LayoutOptions.Center };
            locationCoordsLabel.SetBinding(Label.TextProperty, new Binding("Location_Coords"));
            locationCoordsLabel.SetValue(Label.TextColorProperty, FindStaticResource("TextSecondaryColor"));
            locationCoordsLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Location_Coords", converter: FindStaticResource("IsNotNullOrEmptyConverter") as IValueConverter));
            Grid.SetColumn(locationCoordsLabel, 2);
            locationGrid.Children.Add(locationCoordsLabel);
            entryLayout.Children.Add(locationGrid);

            var timestampGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 10
            };
            var dateLabel = new Label { Text = "Date:", Style = compactLabelStyle };
            Grid.SetColumn(dateLabel, 0);
            timestampGrid.Children.Add(dateLabel);
            var datePicker = new DatePicker { Style = datePickerStyle };
            datePicker.SetBinding(DatePicker.DateProperty, new Binding("Timestamp_Date"));
            Grid.SetColumn(datePicker, 1);
            timestampGrid.Children.Add(datePicker);
            var timeLabel = new Label { Text = "Time:", Style = compactLabelStyle };
            Grid.SetColumn(timeLabel, 2);
            timestampGrid.Children.Add(timeLabel);
            var timePicker = new TimePicker { Format = "HH:mm", Style = timePickerStyle };
            timePicker.SetBinding(TimePicker.TimeProperty, new Binding("Timestamp_Time"));
            Grid.SetColumn(timePicker, 3);
            timestampGrid.Children.Add(timePicker);
            entryLayout.Children.Add(timestampGrid);

            entryCard.Content = entryLayout;
            rootLayout.Children.Add(entryCard);

            // Attachments card
            var attachmentCard = new Frame { Style = FindStaticResource("CardStyle") as Style };
            var attachmentLayout = new VerticalStackLayout();

            var attachmentHeader = new Label
            {
                Text = "Attachments",
                Style = FindStaticResource("SectionHeaderStyle") as Style
            };
            attachmentLayout.Children.Add(attachmentHeader);

            var attachmentButtonsGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 5
            };
            attachmentButtonsGrid.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("HasAttachment", converter: FindStaticResource("InverseBoolConverter") as IValueConverter));

            var selectFileButton = new Button { Text = "Select File", Style = attachmentButtonStyle };
            selectFileButton.Clicked += OnPickFileClicked;
            Grid.SetColumn(selectFileButton, 0);
            attachmentButtonsGrid.Children.Add(selectFileButton);

            var takePhotoButton = new Button { Text = "Take Photo", Style = attachmentButtonStyle };
            takePhotoButton.Clicked += OnTakePhotoClicked;
            Grid.SetColumn(takePhotoButton, 1);
            attachmentButtonsGrid.Children.Add(takePhotoButton);

            var galleryButton = new Button { Text = "Gallery", Style = attachmentButtonStyle };
            galleryButton.Clicked += OnPickPhotoClicked;
            Grid.SetColumn(galleryButton, 2);
            attachmentButtonsGrid.Children.Add(galleryButton);

            attachmentLayout.Children.Add(attachmentButtonsGrid);

            var attachmentBorder = new Border
            {
                StrokeThickness = 1,
                Padding = new Thickness(10),
                Margin = new Thickness(0, 10, 0, 0),
                StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(4) }
            };
            attachmentBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasAttachment"));
            attachmentBorder.SetValue(VisualElement.BackgroundColorProperty, FindStaticResource("SurfaceColor"));
            attachmentBorder.SetValue(Border.StrokeProperty, FindStaticResource("SuccessColor"));

            var attachmentInfoLayout = new VerticalStackLayout();

            var attachedFileNameLabel = new Label { FontAttributes = FontAttributes.Bold };
            attachedFileNameLabel.SetBinding(Label.TextProperty, new Binding("AttachedFileName"));
            attachedFileNameLabel.SetValue(Label.TextColorProperty, FindStaticResource("TextPrimaryColor"));
            attachmentInfoLayout.Children.Add(attachedFileNameLabel);

            var attachedFileSizeLabel = new Label { FontSize = 12 };
            attachedFileSizeLabel.SetBinding(Label.TextProperty, new Binding("AttachedFileSize"));
            attachedFileSizeLabel.SetValue(Label.TextColorProperty, FindStaticResource("TextSecondaryColor"));
            attachmentInfoLayout.Children.Add(attachedFileSizeLabel);

            var removeButton = new Button
            {
                Text = "Remove",
                TextColor = Colors.White,
                FontSize = 14,
                Padding = new Thickness(10, 5),
                Margin = new Thickness(0, 5, 0, 0)
            };
            removeButton.Clicked += OnRemoveAttachmentClicked;
            removeButton.SetValue(VisualElement.BackgroundColorProperty, FindStaticResource("ErrorColor"));
            attachmentInfoLayout.Children.Add(removeButton);

            attachmentBorder.Content = attachmentInfoLayout;
            attachmentLayout.Children.Add(attachmentBorder);

            attachmentCard.Content = attachmentLayout;
            rootLayout.Children.Add(attachmentCard);

            // Action buttons
            var actionGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 10,
                Margin = new Thickness(10, 10)
            };

            var saveButton = new Button { Text = "Save Entry", Style = FindStaticResource("PrimaryButtonStyle") as Style };
            saveButton.Clicked += OnSaveClicked;
            Grid.SetColumn(saveButton, 0);
            actionGrid.Children.Add(saveButton);

            var clearButton = new Button { Text = "Clear Form", Style = FindStaticResource("SecondaryButtonStyle") as Style };
            clearButton.Clicked += OnClearClicked;
            Grid.SetColumn(clearButton, 1);
            actionGrid.Children.Add(clearButton);

            rootLayout.Children.Add(actionGrid);

            // Recent entries card
            var recentCard = new Frame
            {
                Style = FindStaticResource("CardStyle") as Style,
                Margin = new Thickness(10, 20, 10, 20)
            };
            var recentLayout = new VerticalStackLayout();

            var recentHeader = new Label
            {
                Text = "Recent Entries",
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                Margin = new Thickness(0, 0, 0, 10)
            };
            recentHeader.SetValue(Label.TextColorProperty, FindStaticResource("TextPrimaryColor"));
            recentLayout.Children.Add(recentHeader);

            var recentEntriesView = new CollectionView
            {
                SelectionMode = SelectionMode.None,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 0 },
                ItemTemplate = LoadDataTemplate()
            };
            recentEntriesView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("RecentEntries"));
            recentEntriesView.SetValue(VisualElement.BackgroundColorProperty, FindStaticResource("SurfaceColor"));

            var emptyLayout = new VerticalStackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(20)
            };
            var noRecordsLabel = new Label
            {
                Text = "No Records",
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 16
            };
            noRecordsLabel.SetValue(Label.TextColorProperty, FindStaticResource("TextSecondaryColor"));
            emptyLayout.Children.Add(noRecordsLabel);
            var noEntriesLabel = new Label
            {
                Text = "No entries have been recorded yet",
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 14,
                Margin = new Thickness(0, 5, 0, 0)
            };
            noEntriesLabel.SetValue(Label.TextColorProperty, FindStaticResource("TextSecondaryColor"));
            emptyLayout.Children.Add(noEntriesLabel);
            recentEntriesView.EmptyView = emptyLayout;

            recentLayout.Children.Add(recentEntriesView);
            recentCard.Content = recentLayout;
            rootLayout.Children.Add(recentCard);

            Content = new ScrollView
            {
                Style = FindStaticResource("ScrollViewStyle") as Style,
                Content = rootLayout
            };
        }

        /// <summary>
        /// Looks a resource up in the page resources, then in the application resources
        /// </summary>
        private object? FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            // A missing key gives null, so the style or colour it feeds is simply left unset.
            return null;
        }
    }
}
