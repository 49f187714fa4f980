/*
 * Shows a title and a read-only text with OK and Cancel, and reports only whether OK was pressed.
 * Create stores both strings in Arguments, and OnCreateDialog builds a padded TextView from them.
 * DoPositiveClick sends an empty Ok result to the target fragment or, without one, to the activity
 * through a one-shot pending result with TargetRequestCode. OnSaveInstanceState and OnCreate carry
 * that code across recreation.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using AndroidX.Fragment.App;
using App.Calendar;
using ScrollCalendar;

namespace App.Calendar
{
    internal class TextViewDialog: AndroidX.Fragment.App.DialogFragment
    {
        const string BUNDLE_TITLE = "Title";
        const string BUNDLE_TEXT = "Text";
        const string BUNDLE_REQUESTCODE = "RequestCode";

        TextView mTextView;

        public TextViewDialog()
        {
        }

        public static TextViewDialog Create (string title, string text)
        {
            var frag = new TextViewDialog();
            var bun = new Bundle();
            bun.PutString(BUNDLE_TITLE, title);
            bun.PutString(BUNDLE_TEXT, text);
            frag.Arguments = bun;
            return frag;
        }

        public override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The code was saved only when there was no target, so it comes back with a null target
            // and results then go through the activity. A target keeps its own code.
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

            mTextView = new TextView(Activity);
            // 15 dp of padding on every side, converted to pixels for the current screen.
            mTextView.SetPadding(DensityConverter.ToPixels(15), DensityConverter.ToPixels(15), DensityConverter.ToPixels(15), DensityConverter.ToPixels(15));
            // Dip units keep the size at 18 density-independent pixels, unaffected by the
            // font-size setting.
            mTextView.SetTextSize(ComplexUnitType.Dip, 18);
            mTextView.Text = Arguments.GetString(BUNDLE_TEXT);

            return new AlertDialog.Builder(Activity)
                .SetView(mTextView)
                .SetTitle(title)
                .SetPositiveButton(Resource.String.OK, OnPositiveClick)
                .SetNegativeButton(Resource.String.Cancel, OnNegativeClick)
                .Create();
        }

        void DoPositiveClick ()
        {
            // The intent carries no extras; the receiver learns only from the request code and
            // Result.Ok that OK was pressed.
            var intent = new Intent();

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

        void OnPositiveClick (object sender, DialogClickEventArgs e)
        {
            DoPositiveClick();
        }

        void OnNegativeClick (object sender, DialogClickEventArgs e)
        {
            // Cancel closes without sending any result, so the caller is never told.
            Dismiss();
        }
    }
}
