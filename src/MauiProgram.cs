using Microsoft.Extensions.Logging;
using Plugin.Maui.Audio;

namespace PunchPerfect;

public static class MauiProgram
{
	public static MauiApp CreateMauiApp()
	{
		ThemeManager.SetSizes();
		
        MauiAppBuilder builder = MauiApp.CreateBuilder();
		builder
			.UseMauiApp<App>()
			.ConfigureFonts(fonts =>
			{
				fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
				fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
			});

#if DEBUG
		builder.Logging.AddDebug();
#endif

		return builder.Build();
	}
    
}
