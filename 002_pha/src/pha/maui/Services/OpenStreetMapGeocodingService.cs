using System.Globalization;
using System.Text.Json;
using Microsoft.Maui.Devices.Sensors;

namespace pha.maui.Services;

/// <summary>
/// Names a place through OpenStreetMap's Nominatim reverse geocoding.
/// </summary>
public class OpenStreetMapGeocodingService : IGeocodingService
{
    private static readonly Uri NominatimAddress = new("https://nominatim.openstreetmap.org/");

    private readonly IHttpClientFactory _httpClientFactory;

    public OpenStreetMapGeocodingService(IHttpClientFactory httpClientFactory)
    {
        _httpClientFactory = httpClientFactory;
    }

    public async Task<string?> GetLocationNameAsync(Location location)
    {
        try
        {
            // The client named after this service may set another address; else Nominatim's own.
            var client = _httpClientFactory.CreateClient(nameof(OpenStreetMapGeocodingService));
            client.BaseAddress ??= NominatimAddress;
            // Nominatim's usage policy refuses requests that don't identify their application.
            client.DefaultRequestHeaders.UserAgent.ParseAdd("ch.telteza.pha/1.0");

            // Invariant culture, so a comma-decimal locale still sends 46.95, not 46,95.
            var latitude = location.Latitude.ToString(CultureInfo.InvariantCulture);
            var longitude = location.Longitude.ToString(CultureInfo.InvariantCulture);
            using var response = await client.GetAsync($"reverse?format=jsonv2&lat={latitude}&lon={longitude}");
            if (!response.IsSuccessStatusCode)
            {
                return null;
            }

            using var json = JsonDocument.Parse(await response.Content.ReadAsStringAsync());
            return json.RootElement.TryGetProperty("display_name", out var name) ? name.GetString() : null;
        }
        catch (Exception)
        {
            // No network, no server or an unreadable answer: the page names the place itself.
            return null;
        }
    }
}
