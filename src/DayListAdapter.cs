/*
 * Shows one row per day of a whole year or of one month, chosen by a setting each time it is read.
 * Assigning YearStart loads the year's saved marks and refreshes the list. Binding a row loads
 * that day's entries from the database and builds one cell per visible calendar. Tapping or
 * long-pressing a cell raises an event carrying the row's position, its entry and the cell.
 * YearStart must be assigned before the first bind, since binding reads the loaded marks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;

using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using static Android.Widget.LinearLayout;
using static Android.Widget.TextView;
using Application = Android.App.Application;

namespace App.Calendar
{
	internal partial class DayListAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Raised from the per-day cells; Position is read when the tap happens, so it follows the
        /// row's current place in the list.
        /// </summary>
        public event EventHandler<DaySelectedEventArgs> ItemLongPressed;
        public event EventHandler<DaySelectedEventArgs> ItemSelected;
		
		/// <summary>
		/// Its month is used in month mode; assigning this property reloads the entries of its year.
		/// </summary>
		DateTime yearStart;
        /// <summary>
        /// Keyed by the long date format; this class only checks whether a key is present.
        /// </summary>
        Dictionary<string, EntryDraft> entries;

        public bool HasSelection => MainApplication.Settings.SelectionMode == SelectionMode.Enabled;

		public DateTime YearStart
        {
			get => yearStart;
			set
            {
				// The field is set first because the load reads its Year. The refresh comes last
				// so rows rebind with the new count and marks. A month change within the same year
				// still reloads the same year.
				yearStart = value;
                using var db = new CalendarDatabase(Application.Context);
				db.LoadPageMap(yearStart.Year, out entries);
				NotifyDataSetChanged();
			}
        }

		/// <summary>
		/// The whole year when NightMode is the default, otherwise one month.
		/// </summary>
		bool IsYearPeriod => MainApplication.Settings.NightMode == default(BackupMode);

		/// <summary>
		/// Row 0 is 1 January in year mode and the 1st of YearStart's month otherwise, the same
		/// start that CalendarFragment2.ScrollToDate counts its offsets from.
		/// </summary>
		DateTime PeriodStart => IsYearPeriod ? new DateTime(yearStart.Year, 1, 1) : new DateTime(yearStart.Year, yearStart.Month, 1);

		/// <summary>
		/// For example, 2024 gives 366 rows in year mode, and February 2024 gives 29 rows in month
		/// mode.
		/// </summary>
		public override int ItemCount => IsYearPeriod ? new DateTime(yearStart.Year, 12, 31).DayOfYear : DateTime.DaysInMonth(yearStart.Year, yearStart.Month);

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			// Not attached here, because the RecyclerView adds the view to its parent itself.
			var v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_history_list, parent, false);
			var vh = new DayItemViewHolder(v)
			{
				TitleLabel = v.FindViewById<TextView>(Resource.Id.title),
				SubtitleLabel = v.FindViewById<TextView>(Resource.Id.weather),
                ContentLayout = v.FindViewById<LinearLayout>(Resource.Id.toggle_wrapper),
                Entries = new List<CalendarEntry>()
            };
			return vh;
		}

		/// <summary>
		/// One cell per visible calendar, each holding that calendar's entry for the day, or a new
		/// empty one. The cells are rebuilt on every bind, so a recycled row keeps none of the old.
		/// </summary>
		public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
		{
			var holder = (DayItemViewHolder)viewHolder;
			// For example, position 40 in year mode for 2024 gives 10 February.
			var date = PeriodStart.AddDays(position);
			var key = TextHelper.FormatDateLong(date);
			holder.TitleLabel.Text = TextHelper.FormatDateMedium(date);
			// Days marked in HolidayActivity are stored under the same key by SaveFlag.
			holder.SubtitleLabel.Visibility = entries.ContainsKey(key) ? ViewStates.Visible : ViewStates.Gone;

			List<CalendarEntry> items;
			// A connection is opened for each bind and disposed once the day's items are read.
			using (var db = new CalendarDatabase(Application.Context))
				db.LoadItemsByKey(key, out items);
			holder.Entries.Clear();
			holder.ContentLayout.RemoveAllViews();
			// Cells follow the order of VisibleStyles, and holder.Entries is filled in the same
			// order, so the two lists line up index by index.
			foreach (var style in MainApplication.Instance.VisibleStyles)
			{
				// An entry is matched on Index equal to the style's Position. A day with no saved
				// entry gets a blank one, which this method does not save.
				var entry = items.FirstOrDefault(item => item.Index == style.Position) ?? new CalendarEntry { Date = date, Index = style.Position };
				holder.Entries.Add(entry);
				var cell = GenerateTextView(holder.ContentLayout.Context);
				cell.SetBackgroundColor(style.Color);
				TextHelper.ApplyTextContrast(cell, style.Color);
				cell.SetTextSize(ComplexUnitType.Dip, AppSettings.FontSizeValue(MainApplication.Settings.TextSize));
				cell.TextFormatted = entry.BuildSpannedText();
				// Handlers go onto newly created cells, so rebinding never stacks handlers on a
				// reused view. Each handler keeps the entry and cell from its own bind.
				cell.Click += (sender, e) => ItemSelected?.Invoke(this, new DaySelectedEventArgs { Position = holder.AdapterPosition, Item = entry, ItemView = cell });
				cell.LongClick += (sender, e) => ItemLongPressed?.Invoke(this, new DaySelectedEventArgs { Position = holder.AdapterPosition, Item = entry, ItemView = cell });
				holder.ContentLayout.AddView(cell);
			}
		}

		private TextView GenerateTextView(Context context)
		{
			return StringExtensions.Apply(new TextView(context), textView =>
			{
				textView.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                ViewGroup.MarginLayoutParams margin;
				textView.SetPadding(DensityConverter.ToPixels(2), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0));
				textView.SetTextColor(new Color(ContextCompat.GetColor(Application.Context, Resource.Color.black)));
				// A zero width with weight 1 makes the visible cells share the row width equally.
				margin = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, weight: 1f);
				textView.LayoutParameters = margin;
                // The margin is changed after assignment, and this still applies because the view
                // holds this same params object.
                margin.SetMargins(DensityConverter.ToPixels(1), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0));
            });
		}

		/// <summary>
		/// Entries holds one entry per cell in ContentLayout, in the same order as the cells.
		/// </summary>
		internal class DayItemViewHolder : RecyclerView.ViewHolder
		{
            List<CalendarEntry> entries;
			
			TextView titleLabel;
			TextView subtitleLabel;
			LinearLayout contentLayout;

            public DayItemViewHolder(View itemView) : base(itemView)
			{

            }

			public List<CalendarEntry> Entries { get => entries; set => entries = value; }
			public TextView TitleLabel { get => titleLabel; set => titleLabel = value; }
			public TextView SubtitleLabel { get => subtitleLabel; set => subtitleLabel = value; }
			public LinearLayout ContentLayout { get => contentLayout; set => contentLayout = value; }
        }
		
		internal class DaySelectedEventArgs : EventArgs
		{
			int position;
			CalendarEntry item;
            View itemView;

			public int Position { get => this.position; set => this.position = value; }
			public CalendarEntry Item { get => item; set => item = value; }
			public View ItemView { get => itemView; set => itemView = value; }
        }
	}
}
