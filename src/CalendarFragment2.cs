/*
 * Shows a scrolling list of days from DayListAdapter, starting at SelectedDate, with a row of
 * buttons (one per visible style) and a summary panel that can be shown or hidden. Tapping a day
 * opens EditorActivity. Long-pressing a day opens a menu that edits, copies, cuts, deletes or
 * pastes into a cloned entry; that entry is saved through CalendarDatabase and the list is
 * reloaded with UpdateSelectedDate. Style buttons open a menu that starts AggregateActivity or
 * runs an export on a background task; the export writes a file under the app's files directory
 * and shares it through a chooser. The selected row, style, entry and summary toggle survive
 * recreation through the saved-state bundle, while the progress dialog and export flag are static
 * and shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using PopupMenu = AndroidX.AppCompat.Widget.PopupMenu;

namespace App.Calendar
{
    internal class CalendarFragment2 : AndroidX.Fragment.App.Fragment
    {
        const string KeySelectedMonth = "SelectedMonth";
        const string KeySelectedPosition = "SelectedPosition";
        const string KeySelectedCalendar = "SelectedCalendar";
        const string KeyRecyclerView = "RecyclerView";
        const string KeyAggregateVisible = "isVisibleAggregate";
        /// <summary>
        /// Static so a new instance after recreation can take over the dialog that an earlier
        /// instance showed; OnResume finds it by tag and OnPause clears the reference.
        /// </summary>
        static MessageDialog progressDialog;
        /// <summary>
        /// True while an export task runs. DismissProgress leaves the dialog up while it is set,
        /// even if the fragment resumes in the meantime.
        /// </summary>
        static bool isExporting;
        DayListAdapter adapter;
        View rootView;
        RecyclerView recyclerView;
        LinearLayoutManager layoutManager;
        /// <summary>
        /// The selected marker is a mutated copy of the plain marker, so the two tints never
        /// overwrite each other's shared drawable state.
        /// </summary>
        Drawable markerDrawable, selectedMarkerDrawable;
        ImageView toggleImage;
        TextView toggleText;
        /// <summary>
        /// selectedPosition is the adapter row last tapped or long-pressed, used to refresh that
        /// row when the editor returns. selectedCalendar is the Position of the style whose button
        /// was last tapped; export and aggregate use it.
        /// </summary>
        int selectedPosition, selectedCalendar;
        bool isAggregateVisible;
        /// <summary>
        /// Copy of the long-pressed entry. The menu actions and ImportText change and save this
        /// copy rather than the adapter's item.
        /// </summary>
        CalendarEntry selectedEntry;
        public DateTime SelectedDate { get; set; }
        /// <summary>
        /// Stores the date as ticks in the arguments so OnCreate can rebuild SelectedDate after
        /// recreation. UpdateSelectedDate rewrites the same argument later.
        /// </summary>
        public static CalendarFragment2 NewInstance(DateTime date)
        {
            CalendarFragment2 fragment = new CalendarFragment2();
            Bundle arguments = new Bundle();
            arguments.PutLong(StringTable.Get(38103), date.Ticks);
            fragment.Arguments = arguments;
            return fragment;
        }

        /// <summary>
        /// Reads back the values that OnSaveInstanceState writes, using the same keys. The adapter
        /// is created here rather than in OnCreateView, so it outlives view recreation and is ready
        /// before the view attaches it.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (savedInstanceState != null)
            {
                selectedPosition = savedInstanceState.GetInt(StringTable.Get(40336));
                selectedCalendar = savedInstanceState.GetInt(StringTable.Get(40359));
                string entryXml = savedInstanceState.GetString(StringTable.Get(40374), string.Empty);
                // An empty string is stored when no entry was selected, so blank means nothing to
                // restore.
                if (!string.IsNullOrWhiteSpace(entryXml))
                    selectedEntry = CalendarEntry.FromXml(entryXml);
                isAggregateVisible = savedInstanceState.GetBoolean(StringTable.Get(40513));
            }
            // Needs the arguments set by NewInstance; the date is always re-read from them, so a
            // date set through UpdateSelectedDate survives recreation.
            SelectedDate = new DateTime(Arguments.GetLong(StringTable.Get(38103)));
            adapter = new DayListAdapter();
            adapter.ItemSelected += OnDaySelected;
            adapter.ItemLongPressed += OnDayLongPressed;
            adapter.YearStart = SelectedDate;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Reloads the list and summary. It then adopts any progress dialog with the shared tag,
        /// which may have been shown by a previous instance, and dismisses it unless an export is
        /// still running.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            UpdateSelectedDate(SelectedDate);
            progressDialog = (MessageDialog)ParentFragmentManager.FindFragmentByTag(StringTable.Get(38162));
            DismissProgress();
        }

        public override void OnPause()
        {
            base.OnPause();
            progressDialog = null;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutInt(StringTable.Get(40336), selectedPosition);
            outState.PutInt(StringTable.Get(40359), selectedCalendar);
            outState.PutString(StringTable.Get(40374), selectedEntry == null ? string.Empty : selectedEntry.ToXml());
            // The list's scroll position is saved under its own key and restored in
            // OnViewStateRestored.
            outState.PutParcelable(StringTable.Get(40325), recyclerView.GetLayoutManager().OnSaveInstanceState());
            outState.PutBoolean(StringTable.Get(40513), isAggregateVisible);
        }

        /// <summary>
        /// AndroidX calls this after OnActivityCreated, so a restored scroll position overrides the
        /// scroll to today made there.
        /// </summary>
        public override void OnViewStateRestored(Bundle savedInstanceState)
        {
            base.OnViewStateRestored(savedInstanceState);
            if (savedInstanceState != null)
            {
                var state = savedInstanceState.GetParcelable(StringTable.Get(40325)) as IParcelable;
                if (state != null)
                    recyclerView.GetLayoutManager().OnRestoreInstanceState(state);
            }
        }

        /// <summary>
        /// Passes the entry as XML with request code 0, which OnActivityResult reads as
        /// ImportSource.Unknown and answers by refreshing the stored row on an OK result.
        /// </summary>
        void OnDaySelected(object sender, DayListAdapter.DaySelectedEventArgs e)
        {
            Intent intent = new Intent(Activity, typeof(EditorActivity));
            selectedPosition = e.Position;
            intent.PutExtra(StringTable.Get(40374), e.Item.ToXml());
            StartActivityForResult(intent, 0);
        }

        /// <summary>
        /// Clones the pressed entry and remembers its row before showing the menu;
        /// OnEntryMenuItemClick and ImportText then work on selectedEntry.
        /// </summary>
        void OnDayLongPressed(object sender, DayListAdapter.DaySelectedEventArgs e)
        {
            selectedEntry = e.Item.Clone();
            PopupMenu menu = new PopupMenu(Context, e.ItemView);
            menu.MenuInflater.Inflate(2131623938, menu.Menu);
            menu.MenuItemClick += OnEntryMenuItemClick;
            selectedPosition = e.Position;
            menu.Show();
        }

        /// <summary>
        /// Dispatches on the menu id. The branches open the edit dialog, copy the title, copy then
        /// delete, delete, or paste clipboard text into the entry. Each changing branch reloads the
        /// list afterwards.
        /// </summary>
        void OnEntryMenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            int itemId = e.Item.ItemId;
            if (itemId == 2131296575)
            {
                // The tag check stops repeated taps from stacking a second edit dialog. Its target
                // request code 3 is the same value as ImportSource.Text in OnActivityResult.
                if (ParentFragmentManager.FindFragmentByTag(StringTable.Get(40534)) == null)
                {
                    CalendarEditDialog dialog = CalendarEditDialog.NewInstance(selectedEntry.Index);
                    dialog.SetTargetFragment(this, 3);
                    dialog.Show(ParentFragmentManager, StringTable.Get(40534));
                }
            }
            else if (itemId == 2131296563)
            {
                var clipboard = (ClipboardManager)Context.GetSystemService(StringTable.Get(40563));
                if (clipboard != null)
                {
                    clipboard.PrimaryClip = ClipData.NewPlainText(string.Empty, selectedEntry.Title);
                }
            }
            else if (itemId == 2131296564)
            {
                var clipboard = (ClipboardManager)Context.GetSystemService(StringTable.Get(40563));
                if (clipboard != null)
                {
                    clipboard.PrimaryClip = ClipData.NewPlainText(string.Empty, selectedEntry.Title);
                }
                // The title is blanked before DeleteItem receives the entry.
                selectedEntry.Title = string.Empty;
                using (CalendarDatabase database = new CalendarDatabase(Android.App.Application.Context))
                    database.DeleteItem(selectedEntry);
                UpdateSelectedDate(SelectedDate);
            }
            else if (itemId == 2131296561)
            {
                selectedEntry.Title = string.Empty;
                using (CalendarDatabase database = new CalendarDatabase(Android.App.Application.Context))
                    database.DeleteItem(selectedEntry);
                UpdateSelectedDate(SelectedDate);
            }
            else if (itemId == 2131296572)
            {
                var clipboard = (ClipboardManager)Context.GetSystemService(StringTable.Get(40563));
                if (clipboard != null)
                {
                    // Only the first clip item is used, and only when its text is not blank.
                    // Passing true makes the pasted text replace the title instead of being
                    // appended.
                    if (clipboard.HasPrimaryClip)
                    {
                        ClipData clip = clipboard.PrimaryClip;
                        ClipData.Item item = clip.GetItemAt(0);
                        if (item.Text != null && item.Text.Trim().Length > 0)
                        {
                            ImportText(item.Text, true);
                            UpdateSelectedDate(SelectedDate);
                        }
                        item.Dispose();
                        clip.Dispose();
                    }
                    clipboard.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads the request code as an ImportSource. 0 comes from the day editor, 3 appends
        /// returned text to selectedEntry, and any other code, such as 4 from the export chooser,
        /// goes to the base class.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            ImportSource source = (ImportSource)requestCode;
            if (source == ImportSource.Unknown)
            {
                if (resultCode == (int)Result.Ok)
                {
                    adapter.NotifyItemChanged(selectedPosition);
                }
            }
            else if (source == ImportSource.Text)
            {
                ImportText(data.GetStringExtra(StringTable.Get(38361)), false);
                UpdateSelectedDate(SelectedDate);
            }
            else
                base.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// Inflates the layout, wires both toggle views to the same handler, and attaches the
        /// adapter created in OnCreate.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            rootView = inflater.Inflate(2131493005, container, false);
            recyclerView = rootView.FindViewById<RecyclerView>(2131296659);
            toggleText = rootView.FindViewById<TextView>(2131296771);
            toggleText.Click += OnToggleClick;
            toggleImage = rootView.FindViewById<ImageView>(2131296495);
            toggleImage.Click += OnToggleClick;
            layoutManager = new LinearLayoutManager(Context);
            recyclerView.SetAdapter(adapter);
            recyclerView.SetLayoutManager(layoutManager);
            recyclerView.SetItemViewCacheSize(5);
            markerDrawable = ContextCompat.GetDrawable(Activity, 2131230890);
            markerDrawable.SetTint(ContextCompat.GetColor(Android.App.Application.Context, 2131100360));
            // NewDrawable().Mutate() gives an independent copy, so tinting it does not recolour
            // markerDrawable.
            selectedMarkerDrawable = markerDrawable.GetConstantState().NewDrawable().Mutate();
            selectedMarkerDrawable.SetTint(ContextCompat.GetColor(Android.App.Application.Context, 2131100361));
            return rootView;
        }

        /// <summary>
        /// Scrolls to today once the activity exists; a saved scroll position restored afterwards
        /// takes precedence.
        /// </summary>
        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            ScrollToDate(DateTime.Today);
        }

        /// <summary>
        /// Treats the number of days from a base date as the row position. The base is 1 January of
        /// YearStart's year when the setting is NONE, otherwise the 1st of YearStart's month. With
        /// YearStart 2024-03-15 and date 2024-03-10, NONE gives 31+29+9 = 69, and the other setting
        /// gives 9. Dates before the base give a negative offset and do not scroll.
        /// </summary>
        public void ScrollToDate(DateTime date)
        {
            int offset;
            if (MainApplication.Settings.NightMode == BackupMode.NONE)
            {
                DateTime start = adapter.YearStart;
                TimeSpan difference = date - new DateTime(start.Year, 1, 1);
                offset = difference.Days;
            }
            else
            {
                DateTime start = adapter.YearStart;
                TimeSpan difference = date - new DateTime(start.Year, start.Month, 1);
                offset = difference.Days;
            }
            if (offset >= 0)
            {
                layoutManager.ScrollToPositionWithOffset(offset, 0);
            }
        }

        /// <summary>
        /// Does nothing before OnCreate has built the adapter. It writes the date back into the
        /// arguments so recreation reopens on it, rebuilds every row, and then redraws the summary.
        /// That last step needs rootView, so the view must exist.
        /// </summary>
        public void UpdateSelectedDate(DateTime date)
        {
            if (adapter == null)
                return;
            Arguments.PutLong(StringTable.Get(38103), date.Ticks);
            SelectedDate = date;
            adapter.YearStart = date;
            adapter.NotifyDataSetChanged();
            RefreshSummary();
        }

        void OnToggleClick(object sender, EventArgs e)
        {
            isAggregateVisible = !isAggregateVisible;
            RefreshSummary();
        }

        /// <summary>
        /// Rebuilds the button row and summary panel from scratch on each call. Both layouts are
        /// cleared, then one tinted button is added per visible style. Chart data is loaded and
        /// summary text built only while the summary is visible.
        /// </summary>
        void RefreshSummary()
        {
            LinearLayout summaryLayout;
            ScrollView summaryScroll;
            int index;
            List<SeriesStyle> styles = MainApplication.Instance.VisibleStyles;
            LinearLayout buttonLayout = rootView.FindViewById<LinearLayout>(2131296527);
            buttonLayout.RemoveAllViews();
            summaryLayout = rootView.FindViewById<LinearLayout>(2131296526);
            summaryLayout.RemoveAllViews();
            summaryScroll = rootView.FindViewById<ScrollView>(2131296519);
            if (isAggregateVisible)
            {
                summaryScroll.Visibility = ViewStates.Visible;
                toggleImage.SetImageResource(2131230883);
            }
            else
            {
                summaryScroll.Visibility = ViewStates.Gone;
                toggleImage.SetImageResource(2131230884);
            }
            for (index = 0; index < styles.Count; index++)
            {
                var cell = new DayCell();
                cell.Owner = this;
                cell.Item = styles[index];
                cell.Position = cell.Item.Position;
                cell.Tint = cell.Item.Color;
                cell.Label = StringExtensions.Apply(new TextView(Activity), cell.StyleDayCell);
                cell.Label.Click += cell.OnCellClick;
                buttonLayout.AddView(cell.Label);
                if (!isAggregateVisible)
                {
                    // With the summary hidden, only the button is added and no chart data is
                    // loaded.
                    continue;
                }
                cell.Summary = new StringBuilder();
                YearChartData chart = new YearChartData();
                int month;
                // The same month index is passed to LoadYear and used to pick chart.Months.
                if (MainApplication.Settings.NightMode == BackupMode.NONE)
                {
                    month = 0;
                }
                else
                {
                    month = SelectedDate.Month;
                }
                chart.LoadYear(cell.Item.Mode, cell.Item.Position, this.SelectedDate.Year, month);
                MonthData monthData = chart.Months[month];
                for (int pointIndex = 0; pointIndex < monthData.Points.Count; pointIndex++)
                {
                    DataPoint point = monthData.Points[pointIndex];
                    // Adds a separator between points, never before the first.
                    if (cell.Summary.Length > 0)
                    {
                        cell.Summary.Append(StringTable.Get(40457));
                    }
                    switch (cell.Item.Mode)
                    {
                        case CalendarKind.Sum:
                            // point.Count is concatenated into the format string itself between
                            // table entries, while Key and Maximum fill its placeholders; the
                            // Range case adds Minimum as a third argument.
                            cell.Summary.AppendFormat(StringTable.Get(40463) + point.Count.ToString() + StringTable.Get(40454), point.Key, point.Maximum);
                            break;
                        case CalendarKind.Value:
                            cell.Summary.AppendFormat(StringTable.Get(40463) + point.Count.ToString() + StringTable.Get(40454), point.Key, point.Maximum);
                            break;
                        case CalendarKind.Range:
                            cell.Summary.AppendFormat(StringTable.Get(40463) + point.Count.ToString() + StringTable.Get(40452) + point.Count.ToString() + StringTable.Get(40454), point.Key, point.Maximum, point.Minimum);
                            break;
                    }
                }
                // A total line is added only in Sum mode and only when the month has at least one
                // point.
                if (monthData.Points.Count > 0 && cell.Item.Mode == CalendarKind.Sum)
                {
                    string message = TextHelper.GetMessage(cell.Item.Mode);
                    int count = monthData.Total.Count;
                    cell.Summary.Append(String.Format(StringTable.Get(40457) + message + StringTable.Get(40467) + count.ToString() + StringTable.Get(40454), monthData.Total.Maximum));
                }
                TextView summaryView = StringExtensions.Apply(new TextView(Activity), cell.StyleSummaryCell);
                // Tapping a summary column opens the same style menu as its button, anchored to
                // the button.
                summaryView.Click += cell.OnCellLongClick;
                summaryLayout.AddView(summaryView);
            }
        }

        /// <summary>
        /// The aggregate screen receives the date ticks and selectedCalendar. The two export ids
        /// choose the text or attachment format.
        /// </summary>
        void OnCalendarMenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            int itemId = e.Item.ItemId;
            if (itemId == 2131296559)
            {
                Intent intent = new Intent(Context, typeof(AggregateActivity));
                intent.PutExtra(StringTable.Get(37943), SelectedDate.Ticks);
                intent.PutExtra(StringTable.Get(37944), selectedCalendar);
                StartActivity(intent);
            }
            else if (itemId == 2131296567)
            {
                this.ExportAsync(ExportFormat.Text);
            }
            else if (itemId == 2131296568)
            {
                this.ExportAsync(ExportFormat.Attachment);
            }
        }

        /// <summary>
        /// Builds the new text from either the pasted text alone or the current title plus
        /// separator plus text. It then rebuilds Title line by line, rewriting each valid statement
        /// line in a normalised form, parses a Statement from the result and saves both. Any
        /// exception shows a toast instead of saving. selectedEntry must already be set by a long
        /// press.
        /// </summary>
        void ImportText(string text, bool replace)
        {
            string combined;
            combined = selectedEntry.Title;
            if (replace)
            {
                combined = text;
            }
            else
            {
                if (combined.Length > 0)
                {
                    combined += StringTable.Get(40457);
                }
                combined += text;
            }
            try
            {
                string[] lines = combined.Split('\n');
                selectedEntry.Title = string.Empty;
                for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
                {
                    // Lines without the marker entry are copied unchanged; lines with it go
                    // through StatementLine.Parse.
                    if (lines[lineIndex].IndexOf(StringTable.Get(40469)) == -1)
                    {
                        if (lineIndex > 0)
                        {
                            selectedEntry.Title += StringTable.Get(40457);
                        }
                        selectedEntry.Title += lines[lineIndex];
                    }
                    else
                    {
                        if (lineIndex > 0)
                        {
                            selectedEntry.Title += StringTable.Get(40457);
                        }
                        var line = Statement.StatementLine.Parse(lines[lineIndex]);
                        if (line.IsValid)
                        {
                            // Rewrites a valid line as name, marker, amount and note. The amount's
                            // format string is a table entry with line.Length appended, so the
                            // format depends on the parsed line.
                            selectedEntry.Title = selectedEntry.Title + line.Name + StringTable.Get(40469) + line.Amount.ToString(StringTable.Get(40491) + line.Length.ToString()) + line.Note;
                        }
                        else
                        {
                            // Lines that contain the marker but fail to parse are kept as they
                            // were.
                            selectedEntry.Title += lines[lineIndex];
                        }
                    }
                }
                // The statement takes the entry's Date, and its Index as Period, so the saved
                // statement matches the entry it belongs to.
                Statement statement = new Statement() { Date = selectedEntry.Date, Period = selectedEntry.Index };
                statement.ParseLines(selectedEntry.Title);
                using (CalendarDatabase database = new CalendarDatabase(Android.App.Application.Context))
                    database.SaveItem(selectedEntry, statement);
            }
            catch
            {
                Toast.MakeText(Context, 2131820665, ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Dismisses and forgets the shared dialog only when no export is running.
        /// </summary>
        void DismissProgress()
        {
            MessageDialog dialog = CalendarFragment2.progressDialog;
            if (dialog != null && !isExporting)
            {
                progressDialog.Dismiss();
                progressDialog = null;
            }
        }

        /// <summary>
        /// Sets the export flag and shows a progress dialog unless one with the tag already exists.
        /// It picks the style matching selectedCalendar, names the file from its description, a
        /// timestamp and a format-dependent extension, and runs CleanupAndExport on the thread
        /// pool. On success it shares the file through a chooser.
        /// </summary>
        async void ExportAsync(CalendarFragment2.ExportFormat format)
        {
            ExportJob job = new ExportJob();
            job.Parent = this;
            job.Format = format;
            isExporting = true;
            if (ParentFragmentManager.FindFragmentByTag(StringTable.Get(38162)) == null)
            {
                CalendarFragment2.progressDialog = MessageDialog.Create(GetString(2131820646));
                CalendarFragment2.progressDialog.Show(ParentFragmentManager, StringTable.Get(38162));
                // Adds the dialog at once, so a FindFragmentByTag on the same tag, such as the one
                // in OnResume, sees it.
                ParentFragmentManager.ExecutePendingTransactions();
            }
            // Single throws unless exactly one loaded style has the selected Position.
            SeriesStyle style = System.Linq.Enumerable.Single<SeriesStyle>(MainApplication.Instance.LoadedStyles, job.MatchesCalendar);
            job.Extension = StringTable.Get(38261);
            if (format == CalendarFragment2.ExportFormat.Attachment)
                job.Extension = StringTable.Get(40506);
            job.FileName = style.Description + StringTable.Get(40509) + DateTime.Now.ToString(StringTable.Get(40489)) + job.Extension;
            job.Directory = new Java.IO.File(Context.FilesDir?.ToString() + StringTable.Get(40499));
            try
            {
                await Task.Run(job.CleanupAndExport);
            }
            catch
            {
                // On failure the method returns without sharing or showing a message; the finally
                // block still runs.
                return;
            }
            finally
            {
                // Clears the flag before dismissing, because DismissProgress does nothing while
                // isExporting is true.
                isExporting = false;
                DismissProgress();
            }
            Android.Content.Intent intent = new Android.Content.Intent(StringTable.Get(40500));
            if (job.Format == CalendarFragment2.ExportFormat.Attachment)
            {
                intent.SetType(StringTable.Get(40657));
            }
            else
            {
                intent.SetType(StringTable.Get(38230));
            }
            Java.IO.File exportFile = new Java.IO.File(job.Directory, job.FileName);
            // FileProvider turns the private file into a content URI that the receiving app is
            // allowed to read; the directory must be covered by the provider's configuration.
            Android.Net.Uri uri = AndroidX.Core.Content.FileProvider.GetUriForFile(Android.App.Application.Context, StringTable.Get(40680), exportFile);
            intent.PutExtra(StringTable.Get(40580), uri);
            // Request code 4 equals ImportSource.File, so the chooser's result goes to the base
            // handler.
            StartActivityForResult(Android.Content.Intent.CreateChooser(intent, GetString(2131820647)), 4);
        }

        /// <summary>
        /// One per visible style, built in RefreshSummary. It holds the style, its tint and
        /// Position, the button view and summary text, and the owning fragment so handlers can
        /// reach the markers and menus.
        /// </summary>
        class DayCell
        {
            public Color Tint;
            public SeriesStyle Item;
            public int Position;
            public TextView Label;
            public StringBuilder Summary;
            public CalendarFragment2 Owner;

            /// <summary>
            /// A width of 0 with weight 1 makes all buttons share the row equally. The selected
            /// marker is used when Tint equals one of the colours behind
            /// ColorAdapter.AlternateColorIds.
            /// </summary>
            public void StyleDayCell(TextView view)
            {
                view.SetTextSize(ComplexUnitType.Dip, 12f);
                view.Gravity = GravityFlags.Left | GravityFlags.CenterVertical;
                view.SetPadding(DensityConverter.ToPixels(2), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0));
                view.SetBackgroundColor(Tint);
                ViewGroup.MarginLayoutParams layoutParams = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1f);
                layoutParams.SetMargins(DensityConverter.ToPixels(1), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0));
                view.LayoutParameters = layoutParams;
                view.Text = Item.Description;
                TextHelper.ApplyTextContrast(view, Tint);
                // Resolves each colour id on every call and compares by Color equality.
                if (ColorAdapter.AlternateColorIds.Select(colorId => new Color(ContextCompat.GetColor(Android.App.Application.Context, colorId))).Contains(Tint))
                {
                    view.SetCompoundDrawablesWithIntrinsicBounds(null, null, Owner.selectedMarkerDrawable, null);
                }
                else
                    view.SetCompoundDrawablesWithIntrinsicBounds(null, null, Owner.markerDrawable, null);
            }

            /// <summary>
            /// Records this style as selectedCalendar before the menu appears, so
            /// OnCalendarMenuItemClick and ExportJob act on it.
            /// </summary>
            public void OnCellClick(object sender, EventArgs e)
            {
                Owner.selectedCalendar = Position;
                PopupMenu menu = new PopupMenu(Owner.Context, Label);
                menu.MenuInflater.Inflate(2131623936, menu.Menu);
                menu.MenuItemClick += Owner.OnCalendarMenuItemClick;
                menu.Show();
            }

            /// <summary>
            /// Uses the same weighting as the buttons so each summary column lines up under its
            /// button. Summary must already be built, which RefreshSummary does before calling
            /// this.
            /// </summary>
            public void StyleSummaryCell(TextView view)
            {
                view.SetTextSize(ComplexUnitType.Dip, 12f);
                view.Gravity = GravityFlags.Left;
                view.SetPadding(DensityConverter.ToPixels(2), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0));
                view.SetMinHeight(DensityConverter.ToPixels(80));
                view.SetBackgroundColor(Tint);
                ViewGroup.MarginLayoutParams layoutParams = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1f);
                layoutParams.SetMargins(DensityConverter.ToPixels(1), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0), DensityConverter.ToPixels(0));
                view.LayoutParameters = layoutParams;
                view.Text = Summary.ToString();
                TextHelper.ApplyTextContrast(view, Tint);
            }

            /// <summary>
            /// Does the same as OnCellClick, with the menu anchored to the button even when the
            /// summary view was tapped.
            /// </summary>
            public void OnCellLongClick(object sender, EventArgs e)
            {
                Owner.selectedCalendar = Position;
                PopupMenu menu = new PopupMenu(Owner.Context, Label);
                menu.MenuInflater.Inflate(2131623936, menu.Menu);
                menu.MenuItemClick += Owner.OnCalendarMenuItemClick;
                menu.Show();
            }
        }

        /// <summary>
        /// Carries the export settings to the worker thread. Parent.selectedCalendar is read when
        /// the job runs, not when it is created.
        /// </summary>
        sealed class ExportJob
        {
            public CalendarFragment2 Parent;
            public Java.IO.File Directory;
            public string Extension;
            public string FileName;
            public ExportFormat Format;
            public bool MatchesCalendar(SeriesStyle style) => style.Position == Parent.selectedCalendar;
            /// <summary>
            /// First deletes files with the export's extension that were last written at least a
            /// day ago, or creates the directory if it is missing. It then streams every entry for
            /// selectedCalendar into a ReportBuilder for attachments or a CalendarReportBuilder for
            /// text, and writes the result to FileName.
            /// </summary>
            public void CleanupAndExport()
            {
                CalendarReportBuilder calendarBuilder = null;
                ReportBuilder textBuilder = null;
                Java.IO.File[] files = Directory.ListFiles();
                if (files != null)
                {
                    // Iterates over a copy of the array while deleting files.
                    files = (Java.IO.File[])files.Clone();
                    for (int fileIndex = 0; fileIndex < files.Length; fileIndex++)
                    {
                        Java.IO.File file = files[fileIndex];
                        if (file.IsFile)
                        {
                            if (file.Path.EndsWith(Extension))
                            {
                                DateTime lastWrite = new System.IO.FileInfo(file.Path).LastWriteTime;
                                DateTime now = DateTime.Now;
                                // A file written 25 hours ago compares at or before now minus one
                                // day and is deleted; one written 23 hours ago is kept.
                                if (lastWrite.CompareTo(now.AddDays(-1)) <= 0)
                                {
                                    file.Delete();
                                }
                            }
                        }
                    }
                }
                else if (!Directory.Exists())
                {
                    // ListFiles returned null, which also happens when the directory is absent;
                    // Mkdir creates only the last path level.
                    Directory.Mkdir();
                }
                Java.IO.File target = new Java.IO.File(Directory, FileName);
                if (Format == ExportFormat.Attachment)
                {
                    textBuilder = new ReportBuilder(System.Linq.Enumerable.Single(MainApplication.Instance.LoadedStyles, MatchesPrimaryCalendar));
                }
                else
                {
                    calendarBuilder = new CalendarReportBuilder(System.Linq.Enumerable.Single(MainApplication.Instance.LoadedStyles, MatchesSecondaryCalendar));
                }
                using (CalendarDatabase database = new CalendarDatabase(Android.App.Application.Context))
                {
                    var cursor = database.QueryItemCursor(string.Empty, Parent.selectedCalendar);
                    try
                    {
                        while (true)
                        {
                            // Reads until ReadItem reports no more rows; each entry goes to
                            // whichever builder was created.
                            if (!database.ReadItem(cursor, out CalendarEntry entry))
                                break;
                            if (textBuilder != null)
                            {
                                textBuilder.AppendBody(entry);
                            }
                            else
                            {
                                calendarBuilder.AppendEntries(entry);
                            }
                        }
                        cursor.Close();
                    }
                    finally
                    {
                        // Disposes the cursor even when reading throws, whereas Close runs only
                        // after a full read.
                        if (cursor != null)
                            cursor.Dispose();
                    }
                }
                if (textBuilder != null)
                {
                    System.IO.File.WriteAllText(target.CanonicalPath, textBuilder.ToText());
                }
                else
                {
                    System.IO.File.WriteAllText(target.CanonicalPath, calendarBuilder.Build());
                }
            }
            public bool MatchesPrimaryCalendar(SeriesStyle style) => style.Position == Parent.selectedCalendar;
            public bool MatchesSecondaryCalendar(SeriesStyle style) => style.Position == Parent.selectedCalendar;
        }

        /// <summary>
        /// The values double as activity request codes read in OnActivityResult: 0 from the day
        /// editor, 3 for text, 4 from the export chooser.
        /// </summary>
        enum ImportSource
        {
            Unknown = 0,
            Camera = 1,
            Gallery = 2,
            Text = 3,
            File = 4
        }

        /// <summary>
        /// Chooses the report builder, file extension and share MIME type in ExportAsync and
        /// CleanupAndExport.
        /// </summary>
        enum ExportFormat
        {
            Text = 0,
            Attachment = 1
        }
    }
}
