/*
 * Runs the data store and entry services against a real SQLite file, each service on a fresh
 * context from NewContext. The tests cover lookup and deletion of stores, how entries are tied to
 * the store id passed in, the ordering of the newest entries, and whether the place and attachment
 * survive a read through a second context.
 */
using brarenia.core.dotnet.Data;
using brarenia.core.dotnet.services;
using brarenia.core.model;
using Location = brarenia.core.model.Location;
using Microsoft.EntityFrameworkCore;

namespace pha.tests;

public class DataServicesTests {
    /// <summary>
    /// xunit builds a new instance for each test, so the GUID gives every test its own database
    /// file.
    /// </summary>
    private readonly string _path = Path.Combine(Path.GetTempPath(), $"brarenia-{Guid.NewGuid():N}.db");

    private HealthAppDbContext NewContext() {
        var context = new HealthAppDbContext(new DbContextOptionsBuilder<HealthAppDbContext>().UseSqlite($"Data Source={_path}").Options);
        // EnsureCreated builds the tables on first use and leaves an existing database as it is.
        context.Database.EnsureCreated();
        return context;
    }

    [Fact]
    public void Stores_AreFoundByIdAndName_AndNullOnceDeleted() {
        var stores = new DataStoreServices(NewContext());
        var store = stores.CreateDataStore(new DataStore { Name = "default" });
        stores.CreateDataStore(new DataStore { Name = "other" });

        Assert.Equal(new[] { "default", "other" }, stores.ListDataStores().Select(s => s.Name).Order());
        // Assert.Same holds because the same context tracks and hands back the created object.
        Assert.Same(store, stores.GetDataStoreById(store.Id));
        Assert.Same(store, stores.GetDataStoreByName("default"));
        Assert.Null(stores.GetDataStoreById("missing"));
        Assert.Null(stores.GetDataStoreByName("missing"));

        Assert.True(stores.DeleteDataStore(store.Id));
        // A second delete of the same id returns false instead of throwing.
        Assert.False(stores.DeleteDataStore(store.Id));
        Assert.Null(stores.GetDataStoreByName("default"));
    }

    [Fact]
    public void Entries_AreBoundToTheStoreGiven_AndFoundOrDeletedOnlyThere() {
        var entries = new DataEntryServices(NewContext());
        // The entry names store "b" itself, but the store id given as the argument wins, as the
        // first assertion below checks.
        var entry = entries.AddDataEntry("a", new DataEntry { DataStoreId = "b", StructuredData = "in a" });
        entries.AddDataEntry("b", new DataEntry { StructuredData = "in b" });

        Assert.Equal("a", entry.DataStoreId);
        Assert.Equal(new[] { "in a" }, entries.GetDataEntriesByDataStoreId("a").Select(e => e.StructuredData));
        Assert.Same(entry, entries.GetDataEntryById("a", entry.Id));
        // An entry is found only through its own store, so asking under "b" gives null and
        // deleting under "b" leaves it in place.
        Assert.Null(entries.GetDataEntryById("b", entry.Id));

        Assert.False(entries.DeleteDataEntry("b", entry.Id));
        Assert.True(entries.DeleteDataEntry("a", entry.Id));
        Assert.False(entries.DeleteDataEntry("a", entry.Id));
        Assert.Empty(entries.GetDataEntriesByDataStoreId("a"));
    }

    [Fact]
    public void MostRecentEntries_AreTheNewestOfTheirStore_NewestFirst() {
        var entries = new DataEntryServices(NewContext());
        var start = new DateTime(2026, 3, 5, 14, 7, 0);
        // The entries are added out of order at 2, 4, 1 and 3 hours, so the result has to come
        // from sorting by timestamp. With a limit of 3 the newest are 4, 3 and 2, and store "b"'s
        // later entry stays out.
        foreach (var hours in new[] { 2, 4, 1, 3 }) {
            entries.AddDataEntry("a", new DataEntry { StructuredData = $"{hours}", TimestampUTC = start.AddHours(hours) });
        }
        entries.AddDataEntry("b", new DataEntry { StructuredData = "newest elsewhere", TimestampUTC = start.AddDays(1) });

        Assert.Equal(new[] { "4", "3", "2" }, entries.GetMostRecentDataEntriesByDataStoreId("a", 3).Select(e => e.StructuredData));
    }

    [Fact]
    public void AnEntry_KeepsItsPlaceAndAttachmentInTheDatabase() {
        var entry = new DataEntryServices(NewContext()).AddDataEntry("a", new DataEntry {
            StructuredData = "rash",
            Location = new Location { Name = "Bern", Latitude = 46.948, Longitude = 7.4474 },
            BinaryData = new byte[] { 1, 2, 3 },
            BinaryDataFilename = "rash.png",
            BinaryDataMimeType = "image/png",
            BinaryDataSize = 3,
        });

        // A fresh context reads the row back instead of handing out the tracked object.
        var stored = new DataEntryServices(NewContext()).GetDataEntryById("a", entry.Id)!;

        Assert.Equal(new byte[] { 1, 2, 3 }, stored.BinaryData);
        Assert.Equal("rash.png", stored.BinaryDataFilename);
        Assert.Equal("image/png", stored.BinaryDataMimeType);
        Assert.Equal(3, stored.BinaryDataSize);
        Assert.Equal("Bern", stored.Location!.Name);
        Assert.Equal(46.948, stored.Location.Latitude);
        Assert.Equal(7.4474, stored.Location.Longitude);
    }
}
