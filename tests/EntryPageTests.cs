using System.Reflection;
using brarenia.core.model;
using Location = brarenia.core.model.Location;
using brarenia.core.services;
using Microsoft.Maui.Storage;
using pha.maui.Views;
using pha.phone;

namespace pha.tests;

[Collection("app")]
public class EntryPageTests
{
    private readonly string _folder = TestApp.NewDataFolder();

    /// <summary>
    /// Puts the entries into the default store, then starts the app again so that the page lists them.
    /// </summary>
    private (Window, DataEntryPage) StartWith(params DataEntry[] entries)
    {
        // The first start creates the default store that the entries go into. The page built by
        // that start has already listed the store, so the app is started again over the same
        // folder.
        var window = TestApp.Start(_folder);
        var store = TestApp.Service<IDataStoreServices>(window).GetDataStoreByName("default")!;
        foreach (var entry in entries)
        {
            TestApp.Service<IDataEntryServices>(window).AddDataEntry(store.Id, entry);
        }
        window = TestApp.Start(_folder);
        return (window, PhoneHost.EntryPage(window));
    }

    private static IEnumerable<DataEntry> Stored(Window window)
    {
        var store = TestApp.Service<IDataStoreServices>(window).GetDataStoreByName("default")!;
        return TestApp.Service<IDataEntryServices>(window).GetDataEntriesByDataStoreId(store.Id);
    }

    private static DataEntry Bern() => new DataEntry
    {
        StructuredData = "Knee pain",
        TimestampUTC = new DateTime(2026, 3, 1, 8, 0, 0),
        Location = new Location { Name = "Bern", Latitude = 46.948, Longitude = 7.4474 },
    };

    private static void Tap(DataEntryPage page, DataEntry entry)
    {
        // Each row carries exactly one tap gesture, and Single throws otherwise. Executing its
        // command with its parameter does what a tap on the phone would do.
        var tap = (TapGestureRecognizer)PhoneHost.BuildRow(page, entry).GestureRecognizers.Single();
        tap.Command.Execute(tap.CommandParameter);
    }

    [Fact]
    public async Task Save_AddsTheFormToTheDefaultStore_ThenClearsItAndReloadsTheList()
    {
        var (window, page) = StartWith(Bern());
        // Tapping the Bern entry fills in its place, which the save keeps: the saved entry has
        // Bern's name and coordinates.
        Tap(page, page.RecentEntries.Single());
        page.StructuredData = "Headache";
        page.Timestamp_Date = new DateTime(2026, 3, 5);
        page.Timestamp_Time = new TimeSpan(14, 30, 0);
        // Changing the date after the time checks that the 14:30 already picked is kept.
        page.Timestamp_Date = new DateTime(2026, 3, 6);

        // The pickers show the phone's local time, one hour ahead of UTC in Zurich in March.
        Environment.SetEnvironmentVariable("TZ", "Europe/Zurich");
        // ClearCachedData makes .NET look up the local zone again. The finally block undoes both
        // steps, so later tests see the machine's own zone.
        TimeZoneInfo.ClearCachedData();
        try
        {
            TestApp.Click(page, "Save Entry");
            // Two rows and emptied text show that the handler stored the entry, cleared the form
            // and reloaded the list.
            await TestApp.Until(() => page.RecentEntries.Count == 2 && page.StructuredData == "");
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", null);
            TimeZoneInfo.ClearCachedData();
        }

        var saved = Stored(window).Single(e => e.StructuredData == "Headache");
        // 14:30 local time on 6 March in Zurich, at UTC+1, is stored as 13:30 UTC.
        Assert.Equal(new DateTime(2026, 3, 6, 13, 30, 0), saved.TimestampUTC);
        Assert.Equal("Bern", saved.Location!.Name);
        Assert.Equal(46.948, saved.Location.Latitude);
        Assert.Equal(7.4474, saved.Location.Longitude);
        // The new entry, dated after the Bern entry of 1 March, heads the list.
        Assert.Equal(saved.Id, page.RecentEntries[0].Id);
        Assert.True(string.IsNullOrEmpty(page.Location_Name));
        Assert.Equal("", page.Location_Coords);
    }

    [Fact]
    public async Task Save_WithoutTextOrAttachment_OrWithoutAPlace_SavesNothingAndKeepsTheForm()
    {
        var window = TestApp.Start(_folder);
        var page = PhoneHost.EntryPage(window);

        // The first click has a place but no text or attachment. The second click has text but an
        // empty place. Neither click may store anything, and the form keeps what was typed.
        page.Location_Name = "Bern";
        TestApp.Click(page, "Save Entry");
        Assert.Equal("Bern", page.Location_Name);
        page.StructuredData = "Headache";
        page.Location_Name = "";
        TestApp.Click(page, "Save Entry");
        // Nothing signals the end here, so a fixed delay gives any save started by the clicks time
        // to reach the database.
        await Task.Delay(500);

        Assert.Empty(Stored(window));
        Assert.Equal("Headache", page.StructuredData);
    }

    [Fact]
    public void RecentList_ShowsTheTenNewestEntriesAsRows()
    {
        var start = new DateTime(2026, 3, 5, 14, 7, 0);
        // Twelve entries are added oldest first, from "note 11" at 11 days before start to "note
        // 0" at start. Only note 0 has an attachment name.
        var entries = Enumerable.Range(0, 12).Reverse().Select(days => new DataEntry
        {
            StructuredData = $"note {days}",
            TimestampUTC = start.AddDays(-days),
            Location = new Location { Name = "Bern" },
            BinaryDataFilename = days == 0 ? "scan.png" : null,
        });

        var (_, page) = StartWith(entries.ToArray());

        // Only the ten newest are listed, newest first, so notes 11 and 10 are left out.
        Assert.Equal(Enumerable.Range(0, 10).Select(days => $"note {days}"), page.RecentEntries.Select(e => e.StructuredData));
        // A row reads day/month, hour:minute, the text, a bullet and the place name, plus "[A]"
        // when a file name is set.
        Assert.Equal("05/03 14:07 note 0 • Bern [A]", PhoneHost.Row(page, page.RecentEntries[0]));
        Assert.Equal("04/03 14:07 note 1 • Bern", PhoneHost.Row(page, page.RecentEntries[1]));
    }

    [Fact]
    public void TappingARow_FillsTheFormWithACopyOfItsTextAndPlace_AndResetsTheTime()
    {
        var (_, page) = StartWith(Bern());
        var listed = page.RecentEntries.Single();
        // The date is moved away from today so that the tap's reset to today can be seen.
        page.Timestamp_Date = new DateTime(2020, 1, 1);

        Tap(page, listed);

        Assert.Equal("Knee pain", page.StructuredData);
        Assert.Equal("Bern", page.Location_Name);
        // Coordinates show with six decimals in parentheses, and their label becomes visible once
        // they are set.
        Assert.Equal("(46.948000 / 7.447400)", page.Location_Coords);
        Assert.True(page.GetVisualTreeDescendants().OfType<Label>().Single(l => l.Text == page.Location_Coords).IsVisible);
        Assert.Equal(DateTime.Today, page.Timestamp_Date);
        // Renaming the place in the form leaves the listed entry unchanged, which shows that the
        // form holds a copy and not the listed Location.
        page.Location_Name = "Thun";
        Assert.Equal("Bern", listed.Location!.Name);
        Assert.Equal(46.948, listed.Location.Latitude);
    }

    [Fact]
    public void ClearForm_EmptiesTheTextThePlaceAndTheAttachment()
    {
        var page = PhoneHost.EntryPage(TestApp.Start(_folder));
        page.StructuredData = "Headache";
        page.Location_Name = "Bern";
        // Clear Form has to empty the text, the place and the attachment together.
        page.AttachedFileName = "scan.png";

        TestApp.Click(page, "Clear Form");

        Assert.Equal("", page.StructuredData);
        Assert.True(string.IsNullOrEmpty(page.Location_Name));
        Assert.False(page.HasAttachment);
    }

    [Fact]
    public async Task Attachments_HideTheAttachButtonsWhileAttached_AndAFailedReadKeepsNone()
    {
        var page = PhoneHost.EntryPage(TestApp.Start(_folder));
        // The attach buttons share one Grid, whose visibility follows HasAttachment.
        var attachButtons = (Grid)TestApp.Button(page, "Select File").Parent;
        Assert.Equal("No file attached", page.AttachedFileName);
        Assert.False(page.HasAttachment);
        Assert.True(attachButtons.IsVisible);

        page.AttachedFileName = "scan.png";
        // The size is set as a byte count and read back as "Size: 1.5 KB", since 1536 / 1024 =
        // 1.5.
        page.AttachedFileSize = "1536";
        Assert.True(page.HasAttachment);
        Assert.False(attachButtons.IsVisible);
        Assert.Equal("Size: 1.5 KB", page.AttachedFileSize);

        TestApp.Click(page, "Remove");
        Assert.Equal("No file attached", page.AttachedFileName);
        Assert.Equal("", page.AttachedFileSize);
        Assert.True(attachButtons.IsVisible);

        // Reading the picked file is the phone's part, so here it fails after the pick.
        var file = Path.Combine(_folder, "scan.png");
        File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
        SetFilePicker(new PickedFile(file));
        try
        {
            TestApp.Click(page, "Select File");
            // The click returns while the async handler is still running; the wait lets it pick
            // the file, fail the read and end without an attachment.
            await Task.Delay(300);
            Assert.False(page.HasAttachment);
            Assert.Equal("", page.AttachedFileSize);
        }
        finally
        {
            SetFilePicker(null);
        }
    }

    [Fact]
    public async Task PlaceFromTheGps_WithNoPositionFromThePhone_LeavesTheNameToTheUser()
    {
        var page = PhoneHost.EntryPage(TestApp.Start(_folder));

        // The page asks for the position half a second after it appears.
        await Task.Delay(800);

        Assert.True(string.IsNullOrEmpty(page.Location_Name));
        Assert.Equal("", page.Location_Coords);
    }

    /// <summary>
    /// FilePicker's default picker has no public setter, so its non-public static SetDefault method
    /// is invoked by reflection.
    /// </summary>
    private static void SetFilePicker(IFilePicker? picker) =>
        typeof(FilePicker).GetMethod("SetDefault", BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, new object?[] { picker });

    private class PickedFile(string path) : IFilePicker
    {
        /// <summary>
        /// Every pick returns a FileResult for the given path without showing any picker.
        /// </summary>
        public Task<FileResult?> PickAsync(PickOptions? options = null) => Task.FromResult<FileResult?>(new FileResult(path));

        public Task<IEnumerable<FileResult?>> PickMultipleAsync(PickOptions? options = null) => throw new NotSupportedException();
    }
}
