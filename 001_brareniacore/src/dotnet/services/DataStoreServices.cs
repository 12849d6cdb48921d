/*
 * Creates, lists, finds and deletes data stores in the shared context, saving right after each add
 * or remove. The id lookup uses Find, which can answer from entities the context already tracks
 * without a query. The name lookup takes the first match, so with duplicate names, which store
 * comes back is not fixed. Deleting an unknown id gives false.
 */
using brarenia.core.dotnet.Data;
using brarenia.core.model;
using brarenia.core.services;

namespace brarenia.core.dotnet.services;

public class DataStoreServices : IDataStoreServices {
    private readonly HealthAppDbContext _context;

    public DataStoreServices(HealthAppDbContext context) {
        _context = context;
    }

    public DataStore CreateDataStore(DataStore dataStore) {
        _context.DataStores.Add(dataStore);
        _context.SaveChanges();
        return dataStore;
    }

    public List<DataStore> ListDataStores() => _context.DataStores.ToList();

    public DataStore? GetDataStoreById(string id) => _context.DataStores.Find(id);

    public DataStore? GetDataStoreByName(string name) => _context.DataStores.FirstOrDefault(s => s.Name == name);

    public bool DeleteDataStore(string id) {
        var dataStore = GetDataStoreById(id);
        if (dataStore == null) {
            return false;
        }
        _context.DataStores.Remove(dataStore);
        _context.SaveChanges();
        return true;
    }
}
