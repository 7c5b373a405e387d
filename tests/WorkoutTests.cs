using System.Text.RegularExpressions;
using Xunit;

namespace PunchPerfect.Tests;

public class WorkoutTests
{
    // Countdown 5 s, 2 rounds of 30 s and 10 s rest: the steppers' minimums
    private static TestPhone StartShortWorkout()
    {
        TestPhone phone = new TestPhone();
        phone.Do("tap NEW BOXING WORKOUT");
        phone.Until("== BoxingSessionSetup ==");
        phone.Do("set CountdownTimeStepper 5");
        phone.Do("set RoundsStepper 2");
        phone.Do("set RoundTimeStepper 30");
        phone.Do("set RestLengthStepper 10");
        phone.Do("tap START BOXING");
        phone.Until("ROUND 1 of 2");
        return phone;
    }

    [Fact]
    public void ShortWorkoutRunsRoundsWithCallsAndRestToTheEnd()
    {
        // The audio stand-in writes a line for each sound it plays
        StringWriter sounds = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(sounds));
        using TestPhone phone = StartShortWorkout();

        phone.Until("GET READY... 0:05");
        phone.Until("BOX 0:30");
        // A call shows the combination so far and the boxer's head or body for its last punch
        phone.Until(screen => Regex.IsMatch(screen, @"boxer_white_head\n([HB] )*H \n|boxer_white_body\n([HB] )*B \n"), "a call");
        phone.Until("REST 0:10");
        phone.Until("ROUND 2 of 2");
        phone.Until("BOX 0:30");
        phone.Until("WORKOUT FINISHED");
        Assert.Matches(@"\(sound\) (head|body)\.wav", sounds.ToString());
        Assert.Contains("(sound) bell.wav", sounds.ToString());
        Assert.Contains("(sound) clapper.wav", sounds.ToString());
    }

    [Fact]
    public void PauseHoldsTheClockUntilTappedAgain()
    {
        using TestPhone phone = StartShortWorkout();
        phone.Until("GET READY... 0:04");

        phone.Do("tap Pause");
        phone.Until("IsPaused is True");
        // A second here is five on the phone's clock, longer than the countdown had left
        Thread.Sleep(1000);
        Assert.Contains("IsPaused is True", phone.Phone.Screen());

        phone.Do("tap Pause");
        phone.Until("GET READY... 0:0");
    }

    [Fact]
    public void ExitStopsTheWorkoutAndGoesBackToTheMainPage()
    {
        using TestPhone phone = StartShortWorkout();
        phone.Until("GET READY... 0:04");
        Page workout = phone.Phone.Page;

        phone.Do("tap Exit");
        phone.Until("== MainPage ==");
        // Back to the first main page, with nothing left to go back to
        Assert.Single(phone.Phone.Shell.Navigation.NavigationStack);
        string status = workout.FindByName<Label>("lblStatus").Text;
        Thread.Sleep(1000);
        Assert.Equal(status, workout.FindByName<Label>("lblStatus").Text);
    }
}
