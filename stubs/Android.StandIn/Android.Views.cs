// Stand-in for the Android platform (Mono.Android): Android.Views and Android.Views.Animations.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Views.Animations
{
    public static class AnimationUtils
    {
    }
}

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Center = 17
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum SoftInput
    {
        AdjustPan = 32
    }

    [Flags]
    public enum ShowAsAction
    {
        IfRoom = 1,
        Always = 2
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824
    }

    public enum MotionEventActions
    {
        Down = 0
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    public class MotionEvent
    {
        public MotionEventActions ActionMasked { get; }
    }

    public class Window
    {
        public bool RequestFeature(WindowFeatures featureId) => throw StandIn.Unsupported("Window.RequestFeature");
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        Drawable Icon { get; }
        IMenuItem SetShowAsAction(ShowAsAction actionEnum);
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
    }

    public class MenuInflater
    {
        private readonly Context context;

        public MenuInflater(Context context)
        {
            this.context = context;
        }

        public void Inflate(int menuRes, IMenu menu) => throw StandIn.Unsupported("MenuInflater.Inflate");
    }

    public class LayoutInflater
    {
        private readonly Context context;

        private LayoutInflater(Context context)
        {
            this.context = context;
        }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => throw StandIn.Unsupported("LayoutInflater.Inflate");
    }

    public class View : Java.Lang.Object
    {
        private Color backgroundColor;
        private int paddingRight;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context)
        {
        }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;

        public Context Context { get; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public ViewStates Visibility { get; set; }
        public Drawable Background { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingBottom { get; private set; }
        public int MeasuredHeight => throw StandIn.Unsupported("View.MeasuredHeight");

        /// <summary>
        /// Background keeps its value, unlike Android, where the color becomes a ColorDrawable
        /// background.
        /// </summary>
        public void SetBackgroundColor(Color color) => backgroundColor = color;

        public void SetBackgroundResource(int resid) => throw StandIn.Unsupported("View.SetBackgroundResource");

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            paddingRight = right;
            PaddingBottom = bottom;
        }

        public T FindViewById<T>(int id) where T : View => throw StandIn.Unsupported("View.FindViewById");

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => throw StandIn.Unsupported("View.Measure");

        public void GetDrawingRect(Rect outRect) => throw StandIn.Unsupported("View.GetDrawingRect");

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => throw StandIn.Unsupported("View.OnMeasure");

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
        }

        public class LongClickEventArgs : EventArgs
        {
        }

        public class TouchEventArgs : EventArgs
        {
            public MotionEvent Event { get; }
        }
    }

    public abstract class ViewGroup : View
    {
        private readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        /// <summary>
        /// Adds any view, even one already in a group; Android throws IllegalStateException when
        /// the child already has a parent.
        /// </summary>
        public void AddView(View child) => children.Add(child);

        public void RemoveViewAt(int index) => children.RemoveAt(index);

        public void RemoveAllViews() => children.Clear();

        public class LayoutParams
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            private readonly int width, height;

            public LayoutParams(int width, int height)
            {
                this.width = width;
                this.height = height;
            }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            private int leftMargin, topMargin, rightMargin, bottomMargin;

            public void SetMargins(int left, int top, int right, int bottom)
            {
                leftMargin = left;
                topMargin = top;
                rightMargin = right;
                bottomMargin = bottom;
            }
        }
    }
}
