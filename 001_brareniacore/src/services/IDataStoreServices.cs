/*
 * Contract for creating, listing, finding by id or name, and deleting data stores; lookups may
 * return null.
 */
using brarenia.core.model;

namespace brarenia.core.services;

public interface IDataStoreServices {
    DataStore CreateDataStore(DataStore dataStore);
    List<DataStore> ListDataStores();
    DataStore? GetDataStoreById(string id);
    DataStore? GetDataStoreByName(string name);
    bool DeleteDataStore(string id);
}
