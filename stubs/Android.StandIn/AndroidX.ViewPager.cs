// Stand-in for the AndroidX ViewPager library (Xamarin.AndroidX.ViewPager): AndroidX.ViewPager.Widget.
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
    }

    public class ViewPager : ViewGroup
    {
        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Only stored; AndroidX's setter also builds the adapter's pages.
        /// </summary>
        public PagerAdapter Adapter { get; set; }
    }
}
