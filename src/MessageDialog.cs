/*
 * Shows a fixed text in a dialog built from an inflated layout. Create stores the text in
 * Arguments, and OnCreateDialog puts it into the layout's Text view.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using AndroidX.Fragment.App;
using ScrollCalendar;

namespace App.Calendar
{
    /// <summary>
    /// Non-cancelable box that shows a single text passed in through Create.
    /// </summary>
    internal class MessageDialog: AndroidX.Fragment.App.DialogFragment
    {
        const string BUNDLE_TEXT = "Text";

        public MessageDialog()
        {
        }

        public static MessageDialog Create (string text)
        {
            var frag = new MessageDialog();
            var bun = new Bundle();
            bun.PutString(BUNDLE_TEXT, text);
            frag.Arguments = bun;
            return frag;
        }

        public override void OnCreate (Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Set in OnCreate so the back key and outside taps cannot close it; with no buttons it
            // stays until dismissed in code.
            Cancelable = false;
        }

        public override void OnSaveInstanceState (Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }

        public override Dialog OnCreateDialog (Bundle savedInstanceState)
        {
            // A null root with attachToRoot false; the AlertDialog then hosts the view through
            // SetView.
            var view = Activity.LayoutInflater.Inflate(Resource.Layout.DialogFragmentTextView, null, false);

            var text = Arguments.GetString(BUNDLE_TEXT);

            view.FindViewById<TextView>(Resource.Id.Text).Text = text;
            
            return new AlertDialog.Builder(Activity)
                .SetView(view)
                .Create();
        }
    }
}
