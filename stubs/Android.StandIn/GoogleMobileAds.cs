// Stand-in for Google Mobile Ads (Xamarin.GooglePlayServices.Ads): Android.Gms.Ads. No ad service
// is reached from here.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        public static RequestConfiguration RequestConfiguration { get; set; }

        /// <summary>
        /// Throws here; the Google library starts the ads SDK on the device.
        /// </summary>
        public static void Initialize(Context context) => throw StandIn.Unsupported("MobileAds.Initialize");
    }

    public class RequestConfiguration
    {
        private readonly List<string> testDeviceIds;

        private RequestConfiguration(List<string> testDeviceIds)
        {
            this.testDeviceIds = testDeviceIds;
        }

        public class Builder
        {
            private readonly List<string> testDeviceIds = new List<string>();

            public Builder SetTestDeviceIds(IList<string> testDeviceIds)
            {
                this.testDeviceIds.Clear();
                this.testDeviceIds.AddRange(testDeviceIds);
                return this;
            }

            public RequestConfiguration Build() => new RequestConfiguration(new List<string>(testDeviceIds));
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdView : ViewGroup
    {
        public AdView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Throws here instead of requesting and showing an ad.
        /// </summary>
        public void LoadAd(AdRequest request) => throw StandIn.Unsupported("AdView.LoadAd");
    }
}
