/*
 * Shows a single-choice list dialog and reports the tapped item's index back to whoever opened it.
 * Create packs the title, items and preselected index into Arguments, and OnCreateDialog reads
 * them back to build an AlertDialog. A tap on any item sends the result at once and closes the
 * dialog. The result goes to the target fragment if one is set, otherwise to the activity through
 * a one-shot pending result under TargetRequestCode, which OnSaveInstanceState and OnCreate carry
 * across recreation.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using App.Calendar;
using ScrollCalendar;

namespace App.Calendar
{
    internal class ChoiceDialog: AndroidX.Fragment.App.DialogFragment
    {
        /// <summary>
        /// Keys into Arguments and the saved state; Create and OnCreateDialog must use the same
        /// keys.
        /// </summary>
        const string BUNDLE_TITLE = "Title";
        const string BUNDLE_ITEMS = "Items";
        const string BUNDLE_SELECTED = "Selected";
        const string BUNDLE_REQUESTCODE = "RequestCode";

        public ChoiceDialog()
        {
        }

        public static ChoiceDialog Create (string title, string[] items, int selected)
        {
            var frag = new ChoiceDialog();
            var bun = new Bundle();
            bun.PutString(BUNDLE_TITLE, title);
            // The string array is stored as one XML string and read back with the matching
            // DeserializeFromXml in OnCreateDialog.
            bun.PutString(BUNDLE_ITEMS, XmlHelper.SerializeToXml(items));
            // Index of the item shown as checked; -1 checks none.
            bun.PutInt(BUNDLE_SELECTED, selected);
            frag.Arguments = bun;
            return frag;
        }

        public override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The fragment manager restores a target fragment with its code. Without a target only
            // the request code is kept, and it is reattached with a null target; results then go
            // back through the activity.
            if (savedInstanceState != null && savedInstanceState.ContainsKey(BUNDLE_REQUESTCODE))
            {
                SetTargetFragment(null, savedInstanceState.GetInt(BUNDLE_REQUESTCODE));
            }
        }

        public override void OnSaveInstanceState (Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            if (TargetFragment == null) outState.PutInt(BUNDLE_REQUESTCODE, TargetRequestCode);
        }

        public override Dialog OnCreateDialog (Bundle savedInstanceState)
        {
            var title = Arguments.GetString(BUNDLE_TITLE);
            var items = XmlHelper.DeserializeFromXml<string[]>(Arguments.GetString(BUNDLE_ITEMS));
            var selected = Arguments.GetInt(BUNDLE_SELECTED);

            return new AlertDialog.Builder(Activity)
                .SetTitle(title)
                .SetSingleChoiceItems(items, selected, OnItemClick)
                .SetNegativeButton(Resource.String.Cancel, OnNegativeClick)
                .Create();
        }

        void OnItemClick (object sender, DialogClickEventArgs e)
        {
            var intent = new Intent();
            // Which is the zero-based position of the tapped item, so tapping the third entry
            // sends 2.
            intent.PutExtra(DialogResultCodes.ListDialogFragmentResult, e.Which);

            if (TargetFragment == null)
            {
                var pendingIntent = Activity.CreatePendingResult(TargetRequestCode, intent, PendingIntentFlags.OneShot);
                // An exception from Send is caught, so Dismiss below still runs.
                try { pendingIntent.Send(Result.Ok); } catch { }
            }
            else
            {
                TargetFragment.OnActivityResult(TargetRequestCode, (int)Result.Ok, intent);
            }

            Dismiss();
        }

        void OnNegativeClick (object sender, DialogClickEventArgs e)
        {
            // Cancel sends no result at all.
            Dismiss();
        }
    }
}
