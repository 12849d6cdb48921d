/*
 * Runs the geocoding service as the app registers it against a local NominatimServer on a free
 * port, fed from places.csv. The tests check the place name given for a position, the number
 * format of the query and the result when nothing answers.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Extensions.DependencyInjection;
using nominatim;
using pha.maui.Services;
using pha.phone;

namespace pha.tests;

[Collection("app")]
public class GeocodingTests
{
    /// <summary>
    /// Binding port 0 lets the operating system pick a free port. The port is read, released, then
    /// given to the server or left with nothing listening.
    /// </summary>
    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// The service as MauiProgram registers it, its named client pointed at the address given.
    /// </summary>
    private static IGeocodingService Geocoding(Uri address) =>
        TestApp.Service<IGeocodingService>(TestApp.Start(TestApp.NewDataFolder(), builder =>
            builder.Services.AddHttpClient(nameof(OpenStreetMapGeocodingService), client => client.BaseAddress = address)));

    private static NominatimServer StartNominatim() => new(FreePort(), Path.Combine(AppContext.BaseDirectory, "places.csv"));

    [Fact]
    public async Task APositionNearAListedPlace_IsNamedAfterIt()
    {
        using var server = StartNominatim();

        Assert.Equal("Bern", await Geocoding(server.Address).GetLocationNameAsync(new Location(46.95, 7.45)));
    }

    [Fact]
    public async Task ACommaDecimalCulture_StillSendsTheCoordinatesWithAPoint()
    {
        using var server = StartNominatim();
        var geocoding = Geocoding(server.Address);
        var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        culture.NumberFormat.NumberDecimalSeparator = ",";
        var previous = CultureInfo.CurrentCulture;
        // Under a comma decimal culture, coordinates formatted by culture would not match a place.
        // Getting Luzern back shows they are sent with a point.
        CultureInfo.CurrentCulture = culture;
        try
        {
            Assert.Equal("Luzern", await geocoding.GetLocationNameAsync(new Location(47.05, 8.31)));
        }
        finally
        {
            CultureInfo.CurrentCulture = previous;
        }
    }

    [Fact]
    public async Task NothingListening_GivesNoName()
    {
        Assert.Null(await Geocoding(new Uri($"http://127.0.0.1:{FreePort()}/")).GetLocationNameAsync(new Location(46.95, 7.45)));
    }
}
