// Stand-in for the Android platform (Mono.Android): Android, Android.OS, Android.Runtime,
// Android.Util, Android.Net and Android.Provider.
using System;
using System.Collections.Generic;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
        }
    }
}

// A namespace rather than the platform's class, so that `using Android;` does not make the app's
// own Resource class ambiguous; Android.Resource.Id.Home reads the same either way.
namespace Android.Resource
{
    public static class Id
    {
        public const int Home = 16908332;
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        private readonly string name;

        public RegisterAttribute(string name)
        {
            this.name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.OS
{
    public interface IParcelable
    {
    }

    public enum BuildVersionCodes
    {
        M = 23,
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => throw StandIn.Unsupported("Build.VERSION.SdkInt");
        }
    }

    public class Bundle
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public void PutLong(string key, long value) => values[key] = value;
        public void PutInt(string key, int value) => values[key] = value;
        public void PutString(string key, string value) => values[key] = value;
        public void PutBoolean(string key, bool value) => values[key] = value;
        public void PutParcelable(string key, IParcelable value) => values[key] = value;

        public long GetLong(string key) => Get(key, 0L);
        public int GetInt(string key) => Get(key, 0);
        public string GetString(string key) => Get<string>(key, null);
        public string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public bool GetBoolean(string key) => Get(key, false);
        public IParcelable GetParcelable(string key) => Get<IParcelable>(key, null);

        // As on Android, a missing key or a value of another type gives the default.
        private T Get<T>(string key, T defaultValue)
        {
            return values.TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public enum ComplexUnitType
    {
        Dip = 1
    }

    public class DisplayMetrics
    {
        public float Density => throw StandIn.Unsupported("DisplayMetrics.Density");
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string text) => new Uri(text);

        /// <summary>
        /// A relative or malformed text throws here, unlike Android, whose Uri gives a null scheme
        /// instead.
        /// </summary>
        public string Scheme => new System.Uri(text).Scheme;
        public string Path => System.Uri.UnescapeDataString(new System.Uri(text).AbsolutePath);

        public override string ToString() => text;
    }
}
