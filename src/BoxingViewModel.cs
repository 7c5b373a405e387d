using System;
using System.Linq;
using System.ComponentModel;
using PunchPerfect.Services;
using PunchPerfect.Models;

namespace PunchPerfect
{
    public class BoxingViewModel : INotifyPropertyChanged
    {
        private int rounds;
        private double roundTime;
        private double restLength;
        private int maxPunches;
        private double countdownLength;
        public event PropertyChangedEventHandler PropertyChanged;

        // Command that starts the workout
        public Command StartWorkoutCommand { get; private set; }

        // Create a new boxing settings object
        private BoxingSettings boxingSettings = new BoxingSettings();

        public BoxingViewModel()
        {
            // Load the settings from the settings object
            LoadSettings();

            // Set the start workout command to execute the start workout method
            StartWorkoutCommand = new Command(StartWorkout);
        }

        /// <summary>
        /// Rounds and RoundTime go through their setters, which round and write back to
        /// boxingSettings; the other three assign fields directly.
        /// </summary>
        private void LoadSettings()
        {
            // Set the values of the settings to the values in the settings object
            Rounds = boxingSettings.Rounds;
            RoundTime = boxingSettings.RoundTime;
            restLength = boxingSettings.RestLength;
            maxPunches = boxingSettings.MaxPunches;
            countdownLength = boxingSettings.CountdownTime;
        }

        public int Rounds
        {
            get { return rounds; }
            set
            {
				if (rounds != value)
				{
					rounds = value;
					OnPropertyChanged("Rounds");

					// Save the settings
					boxingSettings.Rounds = value;
				}
            }
        }

        public double RoundTime
        {
            get { return roundTime; }
            set
            {
				// Compares the raw value, not the rounded one, so 183 against a stored 180 still
				// raises change notifications.
				if (roundTime != value)
				{
                    // Round to nearest multiple of 10
					roundTime = Math.Round(value / 10) * 10;
					OnPropertyChanged("RoundTime");

					// Save the settings
					boxingSettings.RoundTime = roundTime;

                    // Update the round time in minutes and seconds
                    OnPropertyChanged("RoundTimeInMinutesAndSeconds");
				}
            }
        }

        public string RoundTimeInMinutesAndSeconds
        {
            get
            {
                // Reads boxingSettings, so it can differ from RoundTime until the setter has run.
                return ConverterService.ConvertSecondsToMinutesAndSeconds(boxingSettings.RoundTime);
            }
        }

        public double RestLength
        {
            get { return restLength; }
            set
            {
				if (restLength != value)
				{
                    // Round to nearest multiple of 10
					restLength = Math.Round(value / 10) * 10;
					OnPropertyChanged("RestLength");

					// Save the settings
					boxingSettings.RestLength = restLength;

                    // Update the rest length in minutes and seconds
                    OnPropertyChanged("RestLengthInMinutesAndSeconds");
				}
            }
        }

        public string RestLengthInMinutesAndSeconds
        {
            get
            {
                return ConverterService.ConvertSecondsToMinutesAndSeconds(boxingSettings.RestLength);
            }
        }

        public int MaxPunches
        {
            get { return maxPunches; }
            set
            {
				if (maxPunches != value)
				{
					maxPunches = value;
					OnPropertyChanged("MaxPunches");

					// Save the settings
					boxingSettings.MaxPunches = value;
				}
            }
        }

        public double CountdownTime
        {
            get { return countdownLength; }
            set
            {
				if (countdownLength != value)
				{
                    // Round to nearest multiple of 5
					countdownLength = Math.Round(value / 5) * 5;
					OnPropertyChanged("CountdownTime");

					// Save the settings
					boxingSettings.CountdownTime = countdownLength;

                    // Update the countdown time in minutes and seconds
                    OnPropertyChanged("CountdownTimeInMinutesAndSeconds");
				}
            }
        }

        public string CountdownTimeInMinutesAndSeconds
        {
            get
            {
                return ConverterService.ConvertSecondsToMinutesAndSeconds(boxingSettings.CountdownTime);
            }
        }

        private void StartWorkout()
        {
            // Start the workout
            App.Current.MainPage.Navigation.PushAsync(new RunWorkout(boxingSettings));
        }


        /// <summary>
        /// Names passed here must match the property names exactly or bindings stay stale.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }



    }



}
