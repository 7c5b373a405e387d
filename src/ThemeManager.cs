/*
 * Keeps app-wide text sizes, colors and button heights in mutable static fields that views read.
 * SetSizes rewrites the size fields for the current device idiom, so it must run before those
 * values are read; colors and the app-name header size stay at their initial values.
 */
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Devices;

namespace PunchPerfect
{
    public static class ThemeManager
    {
        public static void SetSizes()
        {
            SetFonts();
            SetButtonHeights();
        }

        private static void SetFonts()
        {
            Heading1FontSize = 32;
            Heading2FontSize = 20;
            StandardText = 16;
            CalloutText = 48;

            // Any idiom other than tablet, including phone and desktop, keeps the defaults set
            // just above.
            if(DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
            {
                Heading1FontSize = 44;
                Heading2FontSize = 32;
                StandardText = 20;
                CalloutText = 92;
            }
        }

        private static void SetButtonHeights()
        {
            ButtonLargeHeight = 80;
            ButtonSmallHeight = 50;

            if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
            {
                ButtonLargeHeight = 150;
                ButtonSmallHeight = 60;
            }
        }

        public static double AppNameHeaderFontSize = 40;
        public static Color AppNameHeaderColor = Color.FromArgb("#FF0000");
        public static double Heading1FontSize = 32;
        public static Color Heading1Color = Color.FromArgb("#FFFFFF");
        public static double Heading2FontSize = 20;
        public static Color Heading2Color = Color.FromArgb("#FFFFFF");
        public static double StandardText = 16;
        public static double CalloutText = 48;

        /// <summary>
        /// Starts at the tablet value; SetButtonHeights lowers it to 80 on non-tablet devices.
        /// </summary>
        public static double ButtonLargeHeight = 150;
        public static double ButtonSmallHeight = 50;

    }
}
