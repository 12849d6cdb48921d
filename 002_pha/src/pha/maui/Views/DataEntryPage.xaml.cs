/*
 * Backs a MAUI form for recording a data entry (free text, a location, a local date and time, and
 * an optional file or photo) into the data store named "default", and lists that store's recent
 * entries. On appearing, the page finds or creates that store, loads up to ten recent entries and,
 * if the location field is empty, asks for permission and fills it from the device position
 * through reverse geocoding. The bound properties read and write private fields, so handlers that
 * change a field directly raise the matching change notifications themselves. Saving validates the
 * form, copies it into a new entry, stores it, then clears the form and starts a new location
 * lookup. Selecting a listed entry copies its text and location back into the form.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using brarenia.core.model;
using brarenia.core.services;
using pha.maui.Services;

namespace pha.maui.Views;

public partial class DataEntryPage : ContentPage 
{
    private readonly IDataStoreServices _dataStoreServices;
    private readonly IDataEntryServices _dataEntryServices;
    private readonly ILocationService _locationService;
    private readonly IGeocodingService _geocodingService;

    /// <summary>
    /// Filled by LoadRecentEntries, which clears and refills this same instance so the bound list
    /// sees the changes.
    /// </summary>
    private ObservableCollection<DataEntry> recentEntries = new();

    private string _structuredData = "";
    /// <summary>
    /// Holds the location being edited. Its coordinates are set only by a device fix or a selected
    /// entry, and stay null when the name is typed by hand.
    /// </summary>
    private brarenia.core.model.Location _Location = new();
    /// <summary>
    /// Holds local time; Timestamp_Date and Timestamp_Time each replace one half of it.
    /// </summary>
    private DateTime _timestamp = DateTime.Now;
    private DataStore? _dataStore;
    /// <summary>
    /// These four attachment fields are filled together by ProcessSelectedFile and nulled together
    /// by ClearAttachment. A null name means no attachment.
    /// </summary>
    private byte[] _attachedFileData;
    private string _attachedFileName;
    private string _attachedFileMimeType;
    private int? _attachedFileSize;


    public ICommand EntrySelectedCommand { get; }

    public string StructuredData
    {
        get => _structuredData;
        set
        {
            _structuredData = value;
            OnPropertyChanged(nameof(StructuredData));
        }
    }

    public string Location_Name
    {
        get => _Location.Name;
        set
        {
            // A name typed by hand no longer matches the last fix, so the coordinates are dropped
            // along with it. The entry's two-way binding writes the shown name back, which keeps them.
            if (value == _Location.Name)
                return;
            _Location.Name = value;
            _Location.Latitude = null;
            _Location.Longitude = null;
            _Location.Altitude = null;

            OnPropertyChanged(nameof(Location_Name));
            OnPropertyChanged(nameof(Location_Coords));
        }
    }

    /// <summary>
    /// Read-only text for the current coordinates, shown only when both latitude and longitude are
    /// set.
    /// </summary>
    public string Location_Coords
    {
        get 
        { 
            if (_Location.Latitude != null && _Location.Longitude != null)
            {
                // Invariant culture keeps a dot as the decimal separator, e.g. latitude 48.1 and
                // longitude 11.5 give "(48.100000 / 11.500000)".
                return $"({_Location.Latitude.Value.ToString("F6", System.Globalization.CultureInfo.InvariantCulture)} / {_Location.Longitude.Value.ToString("F6", System.Globalization.CultureInfo.InvariantCulture)})";                
            }
            return ""; 
        }
    }


    public DateTime Timestamp_Date
    {
        get => _timestamp.Date;
        set
        {
            // Keeps the existing time of day: a stored 14:30 on May 1 with a new date of May 3
            // gives 14:30 on May 3.
            _timestamp = value.Date.Add(_timestamp.TimeOfDay);
            OnPropertyChanged(nameof(Timestamp_Date));
        }
    }

    public TimeSpan Timestamp_Time
    {
        get => _timestamp.TimeOfDay;
        set
        {
            // Keeps the existing date and swaps in the new time, so both pickers can be set in
            // either order.
            _timestamp = _timestamp.Date.Add(value);
            OnPropertyChanged(nameof(Timestamp_Time));
        }
    }

    public ObservableCollection<DataEntry> RecentEntries
    {
        get => recentEntries;
        set
        {
            recentEntries = value;
            OnPropertyChanged();
        }
    }

    public string AttachedFileName
    {
        // The placeholder text is only for display; HasAttachment checks the field, not this
        // getter.
        get => _attachedFileName ?? "No file attached";
        set
        {
            _attachedFileName = value;
            OnPropertyChanged(nameof(AttachedFileName));
            OnPropertyChanged(nameof(HasAttachment));
        }
    }

    public string AttachedFileSize
    {
        get => _attachedFileSize.HasValue
            ? "Size: " + FormatFileSize(_attachedFileSize.Value)
            : "";
        set
        {
            // Optionally parse and store the raw value in bytes
            if (int.TryParse(value, out var size))
            {
                _attachedFileSize = size;
            }
            OnPropertyChanged(nameof(AttachedFileSize));
        }
    }

    public bool HasAttachment => !string.IsNullOrEmpty(_attachedFileName);

    /// <summary>
    /// Uses 1024-based units with one decimal, e.g. 1536 gives "1.5 KB", 2621440 gives "2.5 MB" and
    /// 900 gives "900 bytes".
    /// </summary>
    private string FormatFileSize(int bytes)
    {
        if (bytes >= 1024 * 1024)
            return $"{bytes / (1024.0 * 1024.0):F1} MB";
        if (bytes >= 1024)
            return $"{bytes / 1024.0:F1} KB";
        return $"{bytes} bytes";
    }


    public DataEntryPage(
        IDataStoreServices dataStoreServices, 
        IDataEntryServices dataEntryServices,
        ILocationService locationService,
        IGeocodingService geocodingService)
    {
        InitializeComponent();

        // Created before BindingContext is set, so the bindings find the command already in place
        // when they attach.
        EntrySelectedCommand = new Command<DataEntry>(OnEntrySelected);

        // The page is its own view model, so the XAML bindings resolve against the properties
        // above.
        BindingContext = this;

        _dataStoreServices = dataStoreServices;
        _dataEntryServices = dataEntryServices;
        _locationService = locationService;
        _geocodingService = geocodingService;
 
    }

    protected async override void OnAppearing()
    {
        base.OnAppearing();
        // The store must be resolved first, because LoadRecentEntries reads its Id.
        PrepareStore();
        LoadRecentEntries();
        await Task.Delay(500);
        await TryGetLocation();
    }

    /// <summary>
    /// Runs only while the location name is empty, so a name the user typed or picked from an entry
    /// is never replaced. Permission refusal and lookup failures end in an alert and leave the
    /// field for manual entry.
    /// </summary>
    private async Task TryGetLocation()
    {
        if (string.IsNullOrEmpty(Location_Name))
        {
            try
            {
                // On the iOS simulator the page shows only the simulator notice; on every other
                // platform it shows the general settings message.
                if (!await _locationService.RequestLocationPermissionAsync())
                {
                    // Show iOS-specific message for simulator
                    if (Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS &&
                        Microsoft.Maui.Devices.DeviceInfo.DeviceType == Microsoft.Maui.Devices.DeviceType.Virtual)
                    {
                        await DisplayAlert(
                            "Location Access",
                            "Location services may not work properly in the iOS Simulator. Please test on a physical device for full location functionality.",
                            "OK");
                        return;
                    }

                    await DisplayAlert(
                        "Location Access",
                        "Location access is required to automatically fill your location. Please ensure location services are enabled in your device settings. You can still manually enter your location.",
                        "OK");
                    return;
                }

                var location = await _locationService.GetCurrentLocationAsync();
                // A null fix leaves the form unchanged without any message.
                if (location != null)
                {
                    await ProcessLocation(location);
                }
            }
            catch (Exception)
            {
                await DisplayAlert(
                    "Location Error",
                    "Unable to get your current location. You can still manually enter your location.",
                    "OK");
            }
        }
    }


    private async Task ProcessLocation(Microsoft.Maui.Devices.Sensors.Location location)
    {
        // If the geocoder returns no name, the raw coordinates become the name, e.g. "Current
        // Location (48.100000, 11.500000)".
        var locationName = await _geocodingService.GetLocationNameAsync(location);
        if (string.IsNullOrEmpty(locationName))
        {
            locationName = $"Current Location ({location.Latitude:F6}, {location.Longitude:F6})";
        }

        // The lookup is awaited, so the user may have typed a name meanwhile; the fix is applied
        // only if the field is still empty.
        if (string.IsNullOrEmpty(Location_Name))
        {
            Location_Name = locationName;
            // The coordinates are set after the name because the Location_Name setter clears them.
            _Location.Latitude = location.Latitude;
            _Location.Longitude = location.Longitude;
            _Location.Altitude = location.Altitude;
            OnPropertyChanged(nameof(Location_Coords));
        }
    }

    private void PrepareStore()
    {
        // Looks the store up by name and creates it if it is missing, so _dataStore is set
        // afterwards unless CreateDataStore returns null.
        _dataStore = _dataStoreServices.GetDataStoreByName("default");
        if (_dataStore == null)
        {
            _dataStore = _dataStoreServices.CreateDataStore(new DataStore { Name = "default" });
        }
    }

    private void LoadRecentEntries()
    {
        // Asks for at most ten entries of the current store; the order shown is the order
        // returned.
        var recentEntries = _dataEntryServices.GetMostRecentDataEntriesByDataStoreId(_dataStore.Id, 10);
        RecentEntries.Clear();
        foreach (var entry in recentEntries)
        {
            RecentEntries.Add(entry);
        }
    }

    private async void OnSaveClicked(object sender, EventArgs e)
    {
        try 
        {
            // An entry needs text or an attachment; either one alone is enough.
            if (string.IsNullOrWhiteSpace(_structuredData) && _attachedFileData == null)
            {
                await DisplayAlert("Validation", "Please enter some data before saving.", "OK");
                return;
            }

            // Only the name is required; an entry may be saved without coordinates.
            if (string.IsNullOrWhiteSpace(_Location.Name))
            {
                await DisplayAlert("Validation", "Please enter a location before saving.", "OK");
                return;
            }

            // Add visual feedback
            if (sender is Button button)
            {
                await button.ScaleTo(0.95, 100);
                await button.ScaleTo(1, 100);
            }

            // Create a completely new DataEntry object
            var dataEntry = new DataEntry
            {
                StructuredData = _structuredData,
                Location = new brarenia.core.model.Location 
                {
                    Name = _Location.Name,
                    Latitude = _Location.Latitude,
                    Longitude = _Location.Longitude,
                    Altitude = _Location.Altitude
                },
                // The pickers give local time; the field and the list's ordering are UTC.
                TimestampUTC = _timestamp.ToUniversalTime(),
                // File attachment properties
                BinaryData = _attachedFileData,
                BinaryDataFilename = _attachedFileName,
                BinaryDataMimeType = _attachedFileMimeType,
                BinaryDataSize = _attachedFileSize
            };

            // Save to database
            _dataEntryServices.AddDataEntry(_dataStore.Id, dataEntry);

            // Add the new entry to our collection
            RecentEntries.Add(dataEntry);

            // Clear the form
            StructuredData = string.Empty;
            // Clearing the name also clears the coordinates through the setter, which leaves the
            // field empty so TryGetLocation below will fill it again.
            Location_Name = string.Empty;
            Timestamp_Date = DateTime.Now;
            Timestamp_Time = DateTime.Now.TimeOfDay;
            // Clearing nulls only this page's fields; the byte array stays referenced by the saved
            // entry.
            ClearAttachment();

            // After clearing
            LoadRecentEntries();  // Refresh the collection

            // Get new location for next entry
            await TryGetLocation();
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Uses the selected entry as a template. The location is copied into a new object so later
    /// edits in the form do not change the listed entry, and the timestamp is reset to now rather
    /// than taken from the entry. Any current attachment is left as it is.
    /// </summary>
    private void OnEntrySelected(DataEntry entry)
    {
        if (entry == null) return;
        
        StructuredData = entry.StructuredData;
        // An entry without a location gives an empty name and no coordinates.
        var selectedLocation = entry.Location ?? new brarenia.core.model.Location();
        _Location = new brarenia.core.model.Location
        {
            Name = selectedLocation.Name,
            Latitude = selectedLocation.Latitude,
            Longitude = selectedLocation.Longitude,
            Altitude = selectedLocation.Altitude
        };
        OnPropertyChanged(nameof(Location_Name));
        OnPropertyChanged(nameof(Location_Coords));

        Timestamp_Date = DateTime.Now;
        Timestamp_Time = DateTime.Now.TimeOfDay;
    }

    private async void OnClearClicked(object sender, EventArgs e)
    {
        StructuredData = string.Empty;
        // The emptied name lets the lookup below refill the location from the device.
        Location_Name = string.Empty;
        Timestamp_Date = DateTime.Now;
        Timestamp_Time = DateTime.Now.TimeOfDay;
        ClearAttachment();

        // Try to get location when clearing form
        await TryGetLocation();
    }

    private async void OnPickFileClicked(object sender, EventArgs e)
    {
        try
        {
            var file = await FilePicker.Default.PickAsync();

            if (file != null)
            {
                await ProcessSelectedFile(file);
            }
        }
        catch (Exception ex)
        {
            await DisplayAlert("Error", "Unable to pick file: " + ex.Message, "OK");
        }
    }

    private async void OnTakePhotoClicked(object sender, EventArgs e)
    {
        try
        {
            // Devices without camera capture get a notice instead of an exception.
            if (MediaPicker.Default.IsCaptureSupported)
            {
                var photo = await MediaPicker.Default.CapturePhotoAsync();

                if (photo != null)
                {
                    await ProcessSelectedFile(photo);
                }
            }
            else
            {
                await DisplayAlert("Not Supported", "Camera capture is not supported on this device", "OK");
            }
        }
        catch (Exception ex)
        {
            await DisplayAlert("Error", "Unable to take photo: " + ex.Message, "OK");
        }
    }

    private async void OnPickPhotoClicked(object sender, EventArgs e)
    {
        try
        {
            var photo = await MediaPicker.Default.PickPhotoAsync();

            if (photo != null)
            {
                await ProcessSelectedFile(photo);
            }
        }
        catch (Exception ex)
        {
            await DisplayAlert("Error", "Unable to pick photo: " + ex.Message, "OK");
        }
    }

    private void OnRemoveAttachmentClicked(object sender, EventArgs e)
    {
        ClearAttachment();
    }

    /// <summary>
    /// Reads the whole file into memory. On any failure the attachment fields are reset, so a
    /// partly read file is never left attached.
    /// </summary>
    private async Task ProcessSelectedFile(FileResult file)
    {
        try
        {
            using (var stream = await file.OpenReadAsync())
            using (var memoryStream = new MemoryStream())
            {
                await stream.CopyToAsync(memoryStream);
                _attachedFileData = memoryStream.ToArray();
                // Set through the property so that HasAttachment is re-evaluated by the bindings.
                AttachedFileName = file.FileName;
                // Files without a reported content type are stored as the generic binary type.
                _attachedFileMimeType = file.ContentType ?? "application/octet-stream";
                // The size is taken from the bytes actually read, not from any size the picker
                // reports, and the notification is raised by hand because the field is written
                // directly.
                _attachedFileSize = _attachedFileData.Length;
                OnPropertyChanged(nameof(AttachedFileSize));
            }
        }
        catch (Exception ex)
        {
            await DisplayAlert("Error", "Unable to process file: " + ex.Message, "OK");
            ClearAttachment();
        }
    }

    private void ClearAttachment()
    {
        _attachedFileData = null;
        _attachedFileName = null;
        _attachedFileMimeType = null;
        _attachedFileSize = null;
        // All three are raised because each bound value depends on the fields that were just
        // cleared.
        OnPropertyChanged(nameof(AttachedFileName));
        OnPropertyChanged(nameof(AttachedFileSize));
        OnPropertyChanged(nameof(HasAttachment));
    }   

}
