// Stand-in for OpenStreetMap's Nominatim server: serves reverse geocoding on 127.0.0.1 at the port
// given, until the process is stopped.
using nominatim;

if (args.Length != 1 || !int.TryParse(args[0], out var port))
{
    Console.Error.WriteLine("usage: nominatim <port>");
    return 1;
}

using var server = new NominatimServer(port, Path.Combine(AppContext.BaseDirectory, "places.csv"));
Console.WriteLine($"Nominatim stand-in at {server.Address} (Ctrl+C stops it)");
Thread.Sleep(Timeout.Infinite);
return 0;
