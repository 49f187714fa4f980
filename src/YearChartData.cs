/*
 * Builds a year of chart data for one calendar kind and source in thirteen slots: slot 0 holds the
 * records for the whole year and slots 1 to 12 hold the months. LoadYear reads each requested slot
 * from CalendarDatabase, keeps every record in the slot's Points and merges it into the slot's
 * Total by a rule that depends on the kind. It then colors each year point and gives the month
 * points with the same Key that same color.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Graphics;

using AndroidX.Core.Content;

namespace App.Calendar
{
    class    YearChartData
    {
        private    CalendarKind displayKind;

        public    System.Collections.Generic.List<MonthData> Months;
        /// <summary>
        /// Ten colors are loaded from the app's resources in the constructor, and points are
        /// colored by cycling through them in order.
        /// </summary>
        public    Android.Graphics.Color[] MonthColors;

        public    YearChartData() {
            MonthColors = new Android.Graphics.Color[] {
                    new Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.dark_light_gray)), // 白藤色
                    new Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.dark_vivid_red)), // 深紅
                    new Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.dark_vivid_orange)), // 深橙 ビビッドオレンジ
                    new Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.dark_sharp_yellow_orange)), // シャープイエローオレンジ
                    new Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.dark_vivid_yellow_green)), // ビビッドイエロー グリーン
                    new Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.dark_vivid_green)), // 鮮緑
                    new Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.dark_vivid_green_cyan)), // 若竹色
                    new Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.dark_vivid_blue_green)), // ビビッドブルーグリーン
                    new Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.dark_vivid_cyan)), // 鮮青
                    new Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.dark_dull_gray)) // 深かぶり色
            };
        }

        /// <summary>
        /// month picks the one slot to load: -1 loads all thirteen and 0 loads the whole-year slot.
        /// Slots that are not picked still exist with their dates but are not read from the
        /// database.
        /// </summary>
        public    void LoadYear(CalendarKind kind, int sourceId, int year, int month = -1) {
            bool started = false;
            System.Action<DataPoint, DataPoint> merge;

            Months = new System.Collections.Generic.List<MonthData>();
            // Slot 0 is dated January 1 of the year and slot i the first day of month i, so a
            // slot's index equals its month number.
            for (int i = 0; i < 13; i++) {
                Months.Add(new MonthData());
                Months[i].Date = new System.DateTime(year, i == 0 ? 1 : i, 1);
            }
            displayKind = kind;

            started = true;
            // Sum and Value add up each record's Maximum. Range takes the first record's Maximum
            // and Minimum, then widens them, so records of 10/3 and 14/5 give 14 and 3. Count
            // becomes the largest count seen; kinds with no case here change only Count.
            merge = (total, item) => {
                switch (displayKind) {
                    case CalendarKind.Sum: // 降水量
                        total.Maximum += item.Maximum;
                        break;

                    case CalendarKind.Value: // 日照時間
                        total.Maximum += item.Maximum;
                        break;

                    case CalendarKind.Range: // 気温
                        if (started) {
                            total.Maximum = item.Maximum;
                            total.Minimum = item.Minimum;
                            started = false;
                        } else {
                            total.Maximum = System.Math.Max(total.Maximum, item.Maximum);
                            total.Minimum = System.Math.Min(total.Minimum, item.Minimum);
                        }
                        break;
                }
                total.Count = System.Math.Max(total.Count, item.Count);
            };

            using (CalendarDatabase database = new CalendarDatabase(Android.App.Application.Context)) {
                for (int monthIndex = 0; monthIndex < 13; monthIndex++) {
                    if (month == -1 || month == monthIndex) {
                        string key;
                        if (monthIndex != 0) {
                            System.DateTime dt = new System.DateTime(year, monthIndex, 1);
                            key = dt.ToString(StringTable.Get(40823));
                        } else {
                            key = year.ToString(StringTable.Get(40712));
                        }
                        using (Android.Database.ICursor cursor = database.QueryFiltered(key, displayKind, sourceId)) {
                            // Reset for each slot so that Range seeds each slot's Total from that
                            // slot's own first record and not from the previous slot.
                            started = true;
                            DataPoint item;
                            while (database.ReadRecord(cursor, out item)) {
                                Months[monthIndex].Points.Add(item);
                                merge(Months[monthIndex].Total, item);
                            }
                            cursor.Close();
                        }
                        // For CalendarKind.Value the summed Maximum becomes a mean over the records read. With
                        // 3 records of 4, 6 and 8 the result is 18 / 3 = 6. The Count check avoids
                        // a division by zero when the slot is empty.
                        if (displayKind == CalendarKind.Value && Months[monthIndex].Points.Count > 0) {
                            Months[monthIndex].Total.Maximum /= Months[monthIndex].Points.Count;
                        }
                    }
                }
            }

            MonthData first = Months[0];
            int colorIndex = 0;
            // Only points in slot 0 drive the coloring, so when a single month from 1 to 12 is
            // loaded, slot 0 is not read and no loaded month points are recolored.
            for (int index = 0; index < first.Points.Count; index++) {
                Android.Graphics.Color color = MonthColors[colorIndex];
                first.Points[index].Color = color;
                for (int m = 1; m <= 12; m++) {
                    MonthData data = Months[m];
                    // Finds the month point with a matching Key together with its index;
                    // SingleOrDefault throws if a month holds two points with that Key and gives
                    // null when none does.
                    Pair<int, DataPoint> match = data.Points
                        .Select((p, n) => new Pair<int, DataPoint>(n, p))
                        .Where(x => x.Second.Key.Equals(first.Points[index].Key))
                        .SingleOrDefault();
                    if (match != null) {
                        data.Points[match.First].Color = color;
                    }
                }
                // With twelve year points the color indexes used are 0 to 9, then 0 and 1 again.
                colorIndex++;
                if (colorIndex >= MonthColors.Length) {
                    colorIndex = 0;
                }
            }
        }
    }
}
