// Stand-in for the Android platform (Mono.Android): Android.App.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public bool Debuggable { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        private readonly string name;

        public MetaDataAttribute(string name)
        {
            this.name = name;
        }

        public string Value { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        private readonly string[] actions;

        public IntentFilterAttribute(string[] actions)
        {
            this.actions = actions;
        }

        public string[] Categories { get; set; }
        public string DataMimeType { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Application : Context
    {
        /// <summary>
        /// The process's application, set when the host creates it; Android's Application.Context.
        /// </summary>
        public static Context Context { get; private set; }

        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
            Context = this;
        }

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Context
    {
        private View contentView;
        private Result resultCode;
        private bool finishing;

        public Intent Intent { get; set; }
        public MenuInflater MenuInflater => new MenuInflater(this);
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnSaveInstanceState(Bundle outState)
        {
        }

        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
        }

        /// <summary>
        /// Returns false here, so no options menu shows unless an override returns true; Android's
        /// Activity returns true by default.
        /// </summary>
        public virtual bool OnCreateOptionsMenu(IMenu menu) => false;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public void SetContentView(int layoutResID) => throw StandIn.Unsupported("Activity.SetContentView(int)");

        /// <summary>
        /// Only keeps the view in a field; unlike Android, nothing is attached to a window or
        /// drawn.
        /// </summary>
        public void SetContentView(View view) => contentView = view;

        public View FindViewById(int id) => throw StandIn.Unsupported("Activity.FindViewById");

        public T FindViewById<T>(int id) where T : View => throw StandIn.Unsupported("Activity.FindViewById");

        public void StartActivity(Intent intent) => throw StandIn.Unsupported("Activity.StartActivity");

        public void StartActivityForResult(Intent intent, int requestCode) => throw StandIn.Unsupported("Activity.StartActivityForResult");

        public PendingIntent CreatePendingResult(int requestCode, Intent data, PendingIntentFlags flags)
        {
            throw StandIn.Unsupported("Activity.CreatePendingResult");
        }

        public void RunOnUiThread(Action action) => throw StandIn.Unsupported("Activity.RunOnUiThread");

        /// <summary>
        /// SetResult and Finish only record the code and a flag: no activity closes and no result
        /// reaches the caller's OnActivityResult, as it would on Android.
        /// </summary>
        public void SetResult(Result resultCode) => this.resultCode = resultCode;

        public void Finish() => finishing = true;
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000
    }

    public class PendingIntent
    {
        public void Send(Result code) => throw StandIn.Unsupported("PendingIntent.Send");
    }

    public class Dialog
    {
        public Window Window => throw StandIn.Unsupported("Dialog.Window");

        public void SetCanceledOnTouchOutside(bool cancel) => throw StandIn.Unsupported("Dialog.SetCanceledOnTouchOutside");
    }

    public class AlertDialog : Dialog
    {
        public class Builder
        {
            private readonly Context context;
            private View view;
            private string title;
            private string[] items;
            private int checkedItem;
            private int positiveText, negativeText;
            private EventHandler<DialogClickEventArgs> itemHandler, positiveHandler, negativeHandler;

            public Builder(Context context)
            {
                this.context = context;
            }

            public Builder SetView(View view) { this.view = view; return this; }

            public Builder SetTitle(string title) { this.title = title; return this; }

            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                this.items = items;
                this.checkedItem = checkedItem;
                itemHandler = handler;
                return this;
            }

            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                positiveText = textId;
                positiveHandler = handler;
                return this;
            }

            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler)
            {
                negativeText = textId;
                negativeHandler = handler;
                return this;
            }

            /// <summary>
            /// The builder only records what it is given; Create throws, so no dialog is ever
            /// built.
            /// </summary>
            public AlertDialog Create() => throw StandIn.Unsupported("AlertDialog.Builder.Create");
        }
    }

    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth)
        {
            throw StandIn.Unsupported("DatePickerDialog");
        }

        public class DateSetEventArgs : EventArgs
        {
            /// <summary>
            /// Has no setter and is never assigned here, so it always reads as default(DateTime);
            /// on Android it carries the picked date.
            /// </summary>
            public DateTime Date { get; }
        }
    }
}
