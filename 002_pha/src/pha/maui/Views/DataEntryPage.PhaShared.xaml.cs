using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
// Another version of this page, built on pha.shared (HealthDataService, MainPage, location grid
// controls) that this app doesn't have, repeating the handlers of DataEntryPage.xaml.cs; it stays out
// of the build and shares the layout of DataEntryPage.Layout.xaml.cs.
#if PHA_SHARED
using pha.shared;
using pha.shared.services;
#endif
using brarenia.core.model;

namespace pha.maui.Views
{
    public partial class DataEntryPage : ContentPage
    {
#if PHA_SHARED
        private readonly HealthDataService _healthDataService;
        private string _attachedFilePath = string.Empty;
        private string _attachedFileName = string.Empty;
        private string _attachedFileSize = string.Empty;

        // Map mode detection
        public enum LocationEntryMode
        {
            UnifiedField,  // Single smart entry field (internet)
            Split,         // MapPage-style split fields (offline)
            SimpleEntry    // Simple entry without map grid validation
        }
        
        /// <summary>
        /// DetectMapMode, which runs from the constructor, replaces this default before any handler
        /// can read it. In the shown code that always leaves UnifiedField.
        /// </summary>
        public LocationEntryMode LocationMode { get; private set; } = LocationEntryMode.SimpleEntry;

        // Location grid placeholder components
        private LocationGridPlaceholder? _mgrsPlaceholder;
        private LocationGridValidator? _mgrsValidator;
        private LocationGridDisplay? _mgrsDisplay;
        private Grid? _mgrsPlaceholderContainer;

        private MainPage? _parentPage;
        
        // Track if we've selected a saved location (to preserve it during GPS updates)
        private bool _hasSavedLocationSelected = false;
        
        // Track the saved MGRS coordinate to preserve it
        private string? _savedMgrsCoordinate = null;

        public DataEntryPage(HealthDataService healthDataService)
        {
            InitializeComponent();
            _healthDataService = healthDataService ?? throw new ArgumentNullException(nameof(healthDataService));
            
            // Detect map mode and setup appropriate UI
            DetectMapMode();
            
            LoadRecentEntries();
            
            // Load MGRS tracks if available (Split mode) or just GPS coordinates (Unified mode)
            Dispatcher.StartTimer(TimeSpan.FromSeconds(2), () =>
            {
                if (_parentPage != null)
                {
                    if (LocationMode == LocationEntryMode.Split)
                    {
                        // Load MGRS tracks for split mode using parent page's location service
                        // Use an async call to the parent page to get the latest MGRS field
                        _ = Task.Run(async () =>
                        {
                            try
                            {
                                var mgrsField = await _parentPage.GetCurrentMGRSFieldAsync();
                                if (!string.IsNullOrEmpty(mgrsField))
                                {
                                    _mgrsPlaceholder?.LoadMGRSString(mgrsField);
                                    _mgrsValidator?.ValidateAndSet(mgrsField);
                                }
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Debug.WriteLine($"[DataEntry] Error loading MGRS field: {ex.Message}");
                            }
                        });
                    }
                    else
                    {
                        // Show GPS coordinates for unified/simple modes
                        _parentPage.ShowCurrentGPSCoordinates();
                    }
                }
                // Returning false stops the dispatcher timer after this single tick.
                return false; // Don't repeat
            });
        }

        /// <summary>
        /// Detects whether to use split MGRS fields (MapPage-style) or unified field (internet-based)
        /// </summary>
        private void DetectMapMode()
        {
            // Split mode is only used for locally-loaded maps/databases that support grid reference selection
            LocationMode = LocationEntryMode.UnifiedField;
            
            System.Diagnostics.Debug.WriteLine($"[DataEntry] Detected location entry mode: {LocationMode}");
        }

        /// <summary>
        /// Called by MainPage when navigating to data entry
        /// </summary>
        public void SetParentPage(MainPage parentPage)
        {
            // The timers started here and in the constructor read this reference when they fire,
            // not when they are created. Setting it late therefore still takes effect if it
            // happens before they fire.
            _parentPage = parentPage;
            System.Diagnostics.Debug.WriteLine("[DataEntry] Parent page set");
            
            // Build MGRS placeholders immediately
            if (LocationMode == LocationEntryMode.Split)
            {
                // The placeholders must exist before the delayed load below calls LoadMGRSString
                // and ValidateAndSet on them. Otherwise those null-conditional calls silently do
                // nothing.
                BuildMgrsPlaceholders();
            }
            
            // Load current MGRS field - wait a moment for parent to initialize
            Dispatcher.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // The task is discarded, so any failure has to be handled inside
                // LoadMgrsFieldWithRetry. Its catch block does that.
                _ = LoadMgrsFieldWithRetry();
                return false; // Don't repeat
            });
        }
        
        /// <summary>
        /// Loads MGRS field with retry logic to handle location initialization timing issues
        /// </summary>
        private async Task LoadMgrsFieldWithRetry()
        {
            try
            {
                System.Diagnostics.Debug.WriteLine("[DataEntry] Loading current MGRS field...");
                string? currentMgrsField = null;
                
                // Try to get MGRS field multiple times with delays to handle timing issues
                for (int attempt = 1; attempt <= 5; attempt++)
                {
                    System.Diagnostics.Debug.WriteLine($"[DataEntry] MGRS load attempt {attempt}/5");
                    currentMgrsField = await _parentPage?.GetCurrentMGRSFieldAsync();
                    
                    if (!string.IsNullOrEmpty(currentMgrsField))
                    {
                        System.Diagnostics.Debug.WriteLine($"[DataEntry] Successfully got MGRS field: {currentMgrsField}");
                        break;
                    }
                    
                    // No delay follows the last attempt, so the failure branch is reached straight
                    // after attempt 5.
                    if (attempt < 5)
                    {
                        System.Diagnostics.Debug.WriteLine($"[DataEntry] MGRS field not ready, waiting before retry...");
                        // The waits grow 1 s, 2 s, 3 s, 4 s. That gives about 10 s of waiting,
                        // plus the 1 s timer, before the page gives up.
                        await Task.Delay(TimeSpan.FromMilliseconds(1000 * attempt)); // Progressive delay
                    }
                }
                
                if (!string.IsNullOrEmpty(currentMgrsField))
                {
                    // Load MGRS into placeholders if in Split mode
                    if (LocationMode == LocationEntryMode.Split)
                    {
                        _mgrsPlaceholder?.LoadMGRSString(currentMgrsField);
                        _mgrsValidator?.ValidateAndSet(currentMgrsField);
                        System.Diagnostics.Debug.WriteLine($"[DataEntry] Loaded MGRS field into placeholders: {currentMgrsField}");
                    }
                    
                    // For unified mode, show the display of current MGRS
                    else
                    {
                        // In unified mode the grid reference is only shown here. It is not copied
                        // into Location_NameEntry or kept for saving.
                        MGRSDisplayLabel.Text = $"MGRS: {currentMgrsField}";
                        
                        // Make MGRS display visible (it will be set to visible always)
                        MGRSDisplayFrame.IsVisible = true;
                        MGRSDisplayFrame.BackgroundColor = Color.FromArgb("#1a3d1a"); // Dark green background
                        MGRSDisplayLabel.TextColor = Color.FromArgb("#4CAF50");      // Green text
                        
                        System.Diagnostics.Debug.WriteLine($"[DataEntry] Updated unified MGRS display: {currentMgrsField}");
                        
                        // Force layout update
                        MGRSDisplayFrame.InvalidateMeasure();
                    }
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine("[DataEntry] Failed to get MGRS field after all retries");
                    
                    // Only show fallback for unified mode (Split mode placeholders remain empty for manual entry)
                    if (LocationMode != LocationEntryMode.Split)
                    {
                        MGRSDisplayLabel.Text = "MGRS: [Waiting for GPS...]";
                        MGRSDisplayLabel.TextColor = Color.FromArgb("#FFA500"); // Orange for "waiting" state
                        System.Diagnostics.Debug.WriteLine($"[DataEntry] MGRS field: Waiting for GPS");
                    }
                    // For Split mode, leave placeholders empty for manual entry - no harmful fallback displays
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"[DataEntry] Error loading MGRS field: {ex.Message}");
                
                // Only show fallback for unified mode
                if (LocationMode != LocationEntryMode.Split)
                {
                    MGRSDisplayLabel.Text = "MGRS: [Waiting for GPS...]";
                    MGRSDisplayLabel.TextColor = Color.FromArgb("#FFA500");
                }
            }
        }

        /// <summary>
        /// Builds the logical MGRS placeholders for Split mode
        /// </summary>
        private void BuildMgrsPlaceholders()
        {
            try
            {
                // Three equal columns. Every child below spans all three and shares column 0, so
                // the children stack on top of each other instead of sitting side by side.
                _mgrsPlaceholderContainer = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    ColumnSpacing = 5,
                    Margin = new Microsoft.Maui.Thickness(10, 10)
                };

                // Validator (on top)
                _mgrsValidator = new LocationGridValidator();
                Grid.SetColumnSpan(_mgrsValidator, 3);
                _mgrsPlaceholderContainer.Children.Add(_mgrsValidator);

                // Display (below validator)
                _mgrsDisplay = new LocationGridDisplay();
                Grid.SetColumn(_mgrsDisplay, 0);
                Grid.SetColumnSpan(_mgrsDisplay, 3);
                // The display sits under the placeholder and only shows a value. Making it
                // input-transparent lets touches reach the controls beneath it.
                _mgrsDisplay.InputTransparent = true; // Allow touches to pass through
                _mgrsPlaceholderContainer.Children.Add(_mgrsDisplay);

                // Placeholder (events flow through to validator)
                _mgrsPlaceholder = new LocationGridPlaceholder();
                // The change chain runs placeholder → OnMgrsPlaceholderChanged → validator →
                // OnMgrsValidatorChanged → display. Each handler must stay wired for the next
                // stage to update.
                _mgrsPlaceholder.LocationGridChanged += OnMgrsPlaceholderChanged;

                // Wire validation events
                _mgrsValidator.MGRSCoordinateChanged += OnMgrsValidatorChanged;
                _mgrsValidator.ValidationError += OnMgrsValidationError;

                // Add placeholder to container
                Grid.SetColumn(_mgrsPlaceholder, 0);
                Grid.SetColumnSpan(_mgrsPlaceholder, 3);
                // The placeholder is added last and given the highest ZIndex so it stays the
                // topmost, touch-receiving layer.
                _mgrsPlaceholder.ZIndex = 100;
                _mgrsPlaceholderContainer.Children.Add(_mgrsPlaceholder);

                // Replace MGRS1Entry and MGRS2Entry with placeholders
                MGRS1Entry.IsVisible = false;
                MGRS2Entry.IsVisible = false;

                // Find the container and insert
                var parentGrid = MGRS1Entry.Parent as Grid;
                // The container is inserted only if MGRS1Entry sits directly in a Grid. Otherwise
                // the entries stay hidden and no grid input is shown, while the build still counts
                // as successful.
                if (parentGrid != null)
                {
                    var mgrs1Row = Grid.GetRow(MGRS1Entry);
                    Grid.SetRow(_mgrsPlaceholderContainer, mgrs1Row);
                    // The row span of 2 covers the rows of both hidden entries, which assumes
                    // MGRS2Entry is in the row right after MGRS1Entry.
                    Grid.SetRowSpan(_mgrsPlaceholderContainer, 2);
                    Grid.SetColumnSpan(_mgrsPlaceholderContainer, 3);
                    parentGrid.Children.Add(_mgrsPlaceholderContainer);
                }

                // Enable clear buttons
                _mgrsPlaceholder.ShowClearButton(true);
                _mgrsDisplay.ShowClearButton(true);

                System.Diagnostics.Debug.WriteLine("[DataEntry] MGRS placeholders built successfully");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"[DataEntry] Error building MGRS placeholders: {ex.Message}");
            }
        }

        /// <summary>
        /// Handles MGRS placeholder change event (user moved tracks)
        /// </summary>
        private void OnMgrsPlaceholderChanged(object? sender, LocationGridChangedEventArgs e)
        {
            System.Diagnostics.Debug.WriteLine($"[DataEntry] MGRS placeholder changed: {e.AccumulatedGrid}");
            
            // Update validator
            _mgrsValidator?.ValidateAndSet(e.AccumulatedGrid);
            
            // Update Location_Name field
            Location_NameEntry.Text = $"MGRS: {e.AccumulatedGrid}";
        }

        /// <summary>
        /// Handles MGRS validator change event (auto-completion or save)
        /// </summary>
        private void OnMgrsValidatorChanged(object? sender, string fullMgrs)
        {
            System.Diagnostics.Debug.WriteLine($"[DataEntry] Full MGRS constructed: {fullMgrs}");
            
            // Update display
            _mgrsDisplay?.SetMGRSGrid(fullMgrs);
        }

        /// <summary>
        /// Handles MGRS validation error
        /// </summary>
        private void OnMgrsValidationError(object? sender, string? error)
        {
            // A null or empty error means validation now passes and any earlier error should be
            // cleared.
            if (!string.IsNullOrEmpty(error))
            {
                System.Diagnostics.Debug.WriteLine($"[DataEntry] Validation error: {error}");
                _mgrsValidator?.ShowError(error);
            }
            else
            {
                _mgrsValidator?.ClearError();
            }
        }

        private void LoadRecentEntries()
        {
            try
            {
                // Only the 5 most recent entries are listed. If the read throws, the previous list
                // stays as it is.
                var recentEntries = _healthDataService.GetRecentEntries(5);
                RecentEntriesCollection.ItemsSource = recentEntries;
            }
            catch { }
        }

        private async void OnSaveClicked(object? sender, EventArgs e)
        {
            try
            {
                // Check if Data is provided, otherwise use attachment filename as default
                var inputData = Data_Entry?.Text;
                // Whitespace-only data counts as missing. The attachment file name then serves as
                // the entry's data.
                if (string.IsNullOrWhiteSpace(inputData))
                {
                    if (!string.IsNullOrWhiteSpace(_attachedFileName))
                    {
                        inputData = _attachedFileName;
                        StatusLabel.Text = $"Using attachment name as data: {inputData}";
                        System.Diagnostics.Debug.WriteLine($"[DataEntry] No data provided, using attachment filename: {inputData}");
                    }
                    else
                    {
                        StatusLabel.Text = "Error: Data is required (enter data or attach a file)";
                        // These early returns happen before the buttons are disabled, so nothing
                        // needs re-enabling here.
                        return;
                    }
                }

                // Disabling both buttons blocks a second save or a clear while the async
                // validation below is awaited. The finally block re-enables them on every later
                // path, including the validation returns.
                SaveButton.IsEnabled = false;
                ClearButton.IsEnabled = false;
                StatusLabel.Text = "Saving...";

                System.Diagnostics.Debug.WriteLine($"[DataEntry] Saving data: {inputData}");

                // Create structured data
                StructuredDataModel? structuredData = TryParseStructuredData(inputData);

                string locationName = string.Empty;
                string locationCoords = string.Empty;
                // Date and time are stored as separate UTC strings, "yyyy-MM-dd" and "HH:mm:ss".
                // The date and time pickers on the form are not read.
                string timestampDate = DateTime.UtcNow.Date.ToString("yyyy-MM-dd");
                string timestampTime = DateTime.UtcNow.ToString("HH:mm:ss");

                System.Diagnostics.Debug.WriteLine($"[DataEntry] Current LocationMode: {LocationMode}");

                if (LocationMode == LocationEntryMode.Split)
                {
                    System.Diagnostics.Debug.WriteLine("[DataEntry] Split mode path");
                    
                    // Validate MGRS grid placeholders
                    if (_mgrsValidator == null || !_mgrsValidator.ValidateGridHierarchy())
                    {
                        string error = _mgrsValidator?.ValidationText ?? "Please fill grid hierarchy in order: 100k region → value";
                        StatusLabel.Text = $"Error: {error}";
                        return;
                    }

                    // Get full MGRS string
                    string? mgrsString = _mgrsValidator.MGRSCoordinate;
                    if (string.IsNullOrEmpty(mgrsString))
                    {
                        StatusLabel.Text = "Error: Could not construct MGRS coordinate";
                        return;
                    }
                    
                    System.Diagnostics.Debug.WriteLine($"[DataEntry] MGRS string: {mgrsString}");

                    // Validate against map bounds if available
                    if (_parentPage != null)
                    {
                        // An invalid result always blocks the save in Split mode. A warning on a
                        // valid result is shown but does not stop it.
                        var (isValid, constructed, warning, _) = await _parentPage.TryConstructAndValidateMGRSAsync(mgrsString);
                        
                        if (!isValid)
                        {
                            StatusLabel.Text = warning ?? "Error: MGRS coordinate outside database region";
                            return;
                        }
                        
                        if (!string.IsNullOrEmpty(warning))
                        {
                            System.Diagnostics.Debug.WriteLine($"[DataEntry] Validation warning: {warning}");
                            StatusLabel.Text = warning;
                        }
                    }

                    // Set location fields
                    locationName = $"MGRS: {mgrsString}";
                    locationCoords = mgrsString;
                    
                    System.Diagnostics.Debug.WriteLine($"[DataEntry] Split mode set locationName={locationName}, locationCoords={locationCoords}");
                }
                else if (LocationMode == LocationEntryMode.UnifiedField || LocationMode == LocationEntryMode.SimpleEntry)
                {
                    System.Diagnostics.Debug.WriteLine($"[DataEntry] Unified/Simple mode path with field: {Location_NameEntry.Text}");
                    
                    // Validate unified field
                    if (string.IsNullOrWhiteSpace(Location_NameEntry.Text))
                    {
                        StatusLabel.Text = "Error: Location is required";
                        return;
                    }

                    // The typed text is always saved as Location_Name. Only Location_Coords can
                    // differ, taking either the preserved or the constructed grid value.
                    var constructedLocation = Location_NameEntry.Text;
                    
                    System.Diagnostics.Debug.WriteLine($"[DataEntry] Location entered: {constructedLocation}");

                    // IMPORTANT: In unified mode, always preserve the MGRS field if it exists and is valid
                    // This prevents GPS coordinates from overriding the user's intended grid reference
                    // Only validate and use the text if no MGRS field has been preserved
                    if (!string.IsNullOrEmpty(_savedMgrsCoordinate))
                    {
                        System.Diagnostics.Debug.WriteLine($"[DataEntry] Using preserved MGRS field: {_savedMgrsCoordinate}");
                        locationCoords = _savedMgrsCoordinate;
                    }
                    else if (_parentPage != null)
                    {
                        // No MGRS field preserved, validate and construct the text input
                        System.Diagnostics.Debug.WriteLine($"[DataEntry] No MGRS field preserved, validating text input");
                        var (isValid, constructed, warning, errorMessage) = await _parentPage.TryConstructAndValidateMGRSAsync(constructedLocation);
                        
                        System.Diagnostics.Debug.WriteLine($"[DataEntry] Validation result - isValid: {isValid}, constructed: {constructed}, warning: {warning}, errorMessage: {errorMessage}");
                        
                        if (!isValid)
                        {
                            // If it's a warning (connectivity/bounds check failure) but not an error,
                            // default to SimpleEntry mode and proceed with the location name
                            if (!string.IsNullOrEmpty(warning) && string.IsNullOrEmpty(errorMessage))
                            {
                                System.Diagnostics.Debug.WriteLine($"[DataEntry] Validation couldn't be performed (default to SimpleEntry): {warning}");
                                StatusLabel.Text = $"Note: {warning}";
                                locationCoords = constructedLocation; // Use the input as-is for SimpleEntry mode
                            }
                            else
                            {
                                StatusLabel.Text = errorMessage ?? "Error: Location validation failed";
                                return;
                            }
                        }
                        else
                        {
                            // Valid MGRS from text input, use it
                            System.Diagnostics.Debug.WriteLine($"[DataEntry] Text input validation success - raw: {constructedLocation}, constructed: {constructed}");
                            // Location_Coords receives the normalised value returned by
                            // validation, not the raw input.
                            locationCoords = constructed;
                            
                            if (!string.IsNullOrEmpty(warning))
                            {
                                System.Diagnostics.Debug.WriteLine($"[DataEntry] Validation warning: {warning}");
                                StatusLabel.Text = $"Note: {warning}";
                            }
                        }
                    }
                    else
                    {
                        // Fallback - use text as-is
                        locationCoords = constructedLocation;
                    }

                    // Set location fields
                    locationName = constructedLocation;
                    
                    System.Diagnostics.Debug.WriteLine($"[DataEntry] Unified/Simple mode set locationName={locationName}, locationCoords={locationCoords}");
                }
                
                System.Diagnostics.Debug.WriteLine($"[DataEntry] Final location data - locationName={locationName}, locationCoords={locationCoords}");

                // Create entry
                var entry = new HealthDataEntry
                {
                    Data = inputData,
                    StructuredData = structuredData,
                    Location_Name = locationName,
                    Location_Coords = locationCoords,
                    Timestamp_Date = timestampDate,
                    Timestamp_Time = timestampTime
                };

                // Attachment data
                if (!string.IsNullOrWhiteSpace(_attachedFileName))
                {
                    entry.AttachedFileName = _attachedFileName;
                    entry.AttachedFilePath = _attachedFilePath;
                    entry.AttachedFileSize = _attachedFileSize;
                    System.Diagnostics.Debug.WriteLine($"[DataEntry] Adding attachment: {_attachedFileName}");
                }

                // Save
                _healthDataService.SaveEntry(entry);
                System.Diagnostics.Debug.WriteLine("[DataEntry] Entry saved successfully");

                // Clear form after successful save, but preserve MGRS field
                ClearForm(preserveMgrsField: true);
                // Set after ClearForm, which empties the status.
                StatusLabel.Text = "✓ Entry saved successfully";
                LoadRecentEntries();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"[DataEntry] Save error: {ex.Message}");
                // Exceptions from parsing, validation or SaveEntry all end here. The form is not
                // cleared, so the user can retry.
                StatusLabel.Text = $"Error: {ex.Message}";
            }
            finally
            {
                SaveButton.IsEnabled = true;
                ClearButton.IsEnabled = true;
            }
        }

        /// <summary>
        /// Attempt to parse structured data from key=value text
        /// </summary>
        private StructuredDataModel? TryParseStructuredData(string input)
        {
            // The split below breaks on ',' and '\n'. A '\r' left by CRLF input is removed by
            // Trim, so "bp=120/80, hr=72" yields the keys bp and hr.
            if (string.IsNullOrWhiteSpace(input))
                return null;

            try
            {
                var model = new StructuredDataModel();

                // Check for key=value pairs (comma or newline separated)
                if (input.Contains('='))
                {
                    var pairs = input.Split(new[] { ',', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var pair in pairs)
                    {
                        // Only the first '=' splits a pair, so "note=a=b" gives key "note" and
                        // value "a=b". Pieces without '=' are skipped.
                        var parts = pair.Split('=', 2);
                        if (parts.Length == 2)
                        {
                            var key = parts[0].Trim();
                            var value = parts[1].Trim();
                            model.SetValue(key, value);
                        }
                    }
                }

                // Returning null when no pair was accepted keeps StructuredData empty instead of
                // storing a model with no parameters.
                return model.Parameters.Count > 0 ? model : null;
            }
            catch
            {
                return null;
            }
        }

        private void OnClearClicked(object? sender, EventArgs e)
        {
            // Use the same smart clearing logic for manual clear or post-save clear
            ClearForm(preserveMgrsField: false);
        }

        /// <summary>
        /// Smart form clearing that preserves important fields like MGRS grid references
        /// </summary>
        private void ClearForm(bool preserveMgrsField = true)
        {
            // Clear data-related fields (always clear after successful save)
            Data_Entry.Text = "";
            AttachFileNameLabel.Text = "";
            AttachFilePath.Text = "";
            AttachFileSize.Text = "";
            PreviewImage.Source = null;
            PreviewImage.IsVisible = false;
            AttachmentContainer.IsVisible = false;
            
            // Clearing these fields is what stops the next save from attaching the previous file.
            // The OnSaveClicked fallback also checks _attachedFileName.
            _attachedFilePath = string.Empty;
            _attachedFileName = string.Empty;
            _attachedFileSize = string.Empty;
            
            // Preserve location fields if requested (after save, keep the location for next entry)
            if (!preserveMgrsField)
            {
                // Full clear: reset map location fields
                System.Diagnostics.Debug.WriteLine("[DataEntry] Full form clear - resetting location fields");
                Location_NameEntry.Text = "";
                _mgrsPlaceholder?.ClearSelection();
                _mgrsValidator?.Clear();
                _mgrsDisplay?.Clear();
                _hasSavedLocationSelected = false;
                // After this the save path has to validate the typed text again.
                _savedMgrsCoordinate = null;
            }
            else
            {
                // Preserve location fields for next entry (saved location remains for next save)
                System.Diagnostics.Debug.WriteLine("[DataEntry] Clearing form but preserving location fields for next entry");
                // Don't clear Location_NameEntry.Text, MGRS placeholders, validator, or display
                // This allows user to immediately save another attachment at the same location
            }
            
            // Always clear status and form title
            StatusLabel.Text = "";
            // This resets the title on every clear, including the one after a save.
            FormTitle.Text = "Health Data Entry";
        }


        private async void OnPickFileClicked(object? sender, EventArgs e)
        {
            try
            {
                var result = await FilePicker.Default.PickAsync();

                if (result != null)
                {
                    System.Diagnostics.Debug.WriteLine($"[DataEntry] File picked: {result.FileName}");

                    // Check if image
                    if (IsImageFile(result.FileName))
                    {
                        // A non-image file hides the preview, so the previous image does not stay
                        // beside a new attachment.
                        await LoadAndShowImage(result.FullPath);
                    }
                    else
                    {
                        PreviewImage.IsVisible = false;
                    }
                    
                    // Picked files are referenced at their picker path and not copied into app
                    // storage, unlike the photo paths below.
                    _attachedFilePath = result.FullPath;
                    _attachedFileName = result.FileName;
                    
                    var fileInfo = new FileInfo(result.FullPath);
                    // The size is the byte count stored as a decimal string, for example "20480".
                    _attachedFileSize = fileInfo.Length.ToString();

                    AttachFileNameLabel.Text = result.FileName;
                    AttachFilePath.Text = result.FullPath;
                    AttachFileSize.Text = fileInfo.Length.ToString();
                    AttachmentContainer.IsVisible = true;
                    
                    System.Diagnostics.Debug.WriteLine($"[DataEntry] Attachment set: {_attachedFileName}, {_attachedFileSize} bytes");
                    
                    // Update data entry field with filename if it's empty
                    if (string.IsNullOrWhiteSpace(Data_Entry.Text))
                    {
                        Data_Entry.Text = result.FileName;
                        System.Diagnostics.Debug.WriteLine($"[DataEntry] Data field empty, set to filename: {result.FileName}");
                    }
                    
                    // Save immediately
                    System.Diagnostics.Debug.WriteLine("[DataEntry] Saving immediately with attachment");
                    // The handler is started without being awaited, so this method returns before
                    // the save finishes. Validation failures only show on StatusLabel, and the
                    // attachment stays selected.
                    OnSaveClicked(null, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"[DataEntry] File pick error: {ex.Message}");
                StatusLabel.Text = $"Error: {ex.Message}";
            }
        }

        private async void OnTakePhotoClicked(object? sender, EventArgs e)
        {
            try
            {
                // If capture is unsupported, the method returns without any message.
                if (MediaPicker.Default.IsCaptureSupported)
                {
                    var photo = await MediaPicker.Default.CapturePhotoAsync();
                    if (photo != null)
                    {
                        // The photo is stored under its own file name in the app data folder.
                        // File.Create overwrites an existing file of the same name.
                        var filePath = Path.Combine(FileSystem.AppDataDirectory, photo.FileName);
                        using (var stream = await photo.OpenReadAsync())
                        using (var fileStream = File.Create(filePath))
                        {
                            // The streams are disposed before the preview and FileInfo read the
                            // file, so the copy is complete and the size is final.
                            await stream.CopyToAsync(fileStream);
                        }

                        // Load for preview
                        await LoadAndShowImage(filePath);

                        _attachedFilePath = filePath;
                        _attachedFileName = photo.FileName;
                        
                        var fileInfo = new FileInfo(filePath);
                        _attachedFileSize = fileInfo.Length.ToString();

                        AttachFileNameLabel.Text = photo.FileName;
                        AttachFilePath.Text = filePath;
                        AttachFileSize.Text = fileInfo.Length.ToString();
                        AttachmentContainer.IsVisible = true;
                        
                        System.Diagnostics.Debug.WriteLine($"[DataEntry] Photo captured: {photo.FileName}, {filePath}");
                        
                        // Update data entry field with filename if it's empty
                        if (string.IsNullOrWhiteSpace(Data_Entry.Text))
                        {
                            Data_Entry.Text = photo.FileName;
                            System.Diagnostics.Debug.WriteLine($"[DataEntry] Data field empty, set to filename: {photo.FileName}");
                        }
                        
                        // Save immediately
                        System.Diagnostics.Debug.WriteLine("[DataEntry] Saving immediately with photo");
                        OnSaveClicked(null, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                StatusLabel.Text = $"Error: {ex.Message}";
            }
        }

        private async void OnPickPhotoClicked(object? sender, EventArgs e)
        {
            try
            {
                var result = await MediaPicker.Default.PickPhotoAsync();
                if (result != null)
                {
                    // Gallery picks are copied into app data the same way as captured photos, with
                    // the same name-collision overwrite.
                    var filePath = Path.Combine(FileSystem.AppDataDirectory, result.FileName);
                    using (var sourceStream = await result.OpenReadAsync())
                    using (var destStream = File.Create(filePath))
                    {
                        await sourceStream.CopyToAsync(destStream);
                    }

                    // Load for preview
                    await LoadAndShowImage(filePath);

                    _attachedFilePath = filePath;
                    _attachedFileName = result.FileName;
                    
                    var fileInfo = new FileInfo(filePath);
                    _attachedFileSize = fileInfo.Length.ToString();

                    AttachFileNameLabel.Text = result.FileName;
                    AttachFilePath.Text = filePath;
                    AttachFileSize.Text = fileInfo.Length.ToString();
                    AttachmentContainer.IsVisible = true;
                    
                    System.Diagnostics.Debug.WriteLine($"[DataEntry] Photo picked: {result.FileName}, {filePath}");
                    
                    // Update data entry field with filename if it's empty
                    if (string.IsNullOrWhiteSpace(Data_Entry.Text))
                    {
                        Data_Entry.Text = result.FileName;
                        System.Diagnostics.Debug.WriteLine($"[DataEntry] Data field empty, set to filename: {result.FileName}");
                    }
                    
                    // Save immediately
                    System.Diagnostics.Debug.WriteLine("[DataEntry] Saving immediately with picked photo");
                    OnSaveClicked(null, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                StatusLabel.Text = $"Error: {ex.Message}";
            }
        }

        /// <summary>
        /// Only the attachment is dropped. Data text that was auto-filled from the file name stays
        /// in place.
        /// </summary>
        private void OnRemoveAttachmentClicked(object? sender, EventArgs e)
        {
            _attachedFilePath = string.Empty;
            _attachedFileName = string.Empty;
            _attachedFileSize = string.Empty;
            PreviewImage.Source = null;
            PreviewImage.IsVisible = false;
            AttachmentContainer.IsVisible = false;
        }

        /// <summary>
        /// Load image from path and display in preview
        /// </summary>
        private async Task LoadAndShowImage(string imagePath)
        {
            try
            {
                // FromFile loads lazily, so a bad image usually shows up as an empty preview, not
                // as this catch.
                var imageSource = ImageSource.FromFile(imagePath);
                PreviewImage.Source = imageSource;
                PreviewImage.IsVisible = true;
                System.Diagnostics.Debug.WriteLine($"Image loaded: {imagePath}");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Failed to load image: {ex.Message}");
                PreviewImage.IsVisible = false;
            }
        }

        /// <summary>
        /// Check if file is an image based on extension
        /// </summary>
        private bool IsImageFile(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
                return false;

            // GetExtension keeps the dot and the comparison is lower-cased, so "scan.JPG" counts
            // as an image. A name without an extension does not.
            var ext = System.IO.Path.GetExtension(fileName).ToLower();
            return ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".gif" || ext == ".bmp" || ext == ".webp";
        }
#endif
    }
}
