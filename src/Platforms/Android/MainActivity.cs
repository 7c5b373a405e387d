/*
 * Declares the Android launcher activity that hosts the MAUI app, starting with the splash theme
 * and locked to portrait.
 */
using Android.App;
using Android.Content.PM;

namespace PunchPerfect;

/// <summary>
/// For the listed configuration changes, Android does not recreate the activity.
/// </summary>
[Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density, ScreenOrientation = ScreenOrientation.Portrait)]
public class MainActivity : MauiAppCompatActivity
{
}
