/*
 * Shows one calendar series, picked by the position in the intent, with its description in the
 * series colour and a spinner for its mode. OnCreate reads the date and position extras, finds the
 * matching loaded style, sets up the toolbar and spinner, then hosts a calendar fragment. Choosing
 * a mode stores it on the style, saves the style to the database and asks the fragment to refresh.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace App.Calendar {
	[Activity(Label = "ActivityAggregate")]
	internal class AggregateActivity : AndroidX.AppCompat.App.AppCompatActivity {
		private const string SelectedMonthKey = "SelectedMonth";
		private CalendarFragment calendarFragment;
		private TextView monthText;
		private TextView descriptionText;
		private Spinner modeSpinner;
		private System.DateTime selectedDate;
		private int position;
		private SeriesStyle style;

		protected override void OnCreate(Bundle savedInstanceState) {
			base.OnCreate(savedInstanceState);
			SetContentView(2131492893);
			// The date arrives as ticks; without the extra it falls back to today.
			selectedDate = new System.DateTime(Intent.GetLongExtra(StringTable.Get(37943), System.DateTime.Today.Ticks));
			position = Intent.GetIntExtra(StringTable.Get(37944), 0);
			// Single throws unless exactly one loaded style has this position, so callers must
			// pass a valid position.
			style = MainApplication.Instance.LoadedStyles.Where(item => item.Position == position).Single();

			AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(2131296793);
			SetSupportActionBar(toolbar);
			SupportActionBar.SetDisplayShowTitleEnabled(false);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			monthText = FindViewById<TextView>(2131296776);

			// Order matters: OnModeSelected casts the spinner index straight to CalendarKind, so
			// index 0 must match the first kind, and so on.
			List<string> modes = new List<string>();
			modes.Add(GetString(2131820581));
			modes.Add(GetString(2131820579));
			modes.Add(GetString(2131820580));

			modeSpinner = FindViewById<Spinner>(2131296712);
			descriptionText = FindViewById<TextView>(2131296762);
			descriptionText.Text = style.Description;
			descriptionText.SetBackgroundColor(style.Color);
			TextHelper.ApplyTextContrast(descriptionText, style.Color);

			ArrayAdapter<string> adapter = new ArrayAdapter<string>(this, 2131493002, modes.ToArray());
			modeSpinner.Adapter = adapter;
			// Preselects the entry whose text equals the current mode's message; GetPosition gives
			// -1 when none matches.
			int selection = adapter.GetPosition(TextHelper.GetMessage(style.Mode));
			modeSpinner.SetSelection(selection);
			modeSpinner.ItemSelected += OnModeSelected;

			// After recreation the fragment manager has already restored the fragment, so it is
			// found by tag rather than added twice.
			if (savedInstanceState == null) {
				calendarFragment = CalendarFragment.NewInstance(selectedDate, position);
				SupportFragmentManager.BeginTransaction().Add(2131296467, calendarFragment, StringTable.Get(38094)).Commit();
			} else {
				calendarFragment = (CalendarFragment)SupportFragmentManager.FindFragmentByTag(StringTable.Get(38094));
			}
		}

		protected override void OnDestroy() {
			base.OnDestroy();
		}

		protected override void OnResume() {
			base.OnResume();
			monthText.Text = selectedDate.ToString(StringTable.Get(38108));
		}

		protected override void OnSaveInstanceState(Bundle outState) {
			base.OnSaveInstanceState(outState);
		}

		public override bool OnCreateOptionsMenu(IMenu menu) {
			return true;
		}

		public override bool OnOptionsItemSelected(IMenuItem item) {
			// The up arrow just finishes this activity.
			if (item.ItemId == Android.Resource.Id.Home) {
				Finish();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		private void OnModeSelected(object sender, AdapterView.ItemSelectedEventArgs e) {
			using (CalendarDatabase database = new CalendarDatabase(this)) {
				style.Mode = (CalendarKind)e.Position;
				database.SaveEntry(style);
			}
			// The fragment redraws only after the new mode has been saved.
			calendarFragment.RefreshSelection();
		}
	}
}
