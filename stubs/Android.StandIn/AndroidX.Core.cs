// Stand-in for the AndroidX Core library (Xamarin.AndroidX.Core): AndroidX.Core.App and
// AndroidX.Core.Content. Resources, permissions and content providers need a device.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            throw StandIn.Unsupported("ActivityCompat.RequestPermissions");
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => throw StandIn.Unsupported("ContextCompat.GetColor");

        public static Drawable GetDrawable(Context context, int id) => throw StandIn.Unsupported("ContextCompat.GetDrawable");

        public static Permission CheckSelfPermission(Context context, string permission) => throw StandIn.Unsupported("ContextCompat.CheckSelfPermission");
    }

    public class FileProvider
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            throw StandIn.Unsupported("FileProvider.GetUriForFile");
        }
    }
}
