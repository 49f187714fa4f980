using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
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
        public event EventHandler<DaySelectedEventArgs> ItemLongPressed;
        public event EventHandler<DaySelectedEventArgs> ItemSelected;
		
		/// <summary>
		/// Only its year is used; assigning this property reloads the entries for that year.
		/// </summary>
		DateTime yearStart;
        Dictionary<string, EntryDraft> entries;

        /// <summary>
        /// Read from the global settings on each access, so it can change without this adapter
        /// being told.
        /// </summary>
        public bool HasSelection => MainApplication.Settings.SelectionMode == SelectionMode.Enabled;

		public DateTime YearStart
        {
			get => yearStart;
			set
            {
				yearStart = value;
                using var db = new CalendarDatabase(Application.Context);
				db.LoadPageMap(yearStart.Year, out entries);
				// Redraws every row after the reload, because any row may belong to the new year.
				NotifyDataSetChanged();
			}
        }

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_history_list, parent, false);
			// Each holder gets its own empty entry list so that holders never share one.
			var vh = new DayItemViewHolder(v)
			{
				TitleLabel = v.FindViewById<TextView>(Resource.Id.title),
				SubtitleLabel = v.FindViewById<TextView>(Resource.Id.weather),
                ContentLayout = v.FindViewById<LinearLayout>(Resource.Id.toggle_wrapper),
                Entries = new List<CalendarEntry>()
            };
			return vh;
		}

		private TextView GenerateTextView(Context context)
		{
			return StringExtensions.Apply(new TextView(context), textView =>
			{
				textView.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                ViewGroup.MarginLayoutParams margin;
				// Values are in dp and converted to pixels so spacing matches across screen
				// densities.
				textView.SetPadding(DensityConverter.ToPixels(2), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0));
				textView.SetTextColor(new Color(ContextCompat.GetColor(Application.Context, Resource.Color.black)));
				// Zero width with weight 1 makes labels in a horizontal row share its width
				// equally.
				margin = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, weight: 1f);
				textView.LayoutParameters = margin;
                // Applied after assignment, but the same params object is changed, so the margin
                // still takes effect at the next layout pass.
                margin.SetMargins(DensityConverter.ToPixels(1), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0));
            });
		}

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
