/*
 * Keeps two user preferences in memory and writes each one to the CalendarDatabase settings store
 * as soon as it changes. Each preference is saved as its integer value in text form, under a key
 * taken from StringTable. LoadSettings reads both preferences back and falls back to defaults when
 * a key is missing. The static helpers turn a value into a localized label or a point size.
 * SelectionMode is never saved.
 */
using Android.App;

namespace App.Calendar
{
    internal class AppSettings
    {
        /// <summary>
        /// LoadSettings writes these fields directly and not through the setters, so loading does
        /// not write the values straight back to the database.
        /// </summary>
        private BackupMode _nightMode;
        private RestoreMode _textSize;

        public BackupMode NightMode
        {
            get
            {
                return _nightMode;
            }
            set
            {
                _nightMode = value;
                // Every assignment saves, even when the value has not changed, and the key here
                // must match the one LoadSettings looks up.
                SaveSetting(StringTable.Get(37817), ((int)value).ToString());
            }
        }

        /// <summary>
        /// Nothing saves or loads this property, so it starts at the enum's default value for each
        /// new AppSettings.
        /// </summary>
        public SelectionMode SelectionMode { get; set; }

        public RestoreMode TextSize
        {
            get
            {
                return _textSize;
            }
            set
            {
                _textSize = value;
                SaveSetting(StringTable.Get(40010), ((int)value).ToString());
            }
        }

        /// <summary>
        /// Only NONE and FULL have labels; any other value, such as an unknown stored integer,
        /// gives an empty string.
        /// </summary>
        public static string NightModeLabel(BackupMode nightMode)
        {
            if (nightMode == BackupMode.NONE)
            {
                return Application.Context.GetString(Resource.String.FadeNone);
            }
            else if (nightMode == BackupMode.FULL)
            {
                return Application.Context.GetString(Resource.String.FadeFull);
            }
            return string.Empty;
        }
        public static string FontSizeLabel(RestoreMode textSize)
        {
            switch (textSize)
            {
                case RestoreMode.RED:
                    {
                        return Application.Context.GetString(Resource.String.ThemeRed);
                    }
                case RestoreMode.BLUE:
                    {
                        return Application.Context.GetString(Resource.String.ThemeBlue);
                    }
                case RestoreMode.YELLOW:
                    {
                        return Application.Context.GetString(Resource.String.ThemeYellow);
                    }
                case RestoreMode.GREEN:
                    {
                        return Application.Context.GetString(Resource.String.ThemeGreen);
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }
        /// <summary>
        /// For example, YELLOW gives 15; any value outside the four cases falls back to 12, the
        /// same as BLUE.
        /// </summary>
        public static int FontSizeValue(RestoreMode textSize)
        {
            switch (textSize)
            {
                case RestoreMode.RED:
                    {
                        return 10;
                    }
                case RestoreMode.BLUE:
                    {
                        return 12;
                    }
                case RestoreMode.YELLOW:
                    {
                        return 15;
                    }
                case RestoreMode.GREEN:
                    {
                        return 18;
                    }
                default:
                    {
                        return 12;
                    }
            }
        }

        /// <summary>
        /// A new CalendarDatabase is opened and disposed for each call, so every property
        /// assignment is a separate write.
        /// </summary>
        public void SaveSetting(string name, string value)
        {
            using (CalendarDatabase dBHelper = new CalendarDatabase(Application.Context))
            {
                dBHelper.SaveSetting(name, value);
            }
        }

        public void LoadSettings()
        {
            using (CalendarDatabase dBHelper = new CalendarDatabase(Application.Context))
            {
                dBHelper.LoadSettings(out var settings);
                if (settings.ContainsKey(StringTable.Get(37817)))
                {
                    // Text that does not parse becomes 0, which is then cast to BackupMode without
                    // checking that a matching member exists.
                    _nightMode = (BackupMode)StringExtensions.ParseIntOrDefault(settings[StringTable.Get(37817)], 0);
                }
                else
                {
                    _nightMode = BackupMode.NONE;
                }
                if (settings.ContainsKey(StringTable.Get(40010)))
                {
                    _textSize = (RestoreMode)StringExtensions.ParseIntOrDefault(settings[StringTable.Get(40010)], 0);
                }
                else
                {
                    // A missing key gives BLUE, while an unparsable stored value gives the cast of
                    // 0 instead.
                    _textSize = RestoreMode.BLUE;
                }
            }
        }
    }
}
