/*
 * Hosts a scrollable month calendar with a toolbar, a month header and previous/next arrows, and
 * imports text/calendar files into the calendar database. The month shown lives in currentMonth,
 * survives recreation as ticks in the saved state, and is pushed to the CalendarFragment2 child on
 * every change. Import runs in stages. ShowImportDialog previews the file and parks a dialog and
 * URI in static fields, and OnResume shows that dialog. A ClearPendingUri result then moves the
 * URI into importUri, and the next OnResume runs ImportAsync, whose background ImportTask writes
 * the data and broadcasts PopulateCalendarIntent so the view reloads.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.LocalBroadcastManager.Content;
using AndroidX.Preference;
using Google.Android.Material.Navigation;
using Java.IO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace App.Calendar {
	/// <summary>
	/// SingleTask means a later text/calendar VIEW intent reaches the running instance through
	/// OnNewIntent instead of starting a new activity.
	/// </summary>
	[Activity(Label = "ScrollCalendar", MainLauncher = true, LaunchMode = LaunchMode.SingleTask, WindowSoftInputMode = SoftInput.AdjustPan)]
	[IntentFilter(new string[]{Intent.ActionView},
		Categories = new string[]{Intent.CategoryDefault},
		DataMimeType = "text/calendar")]
	class CalendarActivity : AppCompatActivity {
		const string SelectedMonthKey = "SelectedMonth";
		const string ImportActionKey = "ActionImport";
		const int DelayMilliseconds = 500;
		// Request code for the storage permission; OnRequestPermissionsResult ignores results
		// carrying any other code.
		const int StoragePermissionRequest = 5;

		// These fields are static, so an import preview, the pending URI and the progress dialog
		// state outlive recreation of the activity.
		private static MessageDialog loadingDialog;
		private static TextViewDialog importDialog;
		// True while ImportTask runs; DismissLoadingDialog leaves the progress dialog open while
		// it is set.
		private static bool importRunning;
		private static Android.Net.Uri pendingImportUri;
		// True when the menu import asked for permission, false when a view intent did;
		// OnRequestPermissionsResult uses it to choose between retrying the intent and opening the
		// file chooser.
		private static bool importRequested;

		private Android.Gms.Ads.AdView adView;
		private CalendarFragment2 calendarFragment;
		private TextView headerText;
		private ImageView previousButton;
		private ImageView nextButton;
		// Usually the first day of a month, but the arrow handlers set it to today's full date
		// when they land on the current month. The header and the Go Today check read only its
		// year and month.
		private System.DateTime currentMonth;
		// Set from pendingImportUri by a ClearPendingUri result; the next OnResume starts the
		// import with it and clears it.
		private Android.Net.Uri importUri;
		private DayRefreshReceiver refreshReceiver;
		private IntentFilter refreshFilter;

		protected override void OnCreate(Bundle savedInstanceState) {
			base.OnCreate(savedInstanceState);
			MainApplication.Instance.InitializeSettings();
			SetContentView(Resource.Layout.ScrollCalendar);

			AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.Toolbar);
			headerText = FindViewById<TextView>(Resource.Id.CalendarHeader);
			previousButton = FindViewById<ImageView>(Resource.Id.ImageScrollPrevious);
			nextButton = FindViewById<ImageView>(Resource.Id.ImageScrollNext);

			// New launches open on the first of the current month; recreations restore the ticks
			// written by OnSaveInstanceState.
			if (savedInstanceState == null)
				this.currentMonth = new System.DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, 1);
			else
				this.currentMonth = new System.DateTime(savedInstanceState.GetLong(SelectedMonthKey));

			this.importUri = null;

			headerText.Click += this.OnHeaderClick;
			nextButton.Click += this.OnNextClick;
			previousButton.Click += this.OnPreviousClick;
			SetSupportActionBar(toolbar);
			SupportActionBar.SetDisplayShowTitleEnabled(false);

			// On recreation the fragment manager has already restored the fragment, so it is
			// looked up by tag instead of being added a second time.
			if (savedInstanceState == null)
			{
				calendarFragment = CalendarFragment2.NewInstance(this.currentMonth);
				SupportFragmentManager.BeginTransaction()
					.Add(Resource.Id.CalendarControlContainer, calendarFragment, "CalendarControlFragment")
					.Commit();
			}
			else
			{
				calendarFragment = (CalendarFragment2)SupportFragmentManager.FindFragmentByTag("CalendarControlFragment");
			}

			// The receiver is registered only between OnResume and OnPause.
			this.refreshReceiver = new DayRefreshReceiver(this);
			this.refreshFilter = new IntentFilter();
			this.refreshFilter.AddAction("PopulateCalendarIntent");
			this.adView = FindViewById<Android.Gms.Ads.AdView>(Resource.Id.AdView);

			// On first launch the About screen opens and ad loading waits for its
			// DisableStartupHint result, which clears the flag and repeats the portrait/landscape
			// choice below.
			if(PreferenceManager.GetDefaultSharedPreferences(this).GetBoolean("FirstLaunch", true))
			{
				Intent aboutIntent = new Intent(this, typeof(AboutActivity));
				aboutIntent.SetFlags(ActivityFlags.ClearTop);
				StartActivityForResult(aboutIntent, (int)ActivityResultAction.DisableStartupHint);
			}
			else
			{
				// Ads load only in portrait; in landscape the ad view is taken out of the layout.
				if(Resources.Configuration.Orientation == Android.Content.Res.Orientation.Portrait)
				{
					MainApplication.ConfigureAds();
					Android.Gms.Ads.AdRequest request = new Android.Gms.Ads.AdRequest.Builder().Build();
					this.adView.LoadAd(request);
				}
				else
				{
					this.adView.Visibility = ViewStates.Gone;
				}
			}

			// A launch by a VIEW intent with data starts the import preview at once.
			if (Intent != null) {
				if (Intent.Data != null) {
					this.HandleViewIntent();
				}
			}
		}
		protected override void OnNewIntent(Intent intent) {
			base.OnNewIntent(intent);
			if(intent != null)
				if (intent.Data != null) {
					// Replaces the activity's intent because HandleViewIntent reads this.Intent.
					this.Intent = intent;
					this.HandleViewIntent();
				}
		}

		// Returns true only when it has just asked for the permission (API 23 and up, not yet
		// granted), and callers then wait for OnRequestPermissionsResult. Returns false when no
		// request was made.
		private bool RequestStoragePermission(Activity activity) {
			var sdkVersion = Android.OS.Build.VERSION.SdkInt;
			if (sdkVersion >= BuildVersionCodes.M) {
				if (ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.ReadExternalStorage) != Permission.Granted) {
					ActivityCompat.RequestPermissions(activity, new string[]{Android.Manifest.Permission.ReadExternalStorage},
						StoragePermissionRequest);
					return true;
				}
			}
			return false;
		}
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) {
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			if (requestCode != StoragePermissionRequest)
				return;

			// A grant after a view intent retries HandleViewIntent. A grant after the menu import,
			// or any denial, falls through to the file chooser.
			if (grantResults.Length > 0 && grantResults[0] == Permission.Granted) {
				if (!importRequested) {
					this.HandleViewIntent();
					return;
				}
			}

			Intent chooserIntent = new Intent(Intent.ActionGetContent);
			chooserIntent.SetType("text/calendar");
			this.StartActivityForResult(Intent.CreateChooser(chooserIntent, this.Resources.GetString(Resource.String.ImportChooserTitle)),
				(int)ActivityResultAction.PickFileResult);
		}

		// Accepts only intents of type text/calendar whose resolved path ends in .ics in any
		// letter case; for example ".ICS" lowers to ".ics" and passes.
		private void HandleViewIntent() {
			if (this.Intent != null && this.Intent.Data != null) {
				bool isCalendar = this.Intent.Type == "text/calendar";
				if (!isCalendar)
					return;

				string path = String.Empty;
				if (this.Intent.Scheme == "file") {
					path = this.Intent.Data.Path;
				} else {
					// For content URIs the file path is read from the "_data" column. When the
					// cursor is null or empty, has no such column or holds no path, path stays
					// empty, the extension check fails and nothing is shown.
					Android.Database.ICursor cursor = this.ContentResolver.Query(this.Intent.Data, null, null, null, null);
					if (cursor != null && cursor.MoveToFirst() && cursor.GetColumnIndex("_data") >= 0) {
						path = cursor.GetString(cursor.GetColumnIndex("_data")) ?? String.Empty;
					}
					if (cursor != null)
						cursor.Close();
				}

				if (System.IO.Path.GetExtension(path).ToLower() == ".ics") {
					try {
						// Opening and closing a stream first checks that the URI can be read. A
						// FileNotFoundException leads to a permission request, or to a toast when
						// no request is needed.
						this.ContentResolver.OpenInputStream(this.Intent.Data).Close();
						this.ShowImportDialog(this.Intent.Data);
						// Clearing the intent stops a later call from previewing the same file
						// again.
						this.Intent = null;
					} catch (Java.IO.FileNotFoundException) {
						importRequested = false;
						if (!this.RequestStoragePermission(this))
							Toast.MakeText(this, Resource.String.ImportNotFound, ToastLength.Long).Show();
					}
				}
			}
		}
		protected override void OnDestroy() {
			base.OnDestroy();
		}
		protected override void OnResume() {
			base.OnResume();
			MainApplication.Instance.InitializeSettings();
			this.UpdateHeader();

			// A preview built by ShowImportDialog in OnCreate, OnNewIntent or OnActivityResult is
			// shown here with ClearPendingUri as its request code. The static is cleared so the
			// preview shows once.
			if (importDialog != null) {
				importDialog.SetTargetFragment(null, (int)ActivityResultAction.ClearPendingUri);
				importDialog.Show(SupportFragmentManager, "ImportDialog");
				importDialog = null;
			} else if (this.importUri != null) {
				this.ImportAsync(this.importUri);
				this.importUri = null;
			} else {
				// Otherwise a progress dialog left by an earlier instance is found by tag, so
				// DismissLoadingDialog below can close it once no import is running.
				loadingDialog = (MessageDialog)SupportFragmentManager.FindFragmentByTag("ImportLoadingDialogFragment");
			}

			DismissLoadingDialog();
			LocalBroadcastManager.GetInstance(this).RegisterReceiver(this.refreshReceiver, this.refreshFilter);
		}
		protected override void OnPause() {
			base.OnPause();
			LocalBroadcastManager.GetInstance(this).UnregisterReceiver(this.refreshReceiver);
			// Dropped so the next OnResume looks the dialog up afresh through the fragment
			// manager.
			loadingDialog = null;
		}
		protected override void OnSaveInstanceState(Bundle outState) {
			base.OnSaveInstanceState(outState);
			// Ticks keep the exact DateTime, including a day other than the first.
			outState.PutLong(SelectedMonthKey, this.currentMonth.Ticks);
		}

		public override bool OnCreateOptionsMenu(IMenu menu) {
			MenuItemStyler styler = new MenuItemStyler();
			styler.IconTint = new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.PrimaryText));
			MenuInflater.Inflate(Resource.Menu.Calendar, menu);
			// Go-to-today always stays in the bar and Calendars shows only if there is room; both
			// icons take the PrimaryText colour as tint.
			StringExtensions.Apply<IMenuItem>(menu.FindItem(Resource.Id.ActionGoToday), styler.ShowAlways);
			StringExtensions.Apply<IMenuItem>(menu.FindItem(Resource.Id.ActionCalendars), styler.ShowIfRoom);

			return true;
		}
		public override bool OnOptionsItemSelected(IMenuItem item) {
			switch (item.ItemId) {
				case Resource.Id.ActionAbout:
					Android.Content.Intent aboutIntent = new Android.Content.Intent(this, typeof(AboutActivity));
					this.StartActivityForResult(aboutIntent, (int)ActivityResultAction.DisableStartupHint);
					break;
				case Resource.Id.ActionCalendars:
					// Each item checked in this popup is saved at once by OnItemChecked, while the
					// calendar view is refreshed only when the popup is dismissed.
					AndroidX.AppCompat.Widget.ListPopupWindow popup = new AndroidX.AppCompat.Widget.ListPopupWindow(this);
					ItemListAdapter adapter = new ItemListAdapter();
					adapter.ItemChecked += this.OnItemChecked;
					popup.SetAdapter(adapter);
					popup.Modal = true;
					popup.AnchorView = this.FindViewById(Resource.Id.ToolbarAnchor);
					popup.SetOnDismissListener(new DismissListener(this.OnPopupDismissed));
					popup.Show();
					break;
				case Resource.Id.ActionPickCalendar:
					Android.Content.Intent holidayIntent = new Android.Content.Intent(this, typeof(HolidayActivity));
					holidayIntent.PutExtra("SelectedMonth", this.currentMonth.Ticks);
					this.StartActivityForResult(holidayIntent, (int)ActivityResultAction.RefreshView);
					break;
				case Resource.Id.ActionImportMyEvents:
					// If a permission request was just made, the chooser opens later from
					// OnRequestPermissionsResult; otherwise it opens now.
					if (this.RequestStoragePermission(this)) {
						importRequested = true;
					} else {
						Intent importIntent = new Intent(Intent.ActionGetContent);
						importIntent.SetType("text/calendar");
						this.StartActivityForResult(Intent.CreateChooser(importIntent, this.Resources.GetString(Resource.String.ImportChooserTitle)),
							(int)ActivityResultAction.PickFileResult);
					}
					break;
				case Resource.Id.ActionSettings:
					Android.Content.Intent settingsIntent = new Android.Content.Intent(this, typeof(SettingsActivity));
					this.StartActivityForResult(settingsIntent, (int)ActivityResultAction.ReloadHost);
					break;
				case Resource.Id.ActionGoToday:
					System.DateTime today = System.DateTime.Today;
					// The month is rebuilt only when it differs from today's, but the fragment
					// always scrolls to today.
					if (this.currentMonth.Year != today.Year || this.currentMonth.Month != today.Month) {
						this.currentMonth = new System.DateTime(today.Year, today.Month, 1);
						this.UpdateHeader();
						calendarFragment.UpdateSelectedDate(this.currentMonth);
					}
					calendarFragment.ScrollToDate(today);
					break;
			}
			return true;
		}

		private void OnHeaderClick(object sender, EventArgs args) {
			if (SupportFragmentManager.FindFragmentByTag("DatePickerMonthFragment") == null) {
				DatePickerFragment picker = DatePickerFragment.Create();
				picker.SetTargetFragment(null, (int)ActivityResultAction.ParseDateResult);
				picker.Show(SupportFragmentManager, "DatePickerMonthFragment");
			}
		}
		private void UpdateHeader() {
			// The default setting gives month name then four-digit year, and any other value puts
			// the year first; only the year and month of currentMonth appear.
			if (MainApplication.Settings.NightMode == default(BackupMode)) {
				this.headerText.Text = this.currentMonth.ToString("MMMM yyyy");
			} else {
				this.headerText.Text = this.currentMonth.ToString("yyyy MMMM");
			}
		}
		// Dispatches on the request code; only PickFileResult checks resultCode, and the other
		// cases run on any result.
		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) {
			switch ((ActivityResultAction)requestCode) {
				case ActivityResultAction.ReloadHost:
					MainApplication.Instance.LoadStyles();
					calendarFragment.UpdateSelectedDate(this.currentMonth);
					break;
				case ActivityResultAction.RefreshView:
					calendarFragment.UpdateSelectedDate(this.currentMonth);
					break;
				case ActivityResultAction.ParseDateResult:
					// The picker returns "SelectedMonth" as an eight-digit yyyyMMdd string in the
					// invariant culture, and a string that fails to parse leaves the month
					// unchanged. The month is set to day 1 while the picked day is used for
					// scrolling.
					if (System.DateTime.TryParseExact(data.GetStringExtra("SelectedMonth"), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out System.DateTime selectedDate)) {
						this.currentMonth = new System.DateTime(selectedDate.Year, selectedDate.Month, 1);
						this.UpdateHeader();
						calendarFragment.UpdateSelectedDate(this.currentMonth);
						calendarFragment.ScrollToDate(selectedDate);
					}
					break;
				case ActivityResultAction.PickFileResult:
					if (resultCode == Result.Ok) {
						// Any exception while building the preview, including a missing file,
						// becomes a parse-error toast.
						try {
							this.ShowImportDialog(data.Data);
						} catch {
							Android.Widget.Toast.MakeText(this, Resource.String.ImportParseErrorMessage, Android.Widget.ToastLength.Long).Show();
						}
					}
					break;
				case ActivityResultAction.ClearPendingUri:
					// Hands the URI parked by ShowImportDialog to OnResume, which starts the
					// import.
					this.importUri = pendingImportUri;
					pendingImportUri = null;
					break;
				case ActivityResultAction.DisableStartupHint:
					Android.Content.ISharedPreferencesEditor editor = PreferenceManager.GetDefaultSharedPreferences(this).Edit();
					editor.PutBoolean("FirstLaunch", false);
					editor.Commit();
					if (this.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Portrait) {
						MainApplication.ConfigureAds();
						Android.Gms.Ads.AdRequest request = new Android.Gms.Ads.AdRequest.Builder().Build();
						this.adView.LoadAd(request);
					} else {
						this.adView.Visibility = Android.Views.ViewStates.Gone;
					}
					break;
				default:
					base.OnActivityResult(requestCode, resultCode, data);
					break;
			}
		}

		// Leaves the dialog open while importRunning is set. It is called both from OnResume and
		// after the import ends, so whichever comes last closes it.
		private void DismissLoadingDialog() {
			if(loadingDialog != null)
				if(!importRunning) {
					loadingDialog.Dismiss();
					loadingDialog = null;
				}
		}

		// Reads only the first 4096 bytes. They must pass the begin-line check, and the same bytes
		// are parsed to get the calendar's name for the message. Nothing is shown here: the dialog
		// and URI are stored for OnResume, and a failed check or parse returns early with a toast.
		private void ShowImportDialog(Android.Net.Uri uri) {
			string header = String.Empty;
			byte[] buffer = new byte[4096];
			int length;
			try {
				Java.IO.BufferedInputStream stream = new Java.IO.BufferedInputStream(this.ContentResolver.OpenInputStream(uri));
				try {
					length = stream.Read(buffer, 0, buffer.Length);
					if (length > 0)
						header = System.Text.Encoding.UTF8.GetString(buffer, 0, length);
					if (!PageSettingsParser.IsBeginLine(header)) {
						Android.Widget.Toast.MakeText(this, Resource.String.ImportParseErrorMessage, Android.Widget.ToastLength.Long).Show();
						return;
					}
				} finally {
					stream.Close();
				}
			} catch (Java.IO.FileNotFoundException) {
				throw;
			}

			PageSettingsParser parser = PageSettingsParser.Parse(System.Text.Encoding.UTF8.GetString(buffer, 0, length));
			if (parser == null) {
				Android.Widget.Toast.MakeText(this, Resource.String.ImportParseErrorMessage, Android.Widget.ToastLength.Long).Show();
				return;
			} else {
				String title = this.GetString(Resource.String.ImportDate);
				String message = String.Empty;
				CalendarDatabase database = new CalendarDatabase(this);
				try {
					// When a calendar of the same name is stored, the message puts its description
					// in place of "%1".
					if (database.TryGetEntry(parser.settings.Name, out SeriesStyle existing)) {
						message = this.GetString(Resource.String.ImportMessageHasEvents);
						message = message.Replace("%1", existing.Description);
					} else {
						message = this.GetString(Resource.String.ImportMessage);
					}
				} finally {
					if(database != null) {
						database.Dispose();
					}
				}

				importDialog = TextViewDialog.Create(title, message);
				pendingImportUri = uri;
			}
		}
		// Runs RunImport on a thread-pool task after resetting Succeeded. The finally clears
		// importRunning and tries to close the progress dialog even if the task throws. On
		// success, styles reload and the broadcast reaches DayRefreshReceiver in the resumed
		// instance.
		private async void ImportAsync(Android.Net.Uri uri) {
			ImportTask importTask = new ImportTask();
			importTask.Owner = this;
			importTask.Source = uri;
			// A progress dialog is created only when none exists under this tag, such as one
			// restored after recreation.
			if(this.SupportFragmentManager.FindFragmentByTag("ImportLoadingDialogFragment") == null) {
				loadingDialog = MessageDialog.Create(this.GetString(Resource.String.BackupProgressShort));
				loadingDialog.Show(this.SupportFragmentManager, "ImportLoadingDialogFragment");
			}

			importRunning = true;
			importTask.Succeeded = false;

			try {
				await System.Threading.Tasks.Task.Run(() => { importTask.RunImport(); });
			} finally {
				importRunning = false;
				this.DismissLoadingDialog();
			}

			if(!importTask.Succeeded)
				Toast.MakeText(this, Resource.String.ImportParseErrorMessage, Android.Widget.ToastLength.Long).Show();
			else {
				Toast.MakeText(this, Resource.String.ImportSuccessful, Android.Widget.ToastLength.Long).Show();
				MainApplication.Instance.LoadStyles();
				Intent refreshIntent = new Intent();
				refreshIntent.SetAction("PopulateCalendarIntent");
				LocalBroadcastManager.GetInstance(Android.App.Application.Context).SendBroadcast(refreshIntent);
			}
		}

		// The default setting steps a year. With today in year Y, a press from Y+1 lands on today
		// itself, and a press from Y lands on 1 January of Y-1. The other setting steps a month,
		// landing on today for the current month and on the 1st otherwise.
		private void OnPreviousClick(object sender, EventArgs args) {
			System.DateTime today = System.DateTime.Today;

			if (MainApplication.Settings.NightMode == default(BackupMode)) {
				this.currentMonth = this.currentMonth.AddYears(-1);
				if (this.currentMonth.Year != today.Year) {
					this.currentMonth = new System.DateTime(this.currentMonth.Year, 1, 1);
				} else {
					this.currentMonth = today;
				}
			} else {
				this.currentMonth = this.currentMonth.AddMonths(-1);
				if (this.currentMonth.Year == today.Year && this.currentMonth.Month == today.Month) {
					this.currentMonth = today;
				} else {
					this.currentMonth = new System.DateTime(this.currentMonth.Year, this.currentMonth.Month, 1);
				}
			}

			calendarFragment.UpdateSelectedDate(this.currentMonth);
			calendarFragment.ScrollToDate(this.currentMonth);
			this.UpdateHeader();
		}
		// Mirrors OnPreviousClick going forward: from Y-1 it lands on today, and from Y it lands
		// on 1 January of Y+1.
		private void OnNextClick(object sender, EventArgs args) {
			System.DateTime today = System.DateTime.Today;

			if (MainApplication.Settings.NightMode == default(BackupMode)) {
				this.currentMonth = this.currentMonth.AddYears(1);
				if (this.currentMonth.Year != today.Year) {
					this.currentMonth = new System.DateTime(this.currentMonth.Year, 1, 1);
				} else {
					this.currentMonth = today;
				}
			} else {
				this.currentMonth = this.currentMonth.AddMonths(1);
				if (this.currentMonth.Year == today.Year && this.currentMonth.Month == today.Month) {
					this.currentMonth = today;
				} else {
					this.currentMonth = new System.DateTime(this.currentMonth.Year, this.currentMonth.Month, 1);
				}
			}

			calendarFragment.UpdateSelectedDate(this.currentMonth);
			calendarFragment.ScrollToDate(this.currentMonth);
			this.UpdateHeader();
		}
		// Saves the toggled item and reloads styles at once; the calendar view is refreshed later
		// by OnPopupDismissed.
		private void OnItemChecked(object sender, ItemListAdapter.ItemCheckedEventArgs args) {
			CalendarDatabase database = new CalendarDatabase(this);
			try {
				database.SaveEntry(args.Item);
			} finally {
				if (database != null) {
					database.Dispose();
				}
			}

			MainApplication.Instance.LoadStyles();
		}
		private void OnPopupDismissed() {
			this.calendarFragment.UpdateSelectedDate(this.currentMonth);
		}

		// Members are cast to int as request codes, so each one's position is its code (ReloadHost
		// is 0), and reordering them changes the codes.
		private enum ActivityResultAction {
			ReloadHost,
			RefreshView,
			ParseDateResult,
			PickFileResult,
			ClearPendingUri,
			Unassigned,
			DisableStartupHint,
		}

		// Adapts an Action to the Java dismiss listener; a null callback makes dismissal do
		// nothing.
		private class DismissListener : Java.Lang.Object, PopupWindow.IOnDismissListener {
			private readonly System.Action callback;

			public DismissListener(System.Action callback) {
				this.callback = callback;
			}

			public void OnDismiss() {
				System.Action action = this.callback;
				if (action == null) return;
				action();
			}
		}

		// On PopulateCalendarIntent it reloads the owner's fragment for the owner's current month;
		// it receives only while registered.
		private class DayRefreshReceiver : BroadcastReceiver {
			private CalendarActivity owner;
			public DayRefreshReceiver(CalendarActivity owner) {
				this.owner = owner;
			}

			public override void OnReceive(Context context, Intent intent) {
				if (intent.Action.Equals("PopulateCalendarIntent")) {
					this.owner.calendarFragment.UpdateSelectedDate(this.owner.currentMonth);
				}
			}
		}

		// Sets each item's action-bar mode and tints its icon with IconTint, which must be set
		// before either method runs.
		private sealed class MenuItemStyler {
			public Android.Graphics.Color IconTint;

			public MenuItemStyler() { }

			internal void ShowAlways(IMenuItem item) {
				item.SetShowAsAction(ShowAsAction.Always);
				DrawableTint.ApplyTint(item.Icon, this.IconTint);
			}

			internal void ShowIfRoom(IMenuItem item) {
				item.SetShowAsAction(ShowAsAction.IfRoom);
				DrawableTint.ApplyTint(item.Icon, this.IconTint);
			}
		}

		// Holds one import for a background thread. Owner supplies the ContentResolver and
		// database context, Source is the file, and ImportAsync reads Succeeded after the await.
		private sealed class ImportTask {
			public CalendarActivity Owner;
			public Android.Net.Uri Source;
			public bool Succeeded;

			public ImportTask() { }

			internal void RunImport() {
				try {
					String header = String.Empty;
					List<byte> bytes = new List<byte>();
					Java.IO.BufferedInputStream stream = new Java.IO.BufferedInputStream(this.Owner.ContentResolver.OpenInputStream(this.Source));
					try {
						int value;
						// Reads the whole stream one byte at a time and also appends each byte as
						// one char. At the 15th byte the header is checked, and a failed check
						// returns with Succeeded still false.
						while ((value = stream.Read()) != -1) {
							header += (char)value;
							bytes.Add((byte)value);
							if (header.Length == 15)
								if (!PageSettingsParser.IsBeginLine(header))
									return;
						}
					} finally {
						stream.Close();
					}

					// Unlike the preview, this parses the whole file decoded as UTF-8, using the
					// lenient parser.
					PageSettingsParser parser = PageSettingsParser.ParseLenient(System.Text.Encoding.UTF8.GetString(bytes.ToArray()));
					if (parser == null) {
						this.Succeeded = false;
						return;
					}

					using (CalendarDatabase database = new CalendarDatabase(this.Owner)) {
						try {
							SeriesStyle style = parser.settings;
							// All writes share one transaction. It commits only if
							// SetTransactionSuccessful is reached; otherwise EndTransaction rolls
							// it back and the outer catch reports failure.
							database.WritableDatabase.BeginTransaction();
							// A stored calendar of the same name is reused with its position and
							// rank, deleted with flag true, then saved again. A new one goes after
							// the existing rows; for example, with three rows its Position is 4.
							if (database.TryGetEntry(parser.settings.Name, out SeriesStyle existing)) {
								style = existing;
								database.DeleteEntry(style, true);
							} else {
								style.Position = database.CountRows() + 1;
								style.Rank = database.GetCount() + 1;
							}

							database.SaveEntry(style);
							// Each entry takes the calendar's position as its Index and a fresh
							// GUID string in "D" form as its Note, and is saved with a Statement
							// parsed from its title.
							foreach (CalendarEntry entry in parser.entries) {
								entry.Index = style.Position;
								entry.Note = System.Guid.NewGuid().ToString("D");
								Statement statement = new Statement { Date = entry.Date, Period = entry.Index };
								statement.ParseLines(entry.Title);
								database.SaveItem(entry, statement);
							}

							database.WritableDatabase.SetTransactionSuccessful();
							this.Succeeded = true;
						} finally {
							database.WritableDatabase.EndTransaction();
							database.WritableDatabase.Close();
						}
					}
				} catch (Java.IO.FileNotFoundException) {
					this.Succeeded = false;
				} catch {
					this.Succeeded = false;
				}
			}
		}
	}
}
