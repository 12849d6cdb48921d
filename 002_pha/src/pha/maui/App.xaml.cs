using System;
using brarenia.core.dotnet.Data;
using pha.maui.Views;
using pha.maui.Converters;
using pha.maui.Services;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace pha.maui
{
    /// <summary>
    /// Application root: prepares the database and creates the main window.
    /// </summary>
    [Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("App.xaml")]
    public partial class App : Microsoft.Maui.Controls.Application
    {
        // Field to store the service provider (helps with DI)
        private readonly IServiceProvider _services;
        
        /// <summary>
        /// Constructor accepting the service provider (helps with dependency injection)
        /// </summary>
        public App(IServiceProvider services)
        {
            // Initialize XAML-defined components
            InitializeComponent(); 
            
            // Store the service provider
            _services = services;
            
            // Ensure database is created
            var dbContext = _services.GetRequiredService<HealthAppDbContext>();
            // EnsureCreated builds the schema only when the database file is absent; it applies no
            // migrations, so model changes never reach an existing file.
            dbContext.Database.EnsureCreated();
            
            // Follows the device's light or dark setting instead of forcing one theme.
            UserAppTheme = AppTheme.Unspecified;
        }

        /// <summary>
        /// Creates the application window
        /// </summary>
        protected override Window CreateWindow(IActivationState activationState)
        {
            var tabs = new TabbedPage();
            // The page comes from the container, so it gets its registered services; being
            // transient, every new window gets a fresh instance.
            tabs.Children.Add(new NavigationPage(_services.GetRequiredService<DataEntryPage>()) { Title = "Enter" });
            return new Window(tabs)
            {
                Width = 800,
                Title = "Personal Health App",
            };
        }

        /// <summary>
        /// Cleanup when app is terminated
        /// </summary>
        protected override void CleanUp()
        {
            // Nothing is released here beyond the base behaviour.
            base.CleanUp();
        }
    }
}
