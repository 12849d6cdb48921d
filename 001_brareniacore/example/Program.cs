// The library in short: a data store in a SQLite file, two entries, the most recent ones, a delete.
using brarenia.core.dotnet.Data;
using brarenia.core.dotnet.services;
using brarenia.core.model;
using Microsoft.EntityFrameworkCore;

// The first argument, if given, names the database file, which lets a run's data be kept and
// looked at afterwards.
var path = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "brarenia-example.db");
// Each run starts from an empty file.
File.Delete(path);
var options = new DbContextOptionsBuilder<HealthAppDbContext>().UseSqlite($"Data Source={path}").Options;
using var context = new HealthAppDbContext(options);
// EnsureCreated builds the tables from the model on the freshly deleted file; without it the first
// SaveChanges would fail on missing tables.
context.Database.EnsureCreated();

// Both services share the one context, so each sees what the other has saved.
var stores = new DataStoreServices(context);
var entries = new DataEntryServices(context);

// CreateDataStore saves at once and returns the same object, whose Id got a new GUID when it was
// constructed.
var store = stores.CreateDataStore(new DataStore { Name = "example" });
Console.WriteLine($"CreateDataStore: \"{store.Name}\" with id {store.Id}");

// AddDataEntry sets DataStoreId to store.Id before saving, so the entry need not name its store
// itself.
var walk = entries.AddDataEntry(store.Id, new DataEntry {
    StructuredData = "Morning walk, 40 minutes",
    TimestampUTC = DateTime.UtcNow.AddHours(-2),
    Location = new Location { Name = "Bern", Latitude = 46.948, Longitude = 7.4474 },
});
Console.WriteLine($"AddDataEntry: \"{walk.StructuredData}\" in store {walk.DataStoreId}");

// All the characters are ASCII, so the UTF-8 reading is 11 bytes, and BinaryDataSize below records
// 11.
var reading = "120/80 mmHg"u8.ToArray();
var pressure = entries.AddDataEntry(store.Id, new DataEntry {
    StructuredData = "Blood pressure",
    BinaryData = reading,
    BinaryDataFilename = "blood-pressure.txt",
    BinaryDataMimeType = "text/plain",
    BinaryDataSize = reading.Length,
});
Console.WriteLine($"AddDataEntry: \"{pressure.StructuredData}\" in store {pressure.DataStoreId}");

Console.WriteLine("GetMostRecentDataEntriesByDataStoreId:");
// Sorted by TimestampUTC, newest first, and cut to at most 10 entries.
foreach (var entry in entries.GetMostRecentDataEntriesByDataStoreId(store.Id, 10)) {
    var place = entry.Location == null ? "no place" : $"{entry.Location.Name} ({entry.Location.Latitude}, {entry.Location.Longitude})";
    var attachment = entry.BinaryDataFilename == null ? "no attachment" : $"{entry.BinaryDataFilename}, {entry.BinaryDataMimeType}, {entry.BinaryDataSize} bytes";
    Console.WriteLine($"  {entry.TimestampUTC:yyyy-MM-dd HH:mm} \"{entry.StructuredData}\", {place}, {attachment}");
}

// The first delete finds the walk and prints True; the second finds nothing and prints False
// instead of throwing.
Console.WriteLine($"DeleteDataEntry: {entries.DeleteDataEntry(store.Id, walk.Id)}");
Console.WriteLine($"DeleteDataEntry, the same entry again: {entries.DeleteDataEntry(store.Id, walk.Id)}");
// Only the blood pressure entry remains, so the count is 1.
Console.WriteLine($"GetDataEntriesByDataStoreId: {entries.GetDataEntriesByDataStoreId(store.Id).Count()} entry left");
