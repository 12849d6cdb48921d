namespace pha.maui.Services;

public interface ILocationService
{
    Task<bool> RequestLocationPermissionAsync();

    /// <summary>
    /// Null when the device gives no position.
    /// </summary>
    Task<Microsoft.Maui.Devices.Sensors.Location?> GetCurrentLocationAsync();
}
