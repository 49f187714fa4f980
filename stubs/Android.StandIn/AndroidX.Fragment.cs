// Stand-in for the AndroidX Fragment library (Xamarin.AndroidX.Fragment): AndroidX.Fragment.App.
// A fragment is attached through transactions and shown through dialogs, and both need a device.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Activity
    {
        public FragmentManager SupportFragmentManager { get; } = new FragmentManager();
    }

    public class FragmentManager
    {
        public FragmentTransaction BeginTransaction() => new FragmentTransaction();

        // No transaction can commit here, so the manager never holds a fragment to find.
        public Fragment FindFragmentByTag(string tag) => null;

        public bool ExecutePendingTransactions() => throw StandIn.Unsupported("FragmentManager.ExecutePendingTransactions");
    }

    public class FragmentTransaction
    {
        private readonly List<(int ContainerViewId, Fragment Fragment, string Tag)> added = new List<(int, Fragment, string)>();

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            added.Add((containerViewId, fragment, tag));
            return this;
        }

        public int Commit() => throw StandIn.Unsupported("FragmentTransaction.Commit");
    }

    public class Fragment : Java.Lang.Object
    {
        public Bundle Arguments { get; set; }
        public FragmentActivity Activity { get; }
        public Context Context { get; }
        public Fragment TargetFragment { get; private set; }
        public int TargetRequestCode { get; private set; }
        public FragmentManager ParentFragmentManager => throw StandIn.Unsupported("Fragment.ParentFragmentManager");
        public FragmentManager ChildFragmentManager => throw StandIn.Unsupported("Fragment.ChildFragmentManager");

        /// <summary>
        /// Any fragment is accepted here; AndroidX throws IllegalArgumentException when the target
        /// chain would lead back to this fragment.
        /// </summary>
        public void SetTargetFragment(Fragment fragment, int requestCode)
        {
            TargetFragment = fragment;
            TargetRequestCode = requestCode;
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnViewStateRestored(Bundle savedInstanceState)
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public string GetString(int resId) => throw StandIn.Unsupported("Fragment.GetString");

        public void StartActivity(Intent intent) => throw StandIn.Unsupported("Fragment.StartActivity");

        public void StartActivityForResult(Intent intent, int requestCode) => throw StandIn.Unsupported("Fragment.StartActivityForResult");
    }

    public class DialogFragment : Fragment
    {
        public bool Cancelable { get; set; } = true;
        public Dialog Dialog { get; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => throw StandIn.Unsupported("DialogFragment.OnCreateDialog");

        public virtual void OnDismiss(IDialogInterface dialog)
        {
        }

        public void Show(FragmentManager manager, string tag) => throw StandIn.Unsupported("DialogFragment.Show");

        public void Dismiss() => throw StandIn.Unsupported("DialogFragment.Dismiss");
    }

    public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        private readonly FragmentManager manager;
        private readonly int behavior;

        protected FragmentPagerAdapter(FragmentManager fm, int behavior)
        {
            manager = fm;
            this.behavior = behavior;
        }

        public abstract Fragment GetItem(int position);
    }
}
