/*
 * Shows a tabbed pager dialog whose pages come from CalendarPagerAdapter and returns the picked
 * color as an int. OnCreateView builds the view, wires the adapter's SelectionChanged to OnClick
 * and links the tabs to the pager. OnClick sends the result to the target fragment, or to the
 * activity as a one-shot pending result, then dismisses. The request code is kept across
 * recreation by OnSaveInstanceState and OnCreate.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using App.Calendar;
using ScrollCalendar;

namespace App.Calendar
{
    internal class TabbedDialog: AndroidX.Fragment.App.DialogFragment
    {
        const string BUNDLE_REQUESTCODE = "RequestCode";

        public TabbedDialog()
        {
        }

        public static TabbedDialog Create ()
        {
            return new TabbedDialog();
        }

        public override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The code was saved only when there was no target; the fragment manager restores a
            // target fragment with its code, so this runs for the activity's requests alone.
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

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.DialogPagerDialogFragment, container, false);

            var pager = view.FindViewById<ViewPager>(Resource.Id.Pager);
            // ChildFragmentManager is used because the pages live inside this fragment, not
            // directly in the activity.
            var adapter = new CalendarPagerAdapter(ChildFragmentManager);
            adapter.SelectionChanged += OnClick;
            pager.Adapter = adapter;

            // Tabs take their titles and count from the pager's adapter, so the adapter must be
            // set first.
            view.FindViewById<TabLayout>(Resource.Id.TabLayout).SetupWithViewPager(pager);

            // A window feature has to be requested before the content is set, which DialogFragment
            // does after OnCreateView returns.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            Dialog.SetCanceledOnTouchOutside(true);

            return view;
        }

        void OnClick (object sender, ColorAdapter.ColorEventArgs e)
        {
            var intent = new Intent();
            intent.PutExtra(DialogResultCodes.PagerDialogFragmentResult, (int)e.Color);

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
    }
}
