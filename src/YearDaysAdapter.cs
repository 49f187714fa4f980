using System;
using System.Collections.Generic;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;
using static Android.Views.ViewGroup;
using static AndroidX.RecyclerView.Widget.RecyclerView;
using Application = Android.App.Application;

namespace App.Calendar
{
	/// <summary>
	/// Shows one checkbox per day of a year, starting on 1 January; checked state comes from the
	/// saved marks loaded at construction, which each tick or untick keeps up to date.
	/// </summary>
	internal class YearDaysAdapter : RecyclerView.Adapter
	{
		DateTime dateTime;
		Dictionary<string, EntryDraft> data;

		public YearDaysAdapter(int year)
		{
			dateTime = new DateTime(year, 1, 1);
			using var db = new CalendarDatabase(Application.Context);
			db.LoadPageMap(year, out data);
		}

		/// <summary>
		/// Day-of-year of 31 December, so 365 rows in a common year and 366 in a leap year.
		/// </summary>
		public override int ItemCount => new DateTime(dateTime.Year, 12, 31).DayOfYear;


		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			var v = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.yk_check_item, parent, false);
			var vh = new DayViewHolder(v) { DayCheckBox = v.FindViewById<CheckBox>(Resource.Id.check) };
			// The handler is attached once per holder and reads vh.Date at click time, so it
			// follows whatever day the holder was last bound to.
			vh.DayCheckBox.Click += (sender, e) =>
			{
				var check = (CheckBox)sender;
				using var db = new CalendarDatabase(Application.Context);
				int background = Resource.Color.biright;
				// The loaded marks follow the database, so a rebound day shows what was saved.
				var key = TextHelper.FormatDateLong(vh.Date);
				if (check.Checked)
				{
					db.SaveFlag(vh.Date, true);
					data[key] = new EntryDraft { Name = key, Order = 1 };
				}
				else
				{
					// Unticking removes the record for that date rather than saving a false flag.
					db.DeleteByDate(vh.Date);
					data.Remove(key);
					background = Resource.Color.unchecked_border;
				}
				check.SetBackgroundResource(background);
			};
			return vh;
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
		{
			if (!(viewHolder is DayViewHolder vh))
				return;
			// Position 0 is 1 January; position 59 is 1 March in a common year and 29 February in
			// a leap year.
			var date = dateTime.AddDays(position);
			vh.Date = date;
			// Must match the key SaveFlag writes and LoadPageMap reads, or no saved day is ever found.
			var key = TextHelper.FormatDateLong(date);
			var exists = data.ContainsKey(key);
			var value = exists ? data[key] : default;
			vh.DayCheckBox.Text = $"{date.ToString("M月")}{date.ToString("d日")}";


			int background;
			// Checked state is set on every bind, so a recycled holder never keeps the previous
			// day's tick.
			if (value != null)
			{
				vh.DayCheckBox.Checked = true;
				background = Resource.Color.biright;
			}
			else
			{
				vh.DayCheckBox.Checked = false;
				background = Resource.Color.unchecked_border;
			}
			vh.DayCheckBox.SetBackgroundResource(background);

		}

		internal class DayViewHolder : RecyclerView.ViewHolder
		{
			CheckBox dayCheckBox;

			internal DayViewHolder(View itemView) : base(itemView)
			{

			}

			public DateTime Date { get; set; }
			public TextView DayLabel { get; set; }

			public CheckBox DayCheckBox { get => this.dayCheckBox; set => this.dayCheckBox = value; }
		}

		internal class DayEventArgs : EventArgs
		{
			int index;
			DateTime day;

			public int Index { get => this.index; set => this.index = value; }
			public DateTime Day { get => day; set => day = value; }
		}
	}
}
