// Stand-in for the Android platform (Mono.Android): Android.Widget.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    public class TextView : View
    {
        private Color textColor;
        private int minHeight;
        private Drawable[] compoundDrawables;

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public string Text { get; set; } = string.Empty;

        public Java.Lang.ICharSequence TextFormatted
        {
            // Null leaves Text null, while Android stores empty text instead; spans are dropped
            // and only the characters kept.
            set { Text = value?.ToString(); }
        }

        public float TextSize { get; private set; }
        public GravityFlags Gravity { get; set; }
        public int LineCount => throw StandIn.Unsupported("TextView.LineCount");
        public Android.Text.Layout Layout => throw StandIn.Unsupported("TextView.Layout");

        public void SetTextColor(Color color) => textColor = color;

        /// <summary>
        /// The unit is ignored, so TextSize reads back the given number; Android converts it and
        /// reports pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;

        public void SetMinHeight(int minHeight) => this.minHeight = minHeight;

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            compoundDrawables = new[] { left, top, right, bottom };
        }

        public int GetLineBounds(int line, Rect bounds) => throw StandIn.Unsupported("TextView.GetLineBounds");
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }
    }

    public class CheckBox : TextView
    {
        public CheckBox(Context context) : base(context)
        {
        }

        public bool Checked { get; set; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public void SetImageResource(int resId) => throw StandIn.Unsupported("ImageView.SetImageResource");
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            private readonly float weight;

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                this.weight = weight;
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }

    public class Toast
    {
        private readonly int resId;
        private readonly ToastLength duration;

        private Toast(int resId, ToastLength duration)
        {
            this.resId = resId;
            this.duration = duration;
        }

        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(resId, duration);

        public void Show() => throw StandIn.Unsupported("Toast.Show");
    }

    public interface IListAdapter
    {
    }

    public interface ISpinnerAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public class ArrayAdapter<T> : ISpinnerAdapter
    {
        private readonly int resource;
        private readonly T[] objects;

        public ArrayAdapter(Context context, int resource, T[] objects)
        {
            this.resource = resource;
            this.objects = objects;
        }

        public int GetPosition(T item) => Array.IndexOf(objects, item);
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context)
        {
        }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public class ItemSelectedEventArgs : EventArgs
        {
            public int Position { get; }
        }
    }

    public class Spinner : AdapterView
    {
        private int selection;

        public Spinner(Context context) : base(context)
        {
        }

        public ISpinnerAdapter Adapter { get; set; }

        public void SetSelection(int position) => selection = position;
    }

    public class PopupWindow
    {
        public interface IOnDismissListener
        {
            void OnDismiss();
        }
    }
}
