// Stand-in for the Material Components library (Xamarin.Google.Android.Material):
// Google.Android.Material.Tabs and Google.Android.Material.Navigation.
using Android.Content;
using Android.Views;

namespace Google.Android.Material.Navigation
{
    public static class NavigationView
    {
    }
}

namespace Google.Android.Material.Tabs
{
    public class TabLayout : ViewGroup
    {
        private AndroidX.ViewPager.Widget.ViewPager viewPager;

        public TabLayout(Context context) : base(context)
        {
        }

        /// <summary>
        /// Only stored; Material's method also builds tabs from the pager's page titles.
        /// </summary>
        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager) => this.viewPager = viewPager;
    }
}
