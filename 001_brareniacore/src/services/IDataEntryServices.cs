/*
 * Contract for entry operations, each scoped by a data store id; single lookups may return null
 * when nothing matches.
 */
using brarenia.core.model;

namespace brarenia.core.services;

public interface IDataEntryServices {
    DataEntry AddDataEntry(string dataStoreId, DataEntry entry);
    DataEntry? GetDataEntryById(string dataStoreId, string entryId);
    IEnumerable<DataEntry> GetDataEntriesByDataStoreId(string dataStoreId);
    bool DeleteDataEntry(string dataStoreId, string entryId);
    IEnumerable<DataEntry> GetMostRecentDataEntriesByDataStoreId(string dataStoreId, int count);
}
