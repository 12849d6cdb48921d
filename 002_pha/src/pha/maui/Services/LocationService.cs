using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices.Sensors;

namespace pha.maui.Services;

/// <summary>
/// The device's position through MAUI Essentials, behind the when-in-use location permission.
/// </summary>
public class LocationService : ILocationService
{
    public async Task<bool> RequestLocationPermissionAsync()
    {
        // Asks the user only when the permission isn't granted already.
        var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
        if (status != PermissionStatus.Granted)
        {
            status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
        }
        return status == PermissionStatus.Granted;
    }

    public Task<Location?> GetCurrentLocationAsync()
        => Geolocation.Default.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10)));
}
