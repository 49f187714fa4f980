/*
 * Shows colors from a ColorAdapter in a four-column grid and passes a picked color on through its
 * own ColorSelected event. NewInstance stores the dark-color flag in Arguments, and OnCreateView
 * builds the adapter from it. OnClick forwards each adapter selection to subscribers with this
 * fragment as sender.
 */
using System;
using Android;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using App.Calendar;
using ScrollCalendar;

namespace ScrollCalendar.Fragments
{
    public class FragmentColorList : AndroidX.Fragment.App.Fragment
    {
        const string BUNDLE_DARK_COLOR = "DarkColor";

        ColorAdapter mAdapter;
        RecyclerView mList;
        RecyclerView.LayoutManager mLayoutManager;

        /// <summary>
        /// Subscribers get a new ColorEventArgs carrying only the chosen Color.
        /// </summary>
        internal event EventHandler<ColorAdapter.ColorEventArgs> ColorSelected;

        public static FragmentColorList NewInstance (bool darkColor)
        {
            FragmentColorList fragment = new FragmentColorList();

            Bundle bundle = new Bundle();
            bundle.PutBoolean(BUNDLE_DARK_COLOR, darkColor);
            fragment.Arguments = bundle;

            return fragment;
        }

        public override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.FragmentColorList, null, false);

            // Read each time the view is built; GetBoolean gives false if the key is absent.
            bool darkColor = Arguments.GetBoolean(BUNDLE_DARK_COLOR);

            mList = view.FindViewById<RecyclerView>(Resource.Id.List);
            mAdapter = new ColorAdapter(darkColor);
            mAdapter.ColorSelected += OnClick;
            mLayoutManager = new GridLayoutManager(Context, 4);
            mList.SetLayoutManager(mLayoutManager);
            mList.SetAdapter(mAdapter);

            return view;
        }

        void OnClick (object sender, ColorAdapter.ColorEventArgs e)
        {
            // Copying the handler first keeps an unsubscribe between the null check and the call
            // from causing a null invocation.
            var ev = ColorSelected;
            if (ev == null) return;

            ev(this, new ColorAdapter.ColorEventArgs { Color = e.Color });
        }
    }
}
