/*
 * Runs a timed boxing workout screen. A one-second dispatcher timer counts down a get-ready phase,
 * then alternating fight and rest phases for the configured number of rounds. Meanwhile a
 * System.Timers.Timer fires at random intervals and, during fight phases, calls out random head or
 * body punches with a flashed image, label text and audio. Both timers read IsRunning, IsPaused
 * and CurrentState. TimerTick alone changes phases and stops or restarts the attack timer around
 * rests. Stopping clears IsRunning so the countdown ends on its next tick.
 */
using System.ComponentModel;
using System.Timers;
using System.Windows.Input;
using PunchPerfect.Models;
using PunchPerfect.Services;

namespace PunchPerfect;

public partial class RunWorkout : ContentPage
{

    #region Properties
    public BoxingSettings BoxingSettings { get; set; }
    private int Round { get; set; }
    private int TimeRemaining { get; set; }
    /// <summary>
    /// Phases the countdown moves through; CurrentState is passed to
    /// ConverterService.GetEnumDescription when the status line is built.
    /// </summary>
    private enum State
    {
        [Description("GET READY...")]
        GettingReady,
        [Description("BOX")]
        Fighting,
        [Description("REST")]
        Resting
    }
    private State CurrentState { get; set; }
    private bool IsRunning { get; set; }
    private bool IsPaused { get; set; }
    public ICommand StopCommand { get; set; }
    private Random Rnd { get; set; } = new Random();
    /// <summary>
    /// Raises Elapsed on a thread-pool thread rather than the UI thread, so its handler has to
    /// marshal all UI work.
    /// </summary>
    private System.Timers.Timer AttackTimer { get; set; }
    #endregion
    private AudioService audioService = new AudioService();

    public RunWorkout(BoxingSettings boxingSettings)
	{
		InitializeComponent();
        BoxingSettings = boxingSettings;

        IsPaused = false;
        IsRunning = true; // set to false when the workout is stopped
        ShowTarget(""); // clear the target images

        Round = 1;
        UpdateRoundStatus();
        // For example a CountdownTime of 5 gives 6, and the first tick decrements before
        // displaying, so the label starts at 5.
        TimeRemaining = (int) boxingSettings.CountdownTime + 1; // add 1 to the countdown time to account for the first second
        CurrentState = State.GettingReady;

        // The attack timer starts here, during GettingReady, but its handler does nothing until
        // CurrentState becomes Fighting.
        CreateAttackTimer();

        Dispatcher.StartTimer(TimeSpan.FromSeconds(1), () =>
        {
            // While paused, the tick is skipped but IsRunning is returned so the dispatcher timer
            // keeps firing until the workout is stopped. Resuming then continues from the same
            // TimeRemaining.
            return IsPaused ? IsRunning : TimerTick();
        });
    }

    /// <summary>
    /// Builds the attack timer with a first interval of 1000 to 3000 ms (the upper bound of Next is
    /// exclusive) and sets it repeating; the elapsed handler picks later intervals.
    /// </summary>
    private void CreateAttackTimer()
    {
        // init the attack timer
        AttackTimer = new System.Timers.Timer(Rnd.Next(1000, 3001));
        AttackTimer.Elapsed += OnAttackTimerElapsed;
        AttackTimer.AutoReset = true;
        AttackTimer.Enabled = true;
    }

    /// <summary>
    /// During an unpaused fight, each elapsed event picks 1 to MaxPunches calls and sets the next
    /// interval from one second per call plus one, up to 6000 ms; 2 calls gives 3000 to 6000 ms.
    /// Each call appends H or B to the label text, building something like "H B H ". It shows the
    /// matching image for 0.4 s and awaits its audio, so the calls are spaced by clip length.
    /// Exceptions are only written to debug output.
    /// </summary>
    private async void OnAttackTimerElapsed(object? sender, ElapsedEventArgs e)
    {
        try
        {
            if (!IsPaused && CurrentState == State.Fighting)
            {
                int calls = Rnd.Next(1, BoxingSettings.MaxPunches + 1);
                AttackTimer.Interval = Rnd.Next((calls + 1) * 1000, 6001);
                string attack = "";
                float delay = 0.4f;
                for (int i = 0; i < calls; i++)
                {
                    int s = Rnd.Next(0, 2);

                    switch(s)
                    {
                        case 0:
                            attack += "H ";
                            UpdateAttackCallsOutput(attack);
                            await Dispatcher.DispatchAsync(() =>
                            {
                                ShowTarget("head");

                                // This one-shot dispatcher timer stops itself by returning false,
                                // and clears the target after the delay while the loop goes on to
                                // play the audio.
                                Dispatcher.StartTimer(TimeSpan.FromSeconds(delay), () =>
                                {
                                    ShowTarget("");
                                    return false;
                                });
                            });
                            await audioService.PlayAudio(AudioService.AudioFileType.Head);
                            break;
                        case 1:
                            attack += "B ";
                            UpdateAttackCallsOutput(attack);
                            await Dispatcher.DispatchAsync(() =>
                            {
                                ShowTarget("body");

                                Dispatcher.StartTimer(TimeSpan.FromSeconds(delay), () =>
                                {
                                    ShowTarget("");
                                    return false;
                                });
                            });
                            await audioService.PlayAudio(AudioService.AudioFileType.Body);
                            break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex);
        }


    }

    /// <summary>
    /// Hides all three images, then shows exactly one. Any value other than head or body, compared
    /// case-insensitively and including the empty string, shows the clear image.
    /// </summary>
    private void ShowTarget(string punchArea)
    {
        imgBoxerClear.IsVisible = false;
        imgBoxerHead.IsVisible = false;
        imgBoxerBody.IsVisible = false;

        switch (punchArea.ToLower())
        {
            case "head":
                imgBoxerHead.IsVisible = true;
                break;
            case "body":
                imgBoxerBody.IsVisible = true;
                break;
            default:
                imgBoxerClear.IsVisible = true;
                break;
        }
    }

    private void UpdateAttackCallsOutput(string labelText)
    {
        // Needed because the caller runs on the attack timer's thread.
        MainThread.BeginInvokeOnMainThread(() =>
        {
            UpdateAttackLabel(labelText);
        });
    }

    private void UpdateAttackLabel(string displayText)
    {
        lblAttack.Text = displayText == null ? "" : displayText;
    }
    private void OnExitButtonClicked(object sender, EventArgs e)
    {
        // Stops both timers before leaving the page.
        StopWorkout();
        // Handle the "Exit" button click event here
        // This code will be executed when the "Exit" button is clicked
        Application.Current.MainPage.Navigation.PopToRootAsync();
    }

    /// <summary>
    /// The dispatcher timer is not stopped here directly; clearing IsRunning makes its next tick
    /// return false, whether paused or not.
    /// </summary>
    private void StopWorkout()
    {
        IsRunning = false;
        AttackTimer.Stop();
    }

    private void OnPauseButtonClicked(object sender, EventArgs e)
    {
        // Handle the "Pause" button click event here
        // This code will be executed when the "Pause" button is clicked
        IsPaused = !IsPaused;
        // While paused the countdown freezes and the attack handler skips its calls, though the
        // attack timer keeps firing. This text stays until the next unpaused tick overwrites it.
        UpdateStatusLabel($"IsPaused is {IsPaused}");
    }

    private void UpdateRoundStatus()
    {
        lblRoundStatus.Text = $"ROUND {Round} of {BoxingSettings.Rounds}";
    }

    /// <summary>
    /// Runs once a second while unpaused: decrements TimeRemaining and, on reaching zero, rings the
    /// bell and moves to the next phase. Returning false ends the dispatcher timer.
    /// </summary>
    private bool TimerTick()
    {
        try
        {
            if (!IsRunning)
            {
                return false;
            }

            TimeRemaining--;

            if (TimeRemaining <= 0)
            {
                // The state has changed or the workout is finished
                switch (CurrentState)
                {
                    // Bells and the clapper are started with Task.Run and not awaited, so playback
                    // does not hold up the tick.
                    case State.GettingReady:
                        // Play bell sound
                        Task.Run(() => audioService.PlayAudio(AudioService.AudioFileType.Bell));
                        UpdateRoundStatus();
                        CurrentState = State.Fighting;
                        TimeRemaining = (int) BoxingSettings.RoundTime;
                        break;
                    case State.Fighting:
                        // Play bell sound
                        Task.Run(() => audioService.PlayAudio(AudioService.AudioFileType.Bell));
                        UpdateAttackLabel("");
                        // With Rounds set to 3, rounds 1 and 2 are each followed by a rest and
                        // round 3 ends the workout.
                        if (Round < BoxingSettings.Rounds)
                        {
                            AttackTimer.Stop();
                            CurrentState = State.Resting;
                            TimeRemaining = (int) BoxingSettings.RestLength;
                        }
                        else
                        {
                            AttackTimer.Stop();
                            UpdateStatusLabel("WORKOUT FINISHED");
                            // Returning before the status update keeps WORKOUT FINISHED on screen
                            // and ends the countdown.
                            return false;
                        }
                        break;
                    case State.Resting:
                        // Play bell sound
                        Task.Run(() => audioService.PlayAudio(AudioService.AudioFileType.Bell));
                        Round++;
                        UpdateRoundStatus();
                        // Each new round restarts the attack timer with a fresh 1 to 3 second
                        // first interval, as at creation.
                        AttackTimer.Interval = Rnd.Next(1000, 3001);
                        AttackTimer.Start();
                        CurrentState = State.Fighting;
                        TimeRemaining = (int) BoxingSettings.RoundTime;
                        break;
                }
            }
            // Play clapper sound 10 seconds before round end
            else if (CurrentState == State.Fighting && TimeRemaining == 10 && !IsPaused)
            {
                Task.Run(() => audioService.PlayAudio(AudioService.AudioFileType.Clapper));
            }
            // Redraws the status line each tick with the state's description and the remaining
            // time.
            Dispatcher.Dispatch(() =>
            {
                // update the UI
                UpdateStatusLabel(ConverterService.GetEnumDescription(CurrentState) + " " + ConverterService.ConvertSecondsToMinutesAndSeconds(TimeRemaining));
            });
        }
        catch (Exception)
        {
            // do nothing
        }
        // Also reached after a swallowed exception, so the countdown keeps running unless stopped.
        return IsPaused ? false : IsRunning;
    }

    private void UpdateStatusLabel(string displayText)
    {
        lblStatus.Text = displayText == null ? "" : displayText;
    }
}
