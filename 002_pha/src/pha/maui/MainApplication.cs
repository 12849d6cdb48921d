using Android.App;
using Android.Runtime;
using Microsoft.Maui;
using Microsoft.Maui.Hosting;

namespace pha.maui;

/// <summary>
/// Android builds the app from the application class; MainActivity then shows its window.
/// </summary>
[Application]
public class MainApplication : MauiApplication
{
    public MainApplication(IntPtr handle, JniHandleOwnership ownership)
        : base(handle, ownership)
    {
    }

    // MauiProgram gives the builder, so the app is built here.
    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp().Build();
}
