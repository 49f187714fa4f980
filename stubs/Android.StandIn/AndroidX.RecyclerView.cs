// Stand-in for the AndroidX RecyclerView library (Xamarin.AndroidX.RecyclerView):
// AndroidX.RecyclerView.Widget. Laying out, scrolling and touch need a device.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>
    /// A bound holder reports a position in AndroidX; here AdapterPosition always gives -1.
    /// </summary>
    public class RecyclerView : ViewGroup
    {
        private readonly List<ItemDecoration> decorations = new List<ItemDecoration>();
        private Adapter adapter;
        private LayoutManager layout;
        private int itemViewCacheSize;

        public RecyclerView(Context context) : base(context)
        {
        }

        public void SetAdapter(Adapter adapter) => this.adapter = adapter;

        public void SetLayoutManager(LayoutManager layout) => this.layout = layout;

        public LayoutManager GetLayoutManager() => layout;

        /// <summary>
        /// Only stored here and never read; AndroidX's RecyclerView keeps up to that many
        /// off-screen item views for reuse.
        /// </summary>
        public void SetItemViewCacheSize(int size) => itemViewCacheSize = size;

        /// <summary>
        /// Kept in the list but never drawn here, where AndroidX draws each decoration around the
        /// items.
        /// </summary>
        public void AddItemDecoration(ItemDecoration decor) => decorations.Add(decor);

        /// <summary>
        /// The Notify methods tell an attached RecyclerView to rebind; with none laid out here,
        /// there is nothing to tell.
        /// </summary>
        public abstract class Adapter : Java.Lang.Object
        {
            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public void NotifyDataSetChanged()
            {
            }

            public void NotifyItemChanged(int position)
            {
            }

            public void NotifyItemInserted(int position)
            {
            }

            public void NotifyItemRemoved(int position)
            {
            }

            public void NotifyItemMoved(int fromPosition, int toPosition)
            {
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }

            // Only a RecyclerView's layout binds a holder to a position; until then it has none (-1).
            public int AdapterPosition => -1;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            /// <summary>
            /// Throws here, while AndroidX returns the manager's saved state (null from the base
            /// class).
            /// </summary>
            public IParcelable OnSaveInstanceState() => throw StandIn.Unsupported("LayoutManager.OnSaveInstanceState");

            public void OnRestoreInstanceState(IParcelable state) => throw StandIn.Unsupported("LayoutManager.OnRestoreInstanceState");
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        private readonly Context context;

        public LinearLayoutManager(Context context)
        {
            this.context = context;
        }

        /// <summary>
        /// Throws here; AndroidX scrolls the item to that offset from the list's start.
        /// </summary>
        public void ScrollToPositionWithOffset(int position, int offset) => throw StandIn.Unsupported("LinearLayoutManager.ScrollToPositionWithOffset");
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        private readonly int spanCount;

        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
            this.spanCount = spanCount;
        }
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Vertical = 1;

        private readonly int orientation;

        public DividerItemDecoration(Context context, int orientation)
        {
            this.orientation = orientation;
        }

        public Drawable Drawable { get; set; }
    }

    public class ItemTouchHelper
    {
        public const int ActionStateIdle = 0;
        public const int Up = 1;
        public const int Down = 2;

        private readonly Callback callback;
        private RecyclerView recyclerView;

        public ItemTouchHelper(Callback callback)
        {
            this.callback = callback;
        }

        /// <summary>
        /// Only stored; AndroidX also hooks the helper into the list's touch events.
        /// </summary>
        public void AttachToRecyclerView(RecyclerView recyclerView) => this.recyclerView = recyclerView;

        public void StartDrag(RecyclerView.ViewHolder viewHolder) => throw StandIn.Unsupported("ItemTouchHelper.StartDrag");

        public abstract class Callback : Java.Lang.Object
        {
            public virtual bool IsLongPressDragEnabled => true;

            public abstract bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

            public abstract void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction);

            public virtual void OnSelectedChanged(RecyclerView.ViewHolder viewHolder, int actionState)
            {
            }

            public virtual void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
            {
            }
        }

        public abstract class SimpleCallback : Callback
        {
            private readonly int dragDirs;
            private readonly int swipeDirs;

            protected SimpleCallback(int dragDirs, int swipeDirs)
            {
                this.dragDirs = dragDirs;
                this.swipeDirs = swipeDirs;
            }

            public virtual int GetDragDirs(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder) => dragDirs;
        }
    }
}
