using Microsoft.Maui.Storage;

namespace PunchPerfect.Models
{
    /// <summary>
    /// Each setting is kept in Preferences, so a new BoxingSettings reads back what was last set.
    /// The defaults lie within the setup page's steppers and the demo limits.
    /// </summary>
    public class BoxingSettings
    {
        public int Rounds
        {
            get { return Preferences.Get("Rounds", 3); }
            set { Preferences.Set("Rounds", value); }
        }

        public double RoundTime
        {
            get { return Preferences.Get("RoundTime", 60.0); }
            set { Preferences.Set("RoundTime", value); }
        }

        public double RestLength
        {
            get { return Preferences.Get("RestLength", 30.0); }
            set { Preferences.Set("RestLength", value); }
        }

        public int MaxPunches
        {
            get { return Preferences.Get("MaxPunches", 3); }
            set { Preferences.Set("MaxPunches", value); }
        }

        public double CountdownTime
        {
            get { return Preferences.Get("CountdownTime", 10.0); }
            set { Preferences.Set("CountdownTime", value); }
        }
    }
}
