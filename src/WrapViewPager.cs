/*
 * A view pager that sizes its height to its tallest child instead of filling the height offered by
 * its parent.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using AndroidX.ViewPager.Widget;

namespace App.Calendar
{
	//ページング処理
	[Android.Runtime.Register("com.sysato.apps.scrollcalendar.WrapViewPager")]
	class WrapViewPager : ViewPager
	{
		//1
		public WrapViewPager(Context context) : base(context)
		{

		}
		//2
		public WrapViewPager(Context context, IAttributeSet attributeSet) : base(context, attributeSet)
		{

		}
		//サイズ決め
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int idx;
			int 高さ = 0;
			for (idx = 0; idx < ChildCount; idx++)
			{
				var ビュー = GetChildAt(idx);
				// An unspecified height lets each child report its natural height.
				ビュー.Measure(widthMeasureSpec, MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
				int 子の高さ = ビュー.MeasuredHeight;
				if (子の高さ > 高さ)
				{
					高さ = 子の高さ;
				}

			}
			// With no children the height stays 0; the exact spec forces the base pager to use
			// this height.
			heightMeasureSpec = MeasureSpec.MakeMeasureSpec(高さ, MeasureSpecMode.Exactly);
			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

		}
	}
}
