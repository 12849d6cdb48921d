/*
 * Keeps data entries in the shared context, each reached through its store: every lookup, listing
 * and delete filters on DataStoreId as well as the entry's id. Add and delete save at once, and
 * the readers return finished lists, not open queries. Delete goes through GetDataEntryById, so an
 * entry that exists under another store counts as missing and gives false.
 */
using brarenia.core.dotnet.Data;
using brarenia.core.model;
using brarenia.core.services;

namespace brarenia.core.dotnet.services;

public class DataEntryServices : IDataEntryServices {
    private readonly HealthAppDbContext _context;

    public DataEntryServices(HealthAppDbContext context) {
        _context = context;
    }

    public DataEntry AddDataEntry(string dataStoreId, DataEntry entry) {
        // The store given here wins over whatever store the entry named before.
        entry.DataStoreId = dataStoreId;
        _context.DataEntries.Add(entry);
        _context.SaveChanges();
        return entry;
    }

    /// <summary>
    /// Null when the id is unknown or belongs to another store.
    /// </summary>
    public DataEntry? GetDataEntryById(string dataStoreId, string entryId) =>
        _context.DataEntries.FirstOrDefault(e => e.DataStoreId == dataStoreId && e.Id == entryId);

    public IEnumerable<DataEntry> GetDataEntriesByDataStoreId(string dataStoreId) =>
        _context.DataEntries.Where(e => e.DataStoreId == dataStoreId).ToList();

    public bool DeleteDataEntry(string dataStoreId, string entryId) {
        var entry = GetDataEntryById(dataStoreId, entryId);
        if (entry == null) {
            return false;
        }
        _context.DataEntries.Remove(entry);
        _context.SaveChanges();
        return true;
    }

    /// <summary>
    /// Entries with equal TimestampUTC have no set order among themselves, so which of them makes
    /// the cut is not fixed.
    /// </summary>
    public IEnumerable<DataEntry> GetMostRecentDataEntriesByDataStoreId(string dataStoreId, int count) =>
        _context.DataEntries
            .Where(e => e.DataStoreId == dataStoreId)
            .OrderByDescending(e => e.TimestampUTC)
            .Take(count)
            .ToList();
}
