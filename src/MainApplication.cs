/*
 * Holds process-wide state behind the static Instance: the settings, an in-memory SQLite database,
 * and style lists read from CalendarDatabase. The runtime constructor sets Instance and loads the
 * settings before OnCreate runs. OnCreate starts the ad service and then loads the styles. The
 * static Settings and AppResources accessors go through Instance, so they only work after the
 * constructor has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.Res;
using Android.Database.Sqlite;
using Android.Gms.Ads;

namespace App.Calendar
{
    [Application(Debuggable = false, Icon = "@mipmap/icon", RoundIcon = "@mipmap/icon_round")]
    [MetaData("com.google.android.gms.ads.APPLICATION_ID", Value = "YOUR_ADMOB_APPLICATION_ID")]
    internal class MainApplication : Application
    {
        /// <summary>
        /// Created on the first read of Database; SQLiteDatabase.Create makes a memory-only
        /// database, so its contents are lost when the process ends.
        /// </summary>
        private static SQLiteDatabase _db;
        private AppSettings _appSettings;
        private List<SeriesStyle> _items = new List<SeriesStyle>();
        private List<SeriesStyle> _visibleItems = new List<SeriesStyle>();
        public static MainApplication Instance { get; private set; }
        public static AppSettings Settings
        {
            get
            {
                // Throws a NullReferenceException if it is read before the constructor has
                // assigned Instance.
                return Instance._appSettings;
            }
        }
        public static Resources AppResources
        {
            get
            {
                return Instance.ApplicationContext.Resources;
            }
        }
        public static SQLiteDatabase Database
        {
            get
            {
                if (_db is null)
                    _db = SQLiteDatabase.Create(null);
                return _db;
            }
        }
        public List<SeriesStyle> LoadedStyles
        {
            get { return this._items; }
            private set { this._items = value; }
        }
        public List<SeriesStyle> VisibleStyles
        {
            get { return this._visibleItems; }
            private set { this._visibleItems = value; }
        }

        public MainApplication(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // Instance is assigned before InitializeSettings, so the static accessors point at
            // this object from this point on.
            Instance = this;
            InitializeSettings();
        }

        /// <summary>
        /// Replaces the global ad RequestConfiguration with one that lists the nine test device ids
        /// read from StringTable.
        /// </summary>
        public static void ConfigureAds()
        {
            List<string> list = new List<string>();
            list.Add(StringTable.Get(40025));
            list.Add(StringTable.Get(40056));
            list.Add(StringTable.Get(39967));
            list.Add(StringTable.Get(39998));
            list.Add(StringTable.Get(40157));
            list.Add(StringTable.Get(40188));
            list.Add(StringTable.Get(40083));
            list.Add(StringTable.Get(40114));
            list.Add(StringTable.Get(40273));
            MobileAds.RequestConfiguration = new RequestConfiguration.Builder().SetTestDeviceIds(list).Build();
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // The ad service is started before the entries load, so LoadStyles runs after it.
            MobileAds.Initialize(this);
            LoadStyles();
        }
        public void LoadStyles()
        {
            using (CalendarDatabase dbh = new CalendarDatabase(Instance.ApplicationContext))
            {
                dbh.LoadEntries(out var items);
                // The old list is replaced rather than cleared, so any code holding the previous
                // list keeps its stale contents.
                this.LoadedStyles = items;
                // VisibleStyles is a new list built from LoadedStyles, so it is only refreshed when
                // LoadStyles runs again.
                this.VisibleStyles = this.LoadedStyles.Where((i) => i.IsVisible).ToList();
            }
        }

        public void InitializeSettings()
        {
            // An existing AppSettings is kept, so calling this again reloads values into the same
            // object that Settings returns.
            if (_appSettings is null)
                _appSettings = new AppSettings();
            _appSettings.LoadSettings();
        }
    }
}
