/*
 * Tests the workout settings. Changes made on the setup page are kept in Preferences and shown
 * again, both after going back and after a restart on the same file. BoxingViewModel rounds times
 * to the nearest step, and seconds print as m:ss.
 */
using PunchPerfect.Services;
using Xunit;

namespace PunchPerfect.Tests;

public class SettingsTests
{
    [Fact]
    public void SetupChangesSavesAndShowsTheSettingsAgain()
    {
        string preferencesFile;
        using (TestPhone phone = new TestPhone())
        {
            phone.Do("tap NEW BOXING WORKOUT");
            string setup = phone.Until("== BoxingSessionSetup ==");
            // The demo limits: 3 rounds and 60 s a round
            Assert.Contains("RoundsStepper: 3 (1 to 3)", setup);
            Assert.Contains("RoundTimeStepper: 60 (30 to 60)", setup);

            // Set touches + or - towards the value, so 40 must lie on the stepper's steps from 60.
            phone.Do("set RoundTimeStepper 40");
            phone.Do("set RoundsStepper 2");
            phone.Do("set MaxPunchesStepper 4");
            phone.Do("set RestLengthStepper 50");
            phone.Do("set CountdownTimeStepper 15");
            // The 4-punch label shows the last change has reached the page before Back is tapped.
            phone.Until("Punch Combo Size: 1 to 4 punches");
            phone.Do("tap Back");
            phone.Until("== MainPage ==");
            phone.Do("tap NEW BOXING WORKOUT");
            AssertSaved(phone.Until("== BoxingSessionSetup =="));
            preferencesFile = phone.PreferencesFile;
        }

        using TestPhone restarted = new TestPhone(preferencesFile: preferencesFile);
        restarted.Do("tap NEW BOXING WORKOUT");
        AssertSaved(restarted.Until("== BoxingSessionSetup =="));
    }

    private static void AssertSaved(string setup)
    {
        foreach (string text in new[] { "Rounds: 2", "Time Per Round: 0:40", "Rest Between Rounds: 0:50", "Punch Combo Size: 1 to 4 punches", "Countdown To Session Start: 0:15" })
        {
            Assert.Contains(text, setup);
        }
    }

    [Fact]
    public void TimesRoundToTenSecondsAndTheCountdownToFive()
    {
        using TestPhone phone = new TestPhone();
        // The nearest step wins: 44 is 4 above 40 and 36 is 4 below it, so both land on 40; 13 is
        // 2 below 15.
        BoxingViewModel viewModel = new BoxingViewModel { RoundTime = 44, RestLength = 36, CountdownTime = 13 };

        Assert.Equal(40, viewModel.RoundTime);
        Assert.Equal(40, viewModel.RestLength);
        Assert.Equal(15, viewModel.CountdownTime);
        Assert.Equal("0:40", viewModel.RoundTimeInMinutesAndSeconds);
    }

    [Theory]
    [InlineData(180, "3:00")]
    [InlineData(5, "0:05")]
    [InlineData(65, "1:05")]
    [InlineData(0, "0:00")]
    public void SecondsShowAsMinutesAndSeconds(double seconds, string shown)
    {
        // 65 s gives 1 whole minute and 5 seconds padded to two digits, which is 1:05.
        Assert.Equal(shown, ConverterService.ConvertSecondsToMinutesAndSeconds(seconds));
    }
}
