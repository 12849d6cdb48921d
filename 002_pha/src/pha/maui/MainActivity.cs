/*
 * Android launcher activity hosting the MAUI app with the splash theme; the listed configuration
 * changes don't recreate the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Microsoft.Maui;

namespace pha.maui;

[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
public class MainActivity : MauiAppCompatActivity
{
    
}
