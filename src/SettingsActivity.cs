/*
 * Runs the settings screen: it shows labels for two stored settings, changes them through
 * single-choice dialogs, opens a calendar settings screen, and exports or imports the app's SQLite
 * database. Export copies the database into a cache folder on a background task and hands a
 * FileProvider URI to a share chooser. Import copies a picked file beside the database, checks it
 * holds four named tables, then replaces the live database. Both paths share a static progress
 * dialog and a static busy flag, so the dialog is dismissed only after the worker finishes, and a
 * dialog fragment tagged "progress_dialog" blocks a second run.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database.Sqlite;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using System;
using System.IO;
using System.Threading.Tasks;

namespace App.Calendar
{
    [global::Android.App.ActivityAttribute(Label = "ActivitySettings")]
    internal class SettingsActivity : AppCompatActivity
    {
        /// <summary>
        /// Static so it outlives a recreated activity; OnSaveInstanceState clears it and OnResume
        /// looks it up again by its fragment tag.
        /// </summary>
        static MessageDialog progressDialog;
        /// <summary>
        /// True while a worker task runs; DismissProgressDialog leaves the dialog open while it is
        /// set, so a resume during a copy does not close it.
        /// </summary>
        static bool isBusy = false;
        TextView pickFontButton;
        View pickFontFrame;
        TextView fontNameText;
        View fontStyleFrame;
        TextView themeText;
        View themeFrame;
        View leftScrollFrame;
        /// <summary>
        /// Set by a successful import pick in OnActivityResult and consumed by the next OnResume,
        /// which starts the import and clears it.
        /// </summary>
        Android.Net.Uri pendingImportUri = null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Settings are initialized before UpdateLabels reads MainApplication.Settings below.
            MainApplication.Instance.InitializeSettings();

            SetContentView(Resource.Layout.settings);

            AndroidX.AppCompat.Widget.Toolbar toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetDisplayShowTitleEnabled(true);
            SupportActionBar.Title = GetString(Resource.String.label_settings);

            pickFontButton = FindViewById<TextView>(Resource.Id.buttonPickFont);
            pickFontFrame = FindViewById(Resource.Id.framePickFont);
            fontNameText = FindViewById<TextView>(Resource.Id.textFontName);
            fontStyleFrame = FindViewById(Resource.Id.frameFontStyle);
            themeText = FindViewById<TextView>(Resource.Id.textTheme);
            themeFrame = FindViewById(Resource.Id.frameTheme);
            leftScrollFrame = FindViewById(Resource.Id.frameLeftScroll);

            UpdateLabels();

            // The button opens calendar settings, the first two frames open choice dialogs for
            // NightMode and TextSize, the theme frame exports and the left scroll frame imports.
            pickFontButton.Click += button_click_pick_font;
            pickFontFrame.Click += font_style_click_listener;
            fontStyleFrame.Click += font_theme_click_listener;
            themeFrame.Click += button_theme;
            leftScrollFrame.Click += left_scroll;
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Only the static reference is dropped; OnResume rebuilds it from the dialog fragment
            // found by its tag.
            progressDialog = null;
        }

        protected override void OnResume()
        {
            base.OnResume();

            // OnActivityResult runs before OnResume, so a picked import starts here once the
            // activity is resumed. ImportBackup sets isBusy before its first await, so the
            // DismissProgressDialog call below leaves its new dialog open.
            if (pendingImportUri != null)
            {
                ImportBackup(pendingImportUri);
                pendingImportUri = null;
            }
            else
            {
                // Otherwise the static reference is rebuilt from any dialog fragment restored
                // under the shared tag, so a finished task's dialog can be dismissed below.
                progressDialog = (MessageDialog)SupportFragmentManager.FindFragmentByTag("progress_dialog");
            }

            DismissProgressDialog();
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar's up arrow, enabled in OnCreate, closes the screen with a canceled
                // result.
                case Android.Resource.Id.Home:
                    {
                        SetResult(Result.Canceled);
                        Finish();
                        return true;
                    }
            }

            return base.OnOptionsItemSelected(item);
        }

        void UpdateLabels()
        {
            // The two stored settings fill the two text views through the AppSettings label
            // helpers; OnActivityResult calls this again after either value changes.
            fontNameText.Text = AppSettings.NightModeLabel(MainApplication.Settings.NightMode);
            themeText.Text = AppSettings.FontSizeLabel(MainApplication.Settings.TextSize);
        }

        void OpenCalendarSettings()
        {
            Intent intent = new Intent(this, typeof(CalendarSettingsActivity));
            // Started with request code 0, which is RequestCode.None, so its result is ignored in
            // OnActivityResult.
            StartActivityForResult(intent, 0);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Codes 1 and 2 are the target codes given to the two choice dialogs; both read the
            // picked index from the "selection" extra, defaulting to 0, and cast it to the
            // setting's enum type.
            switch ((RequestCode)requestCode)
            {
                case RequestCode.None:
                    {
                        break;
                    }
                case RequestCode.Cancel:
                    {
                        MainApplication.Settings.NightMode = (BackupMode)data.GetIntExtra("selection", 0);

                        UpdateLabels();
                        break;
                    }
                case RequestCode.Select:
                    {
                        MainApplication.Settings.TextSize = (RestoreMode)data.GetIntExtra("selection", 0);

                        UpdateLabels();
                        break;
                    }
                case RequestCode.Export:
                    {
                        // Only an OK result from the share chooser shows a toast; a canceled share
                        // shows nothing.
                        if (resultCode == Result.Ok)
                        {
                            Toast.MakeText(this, Resource.String.toast_invalid_font_file, ToastLength.Long).Show();
                        }

                        break;
                    }
                case RequestCode.Import:
                    {
                        if (resultCode == Result.Ok)
                        {
                            // The URI is only stored here; the import waits for OnResume so its
                            // progress dialog is shown while the activity is resumed.
                            pendingImportUri = data.Data;

                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                default:
                    {
                        base.OnActivityResult(requestCode, resultCode, data);
                        break;
                    }
            }
        }

        bool RequestStoragePermission(Activity activity)
        {
            // Below API 23 storage permission is granted at install, so no request is needed and
            // the caller goes straight on to the picker.
            if (Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                return false;
            }
            
            // True is returned only when a request was actually issued; the caller then stops, and
            // the picker is opened from OnRequestPermissionsResult under the same code 5.
            if (ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.ReadExternalStorage) != Permission.Granted)
            {
                ActivityCompat.RequestPermissions(activity, new string[] { Android.Manifest.Permission.ReadExternalStorage }, 5);

                return true;
            }

            return false;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            switch (requestCode)
            {
                case 5:
                    {
                        // An empty result array counts as denied. Either way a file picker opens:
                        // on grant through PickBackupFile, which checks again and now finds the
                        // permission granted, and on denial directly with the same intent and
                        // Import code.
                        if (grantResults.Length != 0 && grantResults[0] == Permission.Granted)
                        {
                            PickBackupFile();
                        }
                        else
                        {
                            Intent intent = new Intent(Intent.ActionGetContent);
                            intent.SetType("*/*");

                            StartActivityForResult(Intent.CreateChooser(intent, Resources.GetString(Resource.String.system_font_manager)), (int)RequestCode.Import);
                        }

                        break;
                    }
            }
        }

        void DismissProgressDialog()
        {
            // Does nothing while a worker runs or when no dialog is tracked, so OnResume and each
            // worker's finally block can call it unconditionally.
            if (progressDialog != null && !isBusy)
            {
                progressDialog.Dismiss();
                progressDialog = null;
            }
        }

        async void ShareBackup()
        {
            var worker = new BackupWorker();
            worker.owner = this;

            // An existing progress dialog means an export or import is already showing, so a
            // second tap returns before anything starts.
            if (SupportFragmentManager.FindFragmentByTag("progress_dialog") != null)
            {
                return;
            }

            progressDialog = MessageDialog.Create(GetString(Resource.String.message_exporting));
            progressDialog.Show(SupportFragmentManager, "progress_dialog");

            // Set after the dialog is shown and cleared in the finally block, so a
            // DismissProgressDialog call from OnResume keeps the dialog up during the copy.
            isBusy = true;

            worker.fileSuffix = ".db";
            DateTime now = DateTime.Now;
            string date = now.ToString("yyyy-MM-dd");
            // The name joins the fixed prefix, the local date in year-month-day form and the .db
            // suffix, so a second export on the same day overwrites that day's copy.
            worker.fileName = "my_planner_backup_" + date + worker.fileSuffix;
            worker.fileUri = null;

            try
            {
                // The copy runs on a pool thread; any exception it throws resurfaces at this await
                // and is caught below.
                await Task.Run(() => worker.CopyBackup());
            }
            catch
            {
                Toast.MakeText(this, Resource.String.message_export_fail, ToastLength.Long).Show();
            }
            finally
            {
                isBusy = false;

                DismissProgressDialog();
            }

            // Without a copy to share, the failure has been shown and no chooser opens.
            if (worker.fileUri == null)
            {
                return;
            }

            // The FileProvider URI is attached as the stream extra, and the chooser's result comes
            // back under RequestCode.Export.
            Intent intent = new Intent(Intent.ActionSend);

            intent.PutExtra(Intent.ExtraStream, worker.fileUri);

            intent.SetType("application/*");

            StartActivityForResult(Intent.CreateChooser(intent, Resources.GetString(Resource.String.system_share)), (int)RequestCode.Export);
        }

        void PickBackupFile()
        {
            Intent intent;

            if (RequestStoragePermission(this))
            {
                return;
            }

            intent = new Intent(Intent.ActionGetContent);
            intent.SetType("*/*");

            StartActivityForResult(Intent.CreateChooser(intent, Resources.GetString(Resource.String.system_font_manager)), (int)RequestCode.Import);
        }

        async void ImportBackup(Android.Net.Uri uri)
        {
            var worker = new RestoreWorker();

            worker.owner = this;
            worker.sourceUri = uri;

            if (SupportFragmentManager.FindFragmentByTag("progress_dialog") != null)
            {
                return;
            }

            progressDialog = MessageDialog.Create(GetString(Resource.String.message_importing));
            progressDialog.Show(SupportFragmentManager, "progress_dialog");

            isBusy = true;
            // Reset before the task, so any early return or caught exception in CopyRestore leaves
            // the result as failed.
            worker.succeeded = false;

            try
            {
                // CopyRestore catches its own exceptions, so this finally block chiefly clears the
                // busy flag and dismisses the dialog.
                await Task.Run(() => worker.CopyRestore());
            }
            finally
            {
                isBusy = false;

                DismissProgressDialog();
            }

            // Success and failure each show one toast; only success calls LoadStyles on the
            // application.
            if (worker.succeeded)
            {
                Toast.MakeText(this, Resource.String.toast_import_complete, ToastLength.Long).Show();
                MainApplication.Instance.LoadStyles();
            }
            else
            {
                Toast.MakeText(this, Resource.String.toast_import_fail, ToastLength.Long).Show();
            }
        }

        void button_click_pick_font(object sender, System.EventArgs e)
        {
            OpenCalendarSettings();
        }

        void font_style_click_listener(object sender, System.EventArgs e)
        {
            // The shared "single_choice" tag stops a second dialog from opening while one is on
            // screen, including one opened by the other frame.
            var existing = this.SupportFragmentManager.FindFragmentByTag("single_choice");

            if (existing == null)
            {
                var title = GetString(Resource.String.label_select_font_style);

                var items = new string[]
                {
                    GetString(Resource.String.font_style_normal),
                    GetString(Resource.String.font_style_bold)
                };

                // The stored NightMode value, cast to int, becomes the preselected index among the
                // two items.
                var checked_number = (int)MainApplication.Settings.NightMode;

                var dialog = ChoiceDialog.Create(title, items, checked_number);
                // Target code 1 matches RequestCode.Cancel, whose branch in OnActivityResult
                // writes the selection to NightMode.
                dialog.SetTargetFragment(null, 1);
                dialog.Show(this.SupportFragmentManager, "single_choice");
            }
        }

        void font_theme_click_listener(object sender, System.EventArgs e)
        {
            var existing = this.SupportFragmentManager.FindFragmentByTag("single_choice");

            if (existing == null)
            {
                var title = GetString(Resource.String.label_theme_select);

                var items = new string[]
                {
                    GetString(Resource.String.theme_brightness),
                    GetString(Resource.String.theme_dark),
                    GetString(Resource.String.theme_blue),
                    GetString(Resource.String.theme_accent)
                };

                // The stored TextSize value, cast to int, becomes the preselected index among the
                // four items.
                var checked_number = (int)MainApplication.Settings.TextSize;

                var dialog = ChoiceDialog.Create(title, items, checked_number);
                // Target code 2 matches RequestCode.Select, whose branch in OnActivityResult
                // writes the selection to TextSize.
                dialog.SetTargetFragment(null, 2);
                dialog.Show(this.SupportFragmentManager, "single_choice");
            }
        }

        void button_theme(object sender, System.EventArgs e)
        {
            ShareBackup();
        }

        void left_scroll(object sender, System.EventArgs e)
        {
            PickBackupFile();
        }

        /// <summary>
        /// Holder filled by ShareBackup on the UI thread and run by CopyBackup on a pool thread;
        /// fileUri is its only output and stays null on any path that shares nothing.
        /// </summary>
        sealed class BackupWorker
        {
            public SettingsActivity owner;
            public string fileSuffix;
            public string fileName;
            public Android.Net.Uri fileUri;

            public BackupWorker()
            {

            }

            internal void CopyBackup()
            {
                var database_file = owner.GetDatabasePath("my_planner.db");

                // If there is no database file yet, the worker only toasts, and fileUri stays null,
                // so nothing is shared.
                if (!database_file.Exists())
                {
                    // Toasts must be shown on the UI thread, so the message is posted there from
                    // the pool thread.
                    owner.RunOnUiThread(() =>
                    {
                        Toast.MakeText(owner, Resource.String.message_export_fail, ToastLength.Long).Show();
                    });
                }
                else
                {
                    // Backups go into a "cache" folder under the app's files directory, created on
                    // first use.
                    Java.IO.File cache_root_dir = new Java.IO.File(owner.FilesDir, "cache");

                    if (!cache_root_dir.Exists())
                    {
                        cache_root_dir.Mkdir();
                    }

                    // ListFiles returns null when the folder cannot be listed, and then the
                    // cleanup is skipped.
                    var cache_dir_items = cache_root_dir.ListFiles();

                    if (cache_dir_items != null)
                    {
                        var cache_dir_items_clone = (Java.IO.File[])cache_root_dir.ListFiles().Clone();

                        for (int i = 0; i < cache_dir_items_clone.Length; ++i)
                        {
                            Java.IO.File data_file = cache_dir_items_clone[i];

                            // Cleanup removes only regular files that do not end with the backup
                            // suffix and were last written at least one day ago. For example, such
                            // a file written 25 hours ago is deleted, one written 23 hours ago is
                            // kept, and any .db backup is kept whatever its age.
                            if (data_file.IsFile && !data_file.Path.EndsWith(this.fileSuffix))
                            {
                                DateTime last_write = new FileInfo(data_file.Path).LastWriteTime;
                                DateTime now = DateTime.Now;

                                if (last_write.CompareTo(now.AddDays(-1)) <= 0)
                                {
                                    data_file.Delete();
                                }
                            }
                        }
                    }

                    var cache_file = new Java.IO.File(cache_root_dir, this.fileName);

                    // Overwrite is true, so an existing file with the same name is replaced.
                    File.Copy(database_file.CanonicalPath, cache_file.CanonicalPath, true);

                    // A content URI from FileProvider lets the receiving app read the private
                    // file; setting it is what lets ShareBackup open the chooser.
                    this.fileUri = FileProvider.GetUriForFile(owner, "t.u.a.ua.fileprovider", cache_file);
                }
            }
        }

        /// <summary>
        /// Holder run by CopyRestore on a pool thread; succeeded is its only result and
        /// ImportBackup reads it after the await.
        /// </summary>
        sealed class RestoreWorker
        {
            public SettingsActivity owner;
            public Android.Net.Uri sourceUri;
            public bool succeeded;

            public RestoreWorker()
            {

            }

            internal void CopyRestore()
            {
                try
                {
                    // The picked file is first copied to a separate path in the database folder,
                    // so the live database stays untouched until the copy passes the table check.
                    var backup_file = owner.GetDatabasePath("my_planner_backup.db");
                    Java.IO.BufferedInputStream bis = new Java.IO.BufferedInputStream(owner.ContentResolver.OpenInputStream(this.sourceUri));
                    Java.IO.BufferedOutputStream bos = new Java.IO.BufferedOutputStream(File.OpenWrite(backup_file.CanonicalPath));

                    // Copies in 4096-byte chunks; Read returns -1 at end of stream, and each pass
                    // writes only the bytes it read.
                    byte[] bytes = new byte[4096];
                    int bytes_read;

                    try
                    {
                        while ((bytes_read = bis.Read(bytes)) != -1)
                        {
                            bos.Write(bytes, 0, bytes_read);
                        }

                        bos.Flush();
                    }
                    finally
                    {
                        // Both streams are closed even when a read or write throws.
                        bos.Close();
                        bis.Close();
                    }

                    var database_file = owner.GetDatabasePath("my_planner.db");
                    SQLiteDatabase db = null;
                    Android.Database.ICursor count = null;

                    try
                    {
                        // Opened read-only; a file that is not a SQLite database makes this or the
                        // query throw SQLiteException, which marks failure.
                        db = SQLiteDatabase.OpenDatabase(backup_file.CanonicalPath, null, DatabaseOpenFlags.ReadOnly);

                        string query = "";
                        // Counts the sqlite_master entries that are tables with one of four names.
                        // A valid backup yields 4, while a file holding only "date" and "event"
                        // yields 2.
                        query = query + "SELECT count(*) FROM sqlite_master WHERE type='table'";
                        query = query + " AND name IN(";
                        query = query + "'date'";
                        query = query + ",'event'";
                        query = query + ",'held'";
                        query = query + ",'ion'";
                        query = query + ")";

                        count = db.RawQuery(query, null);

                        // A cursor with no row counts as 0.
                        int number = count.MoveToFirst() ? count.GetInt(0) : 0;

                        // The restored file replaces the live database only when the query counts
                        // exactly 4 tables. Any other count returns early, and the finally block
                        // still deletes the temporary copy.
                        if (number == 4)
                        {
                            File.Copy(backup_file.CanonicalPath, database_file.CanonicalPath, true);

                            this.succeeded = true;
                        }
                        else
                        {
                            return;
                        }
                    }
                    catch (Android.Database.Sqlite.SQLiteException)
                    {
                        // After this catch the finally block still closes the cursor and database
                        // and deletes the copy, and execution continues to the VACUUM below, so
                        // the live database is compacted even though nothing was replaced.
                        this.succeeded = false;
                    }
                    finally
                    {
                        if (count != null)
                        {
                            count.Close();
                        }

                        if (db != null)
                        {
                            db.Close();
                        }

                        if (backup_file.Exists())
                        {
                            backup_file.Delete();
                        }
                    }

                    // Reached after a successful replacement or a caught SQLiteException; the
                    // early return for a wrong table count skips it.
                    CalendarDatabase database = new CalendarDatabase(Android.App.Application.Context);
                    database.WritableDatabase.ExecSQL("VACUUM");
                    database.Close();
                }
                catch (Java.IO.FileNotFoundException)
                {
                    // A URI that cannot be opened makes OpenInputStream throw
                    // FileNotFoundException; this and every other exception leave succeeded false.
                    this.succeeded = false;
                }
                catch
                {
                    this.succeeded = false;
                }
            }
        }

        /// <summary>
        /// Request codes for OnActivityResult; a code not handled by a case there falls into its
        /// default branch.
        /// </summary>
        enum RequestCode
        {
            None = 0,
            Cancel = 1,
            Select = 2,
            Export = 3,
            Import = 4,
            Reset = 5
        }
    }
}
