/*
 * Lists the days of one year with dividers and opens the list at the first day of the month passed
 * in the starting intent. OnCreate reads that month, titles the toolbar with its year, builds the
 * adapter for the year and scrolls to the month. The layout manager's scroll state is saved and
 * restored across recreation under the key RecyclerView. The Up button closes the screen with a
 * canceled result.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace App.Calendar
{
    [Activity(Label = "ActivityHoliday")]
    internal class HolidayActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        private const string TAG = "RecyclerView";
        private DateTime date;
        private YearDaysAdapter _adapter;
        private RecyclerView recyclerView;
        private LinearLayoutManager layoutManager;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Holiday);

            // The "SelectedMonth" extra holds the calendar's month as DateTime ticks; without it,
            // today is used, so the list opens at the current month.
            date = new DateTime(Intent.GetLongExtra("SelectedMonth", DateTime.Today.Ticks));

            Toolbar toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);

            SetSupportActionBar(toolbar);

            SupportActionBar.Title = GetString(Resource.String.holidays_list) + " " + date.Year.ToString();

            SupportActionBar.SetDisplayShowTitleEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            this.recyclerView = FindViewById<RecyclerView>(Resource.Id.rvHoliday);

            this.layoutManager = new LinearLayoutManager(this);

            this.recyclerView.SetLayoutManager(this.layoutManager);

            DividerItemDecoration dividerItemDecoration = new DividerItemDecoration(this, DividerItemDecoration.Vertical);
            // Swaps the default divider look for the app's divider drawable.
            dividerItemDecoration.Drawable = ContextCompat.GetDrawable(this, Resource.Drawable.divider_layout);

            this.recyclerView.AddItemDecoration(dividerItemDecoration);

            // The adapter receives only the year, so the month affects nothing but the starting
            // scroll position.
            this._adapter = new YearDaysAdapter(date.Year);

            this.recyclerView.SetAdapter(this._adapter);

            // Day offset of the month's first day from January 1, used as the list position. For
            // March in a non-leap year this is 31 + 28 = 59.
            TimeSpan timeSpan = new DateTime(date.Year, date.Month, 1) - new DateTime(date.Year, 1, 1);
            int days = timeSpan.Days;

            if (days >= 0)
            {
                // Offset 0 pins that row to the top edge of the list.
                this.layoutManager.ScrollToPositionWithOffset(days, 0);
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Saves the scroll position under the key RecyclerView, which OnRestoreInstanceState
            // reads back.
            outState.PutParcelable("RecyclerView", this.recyclerView.GetLayoutManager().OnSaveInstanceState());
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            // Android calls this after OnCreate, so on recreation a restored position replaces the
            // month scroll done there.
            base.OnRestoreInstanceState(savedInstanceState);

            if (savedInstanceState != null)
            {
                IParcelable listState = savedInstanceState.GetParcelable("RecyclerView") as IParcelable;
                // A missing or non-parcelable entry leaves the list at the position OnCreate set.
                if (listState != null)
                {
                    this.recyclerView.GetLayoutManager().OnRestoreInstanceState(listState);
                }
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Respond to the action bar's Up/Home button
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Up reports Canceled to a caller waiting for a result and finishes. Other items
                // go to the base class.
                SetResult(Result.Canceled);
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
