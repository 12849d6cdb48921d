/*
 * Optional place name and coordinates; each field may be null independently.
 */
namespace brarenia.core.model;

public class Location {
    public string? Name { get; set; }
    public double? Latitude { get; set; }
    public double? Longitude { get; set; }
    public double? Altitude { get; set; }
}
