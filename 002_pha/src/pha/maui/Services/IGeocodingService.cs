namespace pha.maui.Services;

public interface IGeocodingService
{
    /// <summary>
    /// The place's name, or null when none can be found.
    /// </summary>
    Task<string?> GetLocationNameAsync(Microsoft.Maui.Devices.Sensors.Location location);
}
