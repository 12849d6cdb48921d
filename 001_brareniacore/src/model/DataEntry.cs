/*
 * Record for one data entry: new instances get a GUID string id and UTC times, plus optional
 * location, text and binary payload fields.
 */
namespace brarenia.core.model;

public class DataEntry {
    public string Id { get; set; } = Guid.NewGuid().ToString();
    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;

    /// <summary>
    /// Set by its own UtcNow read, so it may differ slightly from CreatedAt.
    /// </summary>
    public DateTime TimestampUTC { get; set; } = DateTime.UtcNow;

    public string DataStoreId { get; set; } = string.Empty;

    public Location? Location { get; set; }

    // structured data
    public string? StructuredData { get; set; }

    // binary data properties
    public byte[]? BinaryData { get; set; }
    public string? BinaryDataMimeType { get; set; }
    public string? BinaryDataFilename { get; set; }
    public int? BinaryDataSize { get; set; }
}
