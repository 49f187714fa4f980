/*
 * Tints a drawable with a source-atop color filter, which keeps the drawable's alpha and replaces
 * its color.
 */
#pragma warning disable 1591

namespace App.Calendar
{
	internal class DrawableTint
	{
		public static void ApplyTint(global::Android.Graphics.Drawables.Drawable drawable, global::Android.Graphics.Color color)
		{
			// Android 10 and later use BlendModeColorFilter, and older versions use the PorterDuff
			// overload.
			if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.Q)
			{
				drawable.SetColorFilter(new global::Android.Graphics.BlendModeColorFilter(color, global::Android.Graphics.BlendMode.SrcAtop));
			}
			else
			{
				drawable.SetColorFilter(color, global::Android.Graphics.PorterDuff.Mode.SrcAtop);
			}
		}
	}
}
#pragma warning restore 1591
