/*
 * Builds the MAUI host without running it: App is the root, two bundled fonts get aliases, and EF
 * Core uses a SQLite file in the app data directory. It also registers an HTTP client factory, the
 * data, geocoding and location services, and the data-entry page that App's window shows.
 */
using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using pha.maui.Views;
using brarenia.core.dotnet.Data;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls.Hosting;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Storage;
using Microsoft.Extensions.Http;
using brarenia.core.services;
using brarenia.core.dotnet.services;
using pha.maui.Services;

namespace pha.maui;

public static class MauiProgram
{
    public static MauiAppBuilder CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();

        builder
            .UseMauiApp<App>()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-SemiBold.ttf", "OpenSansSemiBold");
            });

        // SQLite database file in the app data directory
        var dbPath = Path.Combine(FileSystem.AppDataDirectory, "ch.telteza.pha.db");

        // Context and options are scoped, so each DI scope gets its own context; App resolves one
        // at startup to create the database.
        builder.Services.AddDbContext<HealthAppDbContext>(options =>
            options.UseSqlite($"Data Source={dbPath}"), 
            contextLifetime: ServiceLifetime.Scoped,
            optionsLifetime: ServiceLifetime.Scoped
        );

        builder.Services.AddHttpClient();

        // Register DataStore service for .NET
        builder.Services.AddSingleton<IDataStoreServices, DataStoreServices>();
        // Registered as singletons, so all consumers share one instance.
        builder.Services.AddSingleton<IDataEntryServices, DataEntryServices>();
        builder.Services.AddSingleton<IGeocodingService, OpenStreetMapGeocodingService>();
        builder.Services.AddSingleton<ILocationService, LocationService>();

        // Register views/pages
        builder.Services.AddTransient<DataEntryPage>();

        // Returns the builder unbuilt; the caller must call Build().
        return builder;
    }
}
