/*
 * Shows thirteen cards in a RecyclerView: position 0 is a card titled from a resource string, and
 * positions 1 to 12 are the months of StartDate's year. Binding a card empties its content layout.
 * It then adds one colored row per data point of Months.Months at that position, formatted by the
 * selected style's mode. The selected style is looked up from
 * MainApplication.Instance.LoadedStyles each time SelectedId is set. Months is read at bind time,
 * so it must hold at least thirteen entries by then.
 */
using System;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;

using ApplicationContext = Android.App.Application;

namespace App.Calendar
{
    internal class MonthAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Only the year of this date is used, when building card titles.
        /// </summary>
        DateTime startDate;
        int selectedId;
        SeriesStyle selectedStyle;
        /// <summary>
        /// Indexed by adapter position, so entry 0 feeds the first card and entries 1 to 12 feed
        /// the month cards.
        /// </summary>
        public YearChartData Months;

        public MonthAdapter(int selectedId)
        {
            SelectedId = selectedId;
        }
        public int SelectedId
        {
            get
            {
                return selectedId;
            }
            set
            {
                selectedId = value;
                // Single throws unless exactly one loaded style has Position equal to the id.
                // IsSelectedStyle reads selectedId, which is why the field is assigned first.
                selectedStyle = MainApplication.Instance.LoadedStyles.Where(IsSelectedStyle).Single();
            }
        }
        public DateTime StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                startDate = value;
                // Changing the date rebinds every card so the titles follow the new year.
                NotifyDataSetChanged();
            }
        }
        /// <summary>
        /// One summary card plus twelve month cards.
        /// </summary>
        public override int ItemCount => 13;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(parent.Context).Inflate(2131493004, parent, false);
            return new MonthViewHolder(view) { Title = view.FindViewById<TextView>(2131296768), Content = view.FindViewById<LinearLayout>(2131296527) };
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            string title;
            if (position == 0)
            {
                title = ApplicationContext.Context.GetString(2131820583);
            }
            else
            {
                // Position 3 gives January 1 of the year plus two months, which is month 3.
                DateTime date = new DateTime(StartDate.Year, 1, 1).AddMonths(position - 1);
                title = TextHelper.MonthLabel(date.Month);
            }
            MonthViewHolder holder = viewHolder as MonthViewHolder;
            holder.Title.Text = title;
            // Any child that is itself a LinearLayout is emptied before it is removed. Removal
            // always takes index 0 until no children remain.
            while (holder.Content.ChildCount > 0)
            {
                View child = holder.Content.GetChildAt(0);
                if (child.GetType() == typeof(LinearLayout))
                {
                    ((LinearLayout)child).RemoveAllViews();
                }
                holder.Content.RemoveViewAt(0);
            }
            holder.Content.RemoveAllViews();

            MonthData month = Months.Months[position];
            // The number of decimal places comes from the first month's Total count, and that
            // count applies to every card.
            int decimals = Months.Months[0].Total.Count;
            for (int i = 0; i < month.Points.Count; i++)
            {
                DataPoint point = month.Points[i];
                string label = point.Key;
                string value = string.Empty;
                // Sum and Value both show Maximum alone. Range shows Maximum then Minimum, both
                // with the same decimal count. Any other mode leaves the value empty.
                switch (selectedStyle.Mode)
                {
                    case CalendarKind.Sum:
                        value = string.Format(StringTable.Get(39196) + decimals.ToString() + StringTable.Get(40454), point.Maximum);
                        break;
                    case CalendarKind.Value:
                        value = string.Format(StringTable.Get(39196) + decimals.ToString() + StringTable.Get(40454), point.Maximum);
                        break;
                    case CalendarKind.Range:
                        value = string.Format(StringTable.Get(39196) + decimals.ToString() + StringTable.Get(39191) + decimals.ToString() + StringTable.Get(40454), point.Maximum, point.Minimum);
                        break;
                }
                View row = CreateRow(holder.Content.Context, label, value, point.Color);
                holder.Content.AddView(row);
            }
            // A total row is added only for CalendarKind.Sum, and only when the month has at least one row.
            if (month.Points.Count > 0 && selectedStyle.Mode == CalendarKind.Sum)
            {
                DataPoint total = month.Total;
                // The total row uses a mode-dependent label, a white bar, and a format string
                // built by appending the decimal count.
                View totalRow = CreateRow(holder.Content.Context, TextHelper.GetMessage(selectedStyle.Mode), total.Maximum.ToString(StringTable.Get(40491) + decimals.ToString()), Color.White);
                holder.Content.AddView(totalRow);
            }
        }

        /// <summary>
        /// Builds a horizontal row: a 5dp color bar with 1dp top and bottom margins, then a
        /// left-aligned label and a right-aligned value.
        /// </summary>
        private View CreateRow(Context context, string label, string value, Color color)
        {
            LinearLayout row = new LinearLayout(context)
            {
                Orientation = Orientation.Horizontal,
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
            };
            TextView colorBar = new TextView(context);
            LinearLayout.LayoutParams barParameters = new LinearLayout.LayoutParams(DensityConverter.ToPixels(5), ViewGroup.LayoutParams.MatchParent);
            barParameters.SetMargins(DensityConverter.ToPixels(0), DensityConverter.ToPixels(1), DensityConverter.ToPixels(0), DensityConverter.ToPixels(1));
            colorBar.LayoutParameters = barParameters;
            colorBar.SetBackgroundColor(color);
            row.AddView(colorBar);
            TextView labelView = CreateTextView(context);
            labelView.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
            labelView.Text = label;
            row.AddView(labelView);
            TextView valueView = CreateTextView(context);
            valueView.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
            valueView.Text = value;
            row.AddView(valueView);
            return row;
        }

        private TextView CreateTextView(Context context)
        {
            // The lambda gives each text view 15dip text, a 2dp left padding, a resource color,
            // and zero width with weight 1, so the label and value split the space left after the
            // bar equally.
            return StringExtensions.Apply(new TextView(context), view =>
            {
                view.SetTextSize(ComplexUnitType.Dip, 15f);
                view.SetPadding(DensityConverter.ToPixels(2), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0));
                view.SetTextColor(new Color(ContextCompat.GetColor(ApplicationContext.Context, 2131099696)));
                LinearLayout.LayoutParams layoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1f);
                layoutParameters.SetMargins(DensityConverter.ToPixels(0), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0));
                view.LayoutParameters = layoutParameters;
            });
        }

        /// <summary>
        /// Styles are matched by their Position property, not by their index in LoadedStyles.
        /// </summary>
        private bool IsSelectedStyle(SeriesStyle style)
        {
            return style.Position == selectedId;
        }

        /// <summary>
        /// Holds the title and content views found once in OnCreateViewHolder, so binding does not
        /// look them up again.
        /// </summary>
        internal class MonthViewHolder : RecyclerView.ViewHolder
        {
            private TextView title;
            private LinearLayout content;

            public MonthViewHolder(View itemView) : base(itemView)
            {
            }

            public TextView Title
            {
                get
                {
                    return title;
                }
                set
                {
                    title = value;
                }
            }

            public LinearLayout Content
            {
                get
                {
                    return content;
                }
                set
                {
                    content = value;
                }
            }
        }
    }
}
