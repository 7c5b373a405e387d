using System.ComponentModel;
using System.Reflection;

namespace PunchPerfect.Services
{
    public static class ConverterService
    {
        /// <summary>
        /// Gives m:ss, for example 180 is "3:00" and 5 is "0:05".
        /// </summary>
        public static string ConvertSecondsToMinutesAndSeconds(double seconds)
        {
            TimeSpan time = TimeSpan.FromSeconds(seconds);
            return $"{(int)time.TotalMinutes}:{time.Seconds:00}";
        }

        /// <summary>
        /// The value's [Description] text, else its name.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            DescriptionAttribute? description = value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>();
            return description == null ? value.ToString() : description.Description;
        }
    }
}
