// Stand-in for the phone: starts the app, then prints its window, its tabs and the entries listed.
using pha.phone;

var dataDirectory = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "pha-phone");
var window = PhoneHost.Start(dataDirectory);

Console.WriteLine($"Window: {window.Title}");
foreach (var tab in PhoneHost.Tabs(window))
{
    Console.WriteLine($"Tab: {tab.Title} ({tab.RootPage.GetType().Name})");
}
var page = PhoneHost.EntryPage(window);
Console.WriteLine($"Recent entries: {page.RecentEntries.Count}");
foreach (var entry in page.RecentEntries)
{
    Console.WriteLine("  " + PhoneHost.Row(page, entry));
}
