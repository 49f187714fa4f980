/*
 * Asks for text in an AlertDialog and returns it under ListDialogEditTextFragmentResult when OK is
 * pressed with a nonempty box. Create puts the title and starting text in Arguments, and
 * OnCreateDialog builds the EditText from them. DoPositiveClick reads the box, delivers the result
 * and dismisses. Delivery goes to the target fragment, or to the activity through a one-shot
 * pending result with TargetRequestCode, which OnSaveInstanceState and OnCreate keep across
 * recreation.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using AndroidX.Fragment.App;
using App.Calendar;
using ScrollCalendar;

namespace App.Calendar
{
    /// <summary>
    /// Text-entry dialog prefilled from Create that returns the typed text on OK.
    /// </summary>
    internal class TextInputDialog: AndroidX.Fragment.App.DialogFragment
    {
        /// <summary>
        /// Same key the result is stored under, so callers can read the returned text through
        /// EXTRA.
        /// </summary>
        public const string EXTRA = DialogResultCodes.ListDialogEditTextFragmentResult;
        public const string FRAGMENTNAME = "inputFragment";

        const string BUNDLE_TITLE = "Title";
        const string BUNDLE_TEXT = "Text";
        const string BUNDLE_REQUESTCODE = "RequestCode";

        /// <summary>
        /// Created anew in each OnCreateDialog; DoPositiveClick reads whatever it holds when OK is
        /// pressed.
        /// </summary>
        EditText mEditText;

        public TextInputDialog()
        {
        }

        public static TextInputDialog Create (string title, string text)
        {
            var frag = new TextInputDialog();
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
            // and results go to the activity. A target keeps its own code.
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

            // Prefilled with the text given to Create, so an unchanged OK returns that same text.
            mEditText = new EditText(Activity)
            {
                Text = Arguments.GetString(BUNDLE_TEXT)
            };

            return new AlertDialog.Builder(Activity)
                .SetView(mEditText)
                .SetTitle(title)
                .SetPositiveButton(Resource.String.OK, OnPositiveClick)
                .SetNegativeButton(Resource.String.Cancel, OnNegativeClick)
                .Create();
        }

        void DoPositiveClick ()
        {
            var text = mEditText.Text;

            // Empty text sends no result, so for the caller an OK on an empty box acts like
            // Cancel.
            if (text.Length == 0) return;

            var intent = new Intent();
            intent.PutExtra(DialogResultCodes.ListDialogEditTextFragmentResult, text);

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
            // Cancel closes without sending a result.
            Dismiss();
        }
    }
}
