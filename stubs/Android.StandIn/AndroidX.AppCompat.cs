// Stand-in for the AndroidX AppCompat library (Xamarin.AndroidX.AppCompat): AndroidX.AppCompat.App
// and AndroidX.AppCompat.Widget.
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.AppCompat.App
{
    public abstract class ActionBar
    {
        private bool showTitle, homeAsUp;

        public string Title { get; set; }

        public void SetDisplayShowTitleEnabled(bool showTitle) => this.showTitle = showTitle;

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => homeAsUp = showHomeAsUp;
    }

    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        private ActionBar supportActionBar;

        // Without a toolbar the action bar comes from the window's decor, which needs a device.
        public ActionBar SupportActionBar => supportActionBar ?? throw StandIn.Unsupported("AppCompatActivity.SupportActionBar");

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => supportActionBar = new ToolbarActionBar(toolbar);

        private sealed class ToolbarActionBar : ActionBar
        {
            private readonly AndroidX.AppCompat.Widget.Toolbar toolbar;

            public ToolbarActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar)
            {
                this.toolbar = toolbar;
            }
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context)
        {
        }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context)
        {
        }

        public AppCompatEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public AppCompatEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }
    }

    public class ListPopupWindow
    {
        private readonly Context context;
        private IListAdapter adapter;
        private PopupWindow.IOnDismissListener dismissListener;

        public ListPopupWindow(Context context)
        {
            this.context = context;
        }

        public bool Modal { get; set; }
        public View AnchorView { get; set; }

        public void SetAdapter(IListAdapter adapter) => this.adapter = adapter;

        public void SetOnDismissListener(PopupWindow.IOnDismissListener listener) => dismissListener = listener;

        public void Show() => throw StandIn.Unsupported("ListPopupWindow.Show");
    }

    public class PopupMenu
    {
        private readonly Context context;
        private readonly View anchor;

        public PopupMenu(Context context, View anchor)
        {
            this.context = context;
            this.anchor = anchor;
        }

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public IMenu Menu => throw StandIn.Unsupported("PopupMenu.Menu");
        public MenuInflater MenuInflater => new MenuInflater(context);

        public void Show() => throw StandIn.Unsupported("PopupMenu.Show");

        public class MenuItemClickEventArgs : EventArgs
        {
            public IMenuItem Item { get; }
        }
    }
}
