/*
 * Static helpers for list and calendar display: they parse eight-character date strings, format
 * dates and month labels with patterns from the string table, and rewrite symbols in text. They
 * also pick a caption for a calendar kind and choose text colors that contrast with a background
 * color.
 */
using System;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Widget;
using AndroidX.Core.Content;

namespace App.Calendar
{
    internal class TextHelper
    {
        /// <summary>
        /// Input of any length other than eight characters yields today; each part that fails to
        /// parse becomes 0, which DateTime rejects with ArgumentOutOfRangeException.
        /// </summary>
        public static DateTime ParseDate(string value) =>
            value.Length != "YYYYMMDD".Length ? DateTime.Today :
                new DateTime(value.Substring(0, 4).ParseIntOrDefault(), value.Substring(4, 2).ParseIntOrDefault(),
                    value.Substring(6, 2).ParseIntOrDefault());

        public static string FormatDateCompact(DateTime dateTime)
        {
            // The compact, long and medium formatters differ only in the table pattern passed to
            // ToString, which applies the current culture.
            return dateTime.ToString(StringTable.Get(38375));
        }

        public static string FormatDateLong(DateTime dateTime)
        {
            return dateTime.ToString(StringTable.Get(40304));
        }

        public static string FormatDateMedium(DateTime dateTime)
        {
            return dateTime.ToString(StringTable.Get(40207));
        }

        public static string MonthLabel(int monthToFormat)
        {
            // The year and day are fixed, so only the month shapes the label, and a month outside
            // 1 to 12 makes the constructor throw.
            var date = new DateTime(2018, monthToFormat, 1);

            var monthString = date.ToString(StringTable.Get(40194));
            // The second pattern is used when the first one yields more than three characters.
            if (monthString.Length > 3)
                monthString = date.ToString(StringTable.Get(40197));

            return monthString;
        }

        public static string NormalizeSymbols(string text)
        {
            // Replacements run in sequence on the running result, so each later pair also sees
            // text produced by earlier ones, and reordering them can change the output.
            text = text.Replace(StringTable.Get(40217), StringTable.Get(40221))
                .Replace(StringTable.Get(40211), StringTable.Get(40215))
                .Replace(StringTable.Get(40213), StringTable.Get(40233))
                .Replace(StringTable.Get(40239), StringTable.Get(40227))
                .Replace(StringTable.Get(40225), StringTable.Get(40229))
                .Replace(StringTable.Get(40251), StringTable.Get(40255))
                .Replace(StringTable.Get(40253), StringTable.Get(40241))
                .Replace(StringTable.Get(40247), StringTable.Get(40395))
                .Replace(StringTable.Get(40393), StringTable.Get(40397))
                .Replace(StringTable.Get(40387), StringTable.Get(40391))
                .Replace(StringTable.Get(40389), StringTable.Get(40409))
                .Replace(StringTable.Get(40415), StringTable.Get(40403))
                .Replace(StringTable.Get(40401), StringTable.Get(40405))
                .Replace(StringTable.Get(40427), StringTable.Get(40431))
                .Replace(StringTable.Get(40429), StringTable.Get(40417))
                .Replace(StringTable.Get(40423), StringTable.Get(40417))
                .Replace(StringTable.Get(40443), StringTable.Get(40447))
                .Replace(StringTable.Get(40445), StringTable.Get(40433))
                .Replace(StringTable.Get(40439), StringTable.Get(40331))
                .Replace(StringTable.Get(40329), StringTable.Get(40333))
                .Replace(StringTable.Get(40323), StringTable.Get(40327));

            return text;
        }

        public static string GetMessage(CalendarKind kind)
        {
            // Only Sum, Value and Range have captions, loaded from Android string resources.
            switch (kind)
            {
                case CalendarKind.Sum:
                    return Application.Context.GetString(Resource.String.calllistTimeCall);
                case CalendarKind.Value:
                    return Application.Context.GetString(Resource.String.calllistTimeAlarm);
                case CalendarKind.Range:
                    return Application.Context.GetString(Resource.String.calllistTimeStart);
            }
            // Any other kind gets an empty caption.
            return string.Empty;
        }

        public static void ApplyTextContrast(TextView textView, Color color)
        {
            // Each palette id is resolved to a color on every call before comparing.
            var listColors = ColorAdapter.AlternateColorIds;

            // White text is used when the background equals one of the alternate palette colors,
            // and the resource black is used otherwise.
            if (listColors.Select(cid => new Color(ContextCompat.GetColor(Application.Context, cid))).Contains(color))
                textView.SetTextColor(Color.White);
            else
                textView.SetTextColor(new Color(ContextCompat.GetColor(Application.Context, Resource.Color.altColorBlack)));
        }
    }
}
