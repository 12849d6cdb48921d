namespace brarenia.core.model;

public class DataStore {
    /// <summary>
    /// Id is a fresh GUID string per instance unless a caller overwrites it, as in DataEntry.
    /// </summary>
    public string Id { get; set; } = Guid.NewGuid().ToString();
    public string Name { get; set; } = string.Empty;
}
