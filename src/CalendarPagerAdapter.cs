/*
 * Serves a fixed two-page pager whose pages are each a FragmentColorList, the second created with
 * a true flag, and re-raises any color a page reports as SelectionChanged with this adapter as
 * sender.
 */
using System;

using AndroidX.Fragment.App;

using ScrollCalendar.Fragments;

namespace App.Calendar
{
	internal class CalendarPagerAdapter : FragmentPagerAdapter
	{
		private const int PageCount = 2;

		public CalendarPagerAdapter(FragmentManager fm) : base(fm, 1)
		{
		}

		internal event EventHandler<ColorAdapter.ColorEventArgs> SelectionChanged;

		public override int Count
		{
			get
			{
				return PageCount;
			}
		}

		public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
		{
			// Titles are one-based: a table string followed by position plus one, so position 0
			// shows the suffix "1".
			return new Java.Lang.String(StringTable.Get(39214) + (position + 1).ToString());
		}

		public override AndroidX.Fragment.App.Fragment GetItem(int position)
		{
			FragmentColorList fragmentColorList = FragmentColorList.NewInstance(position == 1);
			// Every fragment GetItem creates is subscribed here, so a selection on any page
			// reaches OnColorSelected.
			fragmentColorList.ColorSelected += OnColorSelected;
			return fragmentColorList;
		}

		private void OnColorSelected(object sender, ColorAdapter.ColorEventArgs e)
		{
			EventHandler<ColorAdapter.ColorEventArgs> eventHandler = SelectionChanged;
			if (eventHandler == null)
			{
				return;
			}
			// A new event args object carries only the color; the original sender is replaced by
			// this adapter.
			eventHandler(this, new ColorAdapter.ColorEventArgs
			{
				Color = e.Color
			});
		}
	}
}
