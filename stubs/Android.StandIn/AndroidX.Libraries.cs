// Stand-in for the AndroidX Preference and LocalBroadcastManager libraries
// (Xamarin.AndroidX.Preference, Xamarin.AndroidX.LocalBroadcastManager).
using System.Collections.Generic;
using Android.Content;

namespace AndroidX.Preference
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            throw StandIn.Unsupported("PreferenceManager.GetDefaultSharedPreferences");
        }
    }
}

namespace AndroidX.LocalBroadcastManager.Content
{
    public class LocalBroadcastManager
    {
        // One per process, as on Android, so a receiver registered through one GetInstance call
        // is found again by the next.
        private static readonly LocalBroadcastManager instance = new LocalBroadcastManager();

        private readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();

        private LocalBroadcastManager()
        {
        }

        public static LocalBroadcastManager GetInstance(Context context) => instance;

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => receivers.Add((receiver, filter));

        public void UnregisterReceiver(BroadcastReceiver receiver) => receivers.RemoveAll(entry => entry.Receiver == receiver);

        // Delivery runs on the main looper, which needs a device.
        public bool SendBroadcast(Intent intent) => throw StandIn.Unsupported("LocalBroadcastManager.SendBroadcast");
    }
}
