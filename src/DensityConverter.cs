/*
 * Converts between density-independent units and physical pixels using the display density read
 * from the application resources on each call.
 */
using Android.Views;

namespace App.Calendar
{
    internal static class DensityConverter
    {
        public static int ToPixels(int dp)
        {
            var density = MainApplication.AppResources.DisplayMetrics.Density;

            // Adding 0.5 before truncating rounds positive results to nearest, so 10 dp at density
            // 2.625 gives 26.75, stored as 26.
            return (int) (dp*density + 0.5);
        }

        public static int ToDp(int px)
        {
            var density = MainApplication.AppResources.DisplayMetrics.Density;

            return (int) (px/density + 0.5);
        }
    }
}
