// Stand-in for the Android platform (Mono.Android): Android.Content, Android.Content.PM and
// Android.Content.Res.
using System;
using System.Collections.Generic;
using System.IO;
using Android.OS;

namespace Android.Content
{
    public abstract class Context
    {
        /// <summary>
        /// Reads the static Application.Context, which stays null until an Application is
        /// constructed, unlike Android.
        /// </summary>
        public virtual Context ApplicationContext => Android.App.Application.Context;
        public Android.Content.Res.Resources Resources => throw StandIn.Unsupported("Context.Resources");
        public ContentResolver ContentResolver => throw StandIn.Unsupported("Context.ContentResolver");
        public Android.Content.PM.PackageManager PackageManager => throw StandIn.Unsupported("Context.PackageManager");
        public string PackageName => throw StandIn.Unsupported("Context.PackageName");
        public Java.IO.File FilesDir => throw StandIn.Unsupported("Context.FilesDir");

        public string GetString(int resId) => throw StandIn.Unsupported("Context.GetString");
        public Java.Lang.Object GetSystemService(string name) => throw StandIn.Unsupported("Context.GetSystemService");
        public Java.IO.File GetDatabasePath(string name) => throw StandIn.Unsupported("Context.GetDatabasePath");
    }

    public class ContentResolver
    {
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            throw StandIn.Unsupported("ContentResolver.Query");
        }

        public Stream OpenInputStream(Android.Net.Uri uri) => throw StandIn.Unsupported("ContentResolver.OpenInputStream");
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionSend = "android.intent.action.SEND";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string ExtraStream = "android.intent.extra.STREAM";

        private readonly Bundle extras = new Bundle();
        private ActivityFlags flags;
        private Type component;
        private Intent chooserTarget;
        private string chooserTitle;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// The context is ignored and only the type is kept; Android builds a component name from
        /// the context's package and the class.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            component = type;
        }

        public string Action { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public string Type { get; private set; }
        public string Scheme => Data?.Scheme;

        /// <summary>
        /// Target and title stay in private fields rather than extras as on Android, so nothing
        /// here reads them back.
        /// </summary>
        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent("android.intent.action.CHOOSER") { chooserTarget = target, chooserTitle = title };
        }

        public Intent PutExtra(string name, long value) { extras.PutLong(name, value); return this; }
        public Intent PutExtra(string name, int value) { extras.PutInt(name, value); return this; }
        public Intent PutExtra(string name, string value) { extras.PutString(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { extras.PutParcelable(name, value); return this; }

        public long GetLongExtra(string name, long defaultValue) => extras.ContainsKey(name) ? extras.GetLong(name) : defaultValue;
        public int GetIntExtra(string name, int defaultValue) => extras.ContainsKey(name) ? extras.GetInt(name) : defaultValue;
        public string GetStringExtra(string name) => extras.GetString(name);

        public Intent SetFlags(ActivityFlags flags) { this.flags = flags; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetAction(string action) { Action = action; return this; }
    }

    public class IntentFilter
    {
        private readonly List<string> actions = new List<string>();

        public void AddAction(string action) => actions.Add(action);
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class ContentValues
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Put(string key, int value) => values[key] = value;
        public void Put(string key, double value) => values[key] = value;
        public void Put(string key, string value) => values[key] = value;
    }

    public class ClipData : Java.Lang.Object
    {
        private readonly List<Item> items = new List<Item>();

        /// <summary>
        /// The label is dropped; Android keeps it in the clip's description.
        /// </summary>
        public static ClipData NewPlainText(string label, string text)
        {
            ClipData clip = new ClipData();
            clip.items.Add(new Item(text));
            return clip;
        }

        public Item GetItemAt(int index) => items[index];

        public class Item : Java.Lang.Object
        {
            public Item(string text)
            {
                Text = text;
            }

            public string Text { get; }
        }
    }

    public class ClipboardManager : Java.Lang.Object
    {
        /// <summary>
        /// A plain property, not the device clipboard, so a clip set here is seen only through this
        /// instance.
        /// </summary>
        public ClipData PrimaryClip { get; set; }
        public bool HasPrimaryClip => PrimaryClip != null;
    }

    public interface IDialogInterface
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
        /// <summary>
        /// Has no setter, so Which is always 0; Android reports the clicked item's index or the
        /// button's constant.
        /// </summary>
        public int Which { get; }
    }

    public interface ISharedPreferences
    {
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        bool Commit();
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum LaunchMode
    {
        SingleTask = 2
    }

    public class PackageInfo
    {
        public string VersionName { get; set; }
    }

    public class PackageManager
    {
        public PackageInfo GetPackageInfo(string packageName, int flags) => throw StandIn.Unsupported("PackageManager.GetPackageInfo");
    }
}

namespace Android.Content.Res
{
    public enum Orientation
    {
        Portrait = 1,
        Landscape = 2
    }

    public class Configuration
    {
        public Orientation Orientation => throw StandIn.Unsupported("Configuration.Orientation");
    }

    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics => throw StandIn.Unsupported("Resources.DisplayMetrics");
        public Configuration Configuration => throw StandIn.Unsupported("Resources.Configuration");

        public string GetString(int id) => throw StandIn.Unsupported("Resources.GetString");
    }
}
