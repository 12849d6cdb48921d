// Stand-in for OpenStreetMap's Nominatim server, which these machines can't reach: its reverse
// geocoding call on 127.0.0.1, answered with the nearest of the places listed in places.csv.
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;

namespace nominatim;

public sealed class NominatimServer : IDisposable
{
    private readonly HttpListener _listener = new();
    private readonly List<(string Name, double Latitude, double Longitude)> _places;

    public NominatimServer(int port, string placesFile)
    {
        _places = File.ReadLines(placesFile).Where(line => !line.StartsWith('#')).Skip(1)
            .Select(line => line.Split(','))
            .Select(fields => (fields[0], Number(fields[1]), Number(fields[2])))
            .ToList();
        Address = new Uri($"http://127.0.0.1:{port}/");
        _listener.Prefixes.Add(Address.ToString());
        _listener.Start();
        _ = Task.Run(ServeAsync);
    }

    public Uri Address { get; }

    public void Dispose() => _listener.Close();

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception) when (!_listener.IsListening)
            {
                return;
            }
            Answer(context);
        }
    }

    private void Answer(HttpListenerContext context)
    {
        var query = context.Request.QueryString;
        // Nominatim also serves other formats, such as xml and geojson; this stub answers any
        // format other than json or jsonv2 with 400.
        var (status, answer) = context.Request.Url!.AbsolutePath != "/reverse"
            ? (404, Error("Unknown method"))
            : query["format"] is not ("json" or "jsonv2")
                ? (400, Error("Only json and jsonv2 are served"))
                : !TryCoordinate(query["lat"], 90, out var latitude) || !TryCoordinate(query["lon"], 180, out var longitude)
                    ? (400, Error("Invalid coordinates"))
                    : (200, Nearest(latitude, longitude));

        var body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.OutputStream.Write(body);
        context.Response.Close();
    }

    private object Nearest(double latitude, double longitude)
    {
        // Degrees of longitude shrink towards the poles; at this scale that is all the distance needs.
        var scale = Math.Cos(latitude * Math.PI / 180);
        var place = _places.MinBy(p => Math.Pow(p.Latitude - latitude, 2) + Math.Pow((p.Longitude - longitude) * scale, 2));
        // Nominatim's answer holds more fields, such as place_id and address, and its display_name
        // is a full comma-joined address; here both name and display_name are the bare listed
        // name.
        return new
        {
            lat = place.Latitude.ToString(CultureInfo.InvariantCulture),
            lon = place.Longitude.ToString(CultureInfo.InvariantCulture),
            name = place.Name,
            display_name = place.Name,
        };
    }

    private static object Error(string message) => new { error = message };

    private static bool TryCoordinate(string? text, double limit, out double value) =>
        double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && Math.Abs(value) <= limit;

    private static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);
}
