using System;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using ScrollCalendar;

namespace App.Calendar
{
    /// <summary>
    /// Date picker opening on today that returns the chosen day as text.
    /// </summary>
    internal class DatePickerFragment: AndroidX.Fragment.App.DialogFragment
    {
        const string BUNDLE_REQUESTCODE = "RequestCode";

        public static DatePickerFragment Create ()
        {
            return new DatePickerFragment();
        }

        public override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The code was saved only when there was no target, so it comes back with a null target
            // and the result goes through the activity. A target keeps its own code.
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
            var today = DateTime.Today;
            // Android months are zero-based while DateTime.Month is 1 to 12, so March is passed as
            // 2.
            return new DatePickerDialog(Context, OnCallBack, today.Year, today.Month -1, today.Day);
        }

        void OnCallBack (object sender, DatePickerDialog.DateSetEventArgs e)
        {
            var intent = new Intent();
            // Sent as "yyyyMMdd", for example "20240307", the format CalendarActivity parses.
            intent.PutExtra(DialogResultCodes.DatePickerDialogFragmentResult, e.Date.ToString("yyyyMMdd"));

            if (TargetFragment == null)
            {
                var pendingIntent = Activity.CreatePendingResult(TargetRequestCode, intent, PendingIntentFlags.OneShot);
                // A failed send is swallowed; the dialog still closes.
                try { pendingIntent.Send(Result.Ok); } catch { }
            }
            else
            {
                TargetFragment.OnActivityResult(TargetRequestCode, (int)Result.Ok, intent);
            }

            Dismiss();
        }
    }
}
