/*
 * Shows a help screen whose toolbar serves as the action bar, with a fixed title and an up arrow.
 * Choosing one particular menu item closes the screen with a canceled result, and every other item
 * goes to the base handling.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Java.Lang;

using AndroidX.AppCompat.App;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace App.Calendar;

[Activity(Label = "ActivityHelp")]
class HelpActivity : AppCompatActivity
{
    private TextView helpText;
    protected override void OnCreate(Bundle savedInstanceState)
    {
        Toolbar toolbar = null;
        base.OnCreate(savedInstanceState);

        // The layout must be set first, because the toolbar and text lookups below search the
        // views it creates.
        this.SetContentView(2131492895);
        toolbar = base.FindViewById<Toolbar>(2131296793);
        SetSupportActionBar(toolbar);
        // SupportActionBar is available only after SetSupportActionBar, so these calls must follow
        // it.
        SupportActionBar.Title = base.GetString(2131820654);
        SupportActionBar.SetDisplayShowTitleEnabled(true);
        SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        this.helpText = base.FindViewById<TextView>(2131296772);
    }

    protected override void OnSaveInstanceState(Bundle outState)
    {
        base.OnSaveInstanceState(outState);
    }

    protected override void OnResume()
    {
        base.OnResume();
    }

    protected override void OnPause()
    {
        base.OnPause();
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
        if (item.ItemId == 16908332)
        {
            // Canceled tells a caller that started this screen for a result that it closed with no
            // data; returning true marks the item as handled.
            base.SetResult(Android.App.Result.Canceled);
            this.Finish();
            return true;
        }

        return base.OnOptionsItemSelected(item);
    }
}
