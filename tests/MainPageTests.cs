/*
 * Checks the first page after start: its title, the texts from AppConstants, both buttons, and the
 * forced dark theme.
 */
using Xunit;

namespace PunchPerfect.Tests;

public class MainPageTests
{
    [Fact]
    public void StartShowsTheMainPageInDarkMode()
    {
        using TestPhone phone = new TestPhone();

        string screen = phone.Until("== MainPage ==");

        foreach (string text in new[] { "PUNCH PERFECT", "BOXING WORKOUT SIM", AppConstants.VersionNumber, AppConstants.IntroText, AppConstants.DemoVersionAlertText, "[NEW BOXING WORKOUT]", "[Buy Full Version]" })
        {
            Assert.Contains(text, screen);
        }
        // UserAppTheme is the theme the app chose, not the device's.
        Assert.Equal(AppTheme.Dark, Application.Current!.UserAppTheme);
    }
}
