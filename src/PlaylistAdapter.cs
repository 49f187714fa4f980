/*
 * Shows the DisplayOptions entries stored for one column in a RecyclerView, loaded once from
 * CalendarDatabase when the adapter is built. AddItem and RemoveItem edit the in-memory list,
 * renumber every Row to match its list index, and notify the view. Each created holder gets a
 * ViewClickHandlers object that turns title clicks, thumbnail clicks and touch-downs on a second
 * image into ItemClicked, ThumbnailClicked and ItemTouched events carrying the holder's current
 * adapter position.
 */
using Android;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using System;
using System.Collections.Generic;

namespace App.Calendar
{
    internal class PlaylistAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Loads the column's links synchronously, and the database is disposed at the end of the
        /// using block. The adapter's own edits touch only the resulting list.
        /// </summary>
        public PlaylistAdapter(int column)
        {
            this.column = column;
            using (CalendarDatabase database = new CalendarDatabase(Android.App.Application.Context))
            {
                List<DisplayOptions> links;
                database.LoadLinks(column, out links);
                this.Items = links;
            }
        }

        public event EventHandler<PlaylistAdapter.ItemClickEventArgs> ItemClicked;

        public event EventHandler<PlaylistAdapter.ItemClickEventArgs> ThumbnailClicked;

        public event EventHandler<PlaylistAdapter.ItemClickEventArgs> ItemTouched;

        /// <summary>
        /// Replacing the list through the setter sends no change notification to the RecyclerView.
        /// </summary>
        public List<DisplayOptions> Items
        {
            get
            {
                return this.items;
            }
            set
            {
                this.items = value;
            }
        }

        public override int ItemCount
        {
            get
            {
                return this.Items.Count;
            }
        }

        /// <summary>
        /// Renumbers the existing rows to 0..n-1 before appending, so the new item's Row equals the
        /// old count. With three items, rows become 0, 1 and 2, and the new one gets Row 3 at
        /// position 3. Its Column is the adapter's column.
        /// </summary>
        public void AddItem(string label)
        {
            int position = this.Items.Count;
            for (int index = 0; index < this.Items.Count; index++)
            {
                this.Items[index].Row = index;
            }
            DisplayOptions item = new DisplayOptions();
            item.Column = this.column;
            item.Row = position;
            item.Label = label;
            this.Items.Add(item);
            base.NotifyItemInserted(position);
        }

        /// <summary>
        /// A negative position, such as the -1 a holder reports when it has no adapter position, is
        /// ignored, while a position at or past Count makes List.RemoveAt throw. Rows are
        /// renumbered after removal, so removing position 1 from four items leaves Rows 0, 1 and 2.
        /// </summary>
        public void RemoveItem(int position)
        {
            if (position < 0)
            {
                return;
            }
            this.Items.RemoveAt(position);
            for (int index = 0; index < this.Items.Count; index++)
            {
                this.Items[index].Row = index;
            }
            this.NotifyItemRemoved(position);
        }

        /// <summary>
        /// Builds one ViewClickHandlers per holder and wires its handlers once here rather than in
        /// OnBindViewHolder. Recycled holders therefore keep a single subscription each and learn
        /// their item only through binding.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            Android.Views.View view;
            TextView titleView;
            PlaylistAdapter.RecyclerItemViewHolder holder;
            PlaylistAdapter.ViewClickHandlers handlers;
            handlers = new PlaylistAdapter.ViewClickHandlers();
            handlers.owner = this;
            view = Android.Views.LayoutInflater.From(parent.Context).Inflate(2131493013, parent, false);
            holder = new PlaylistAdapter.RecyclerItemViewHolder(view);
            handlers.holder = holder;
            titleView = view.FindViewById<TextView>(2131296775);
            titleView.Click += new EventHandler(handlers.OnItemClick);
            holder.TitleView = titleView;
            // The thumbnail view is kept on the handlers object because ThumbnailClicked reports
            // it as the sender.
            handlers.thumbnailView = view.FindViewById<Android.Widget.ImageView>(2131296496);
            handlers.thumbnailView.Click += new EventHandler(handlers.OnThumbnailClick);
            // This second image view forwards raw touches instead of clicks, and only touch-down
            // reaches listeners.
            view.FindViewById<Android.Widget.ImageView>(2131296497).Touch += new EventHandler<Android.Views.View.TouchEventArgs>(handlers.OnItemTouch);
            return holder;
        }

        /// <summary>
        /// Stores the bound DisplayOptions on the holder so event listeners can reach the item
        /// through Holder.Item.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            PlaylistAdapter.RecyclerItemViewHolder holder = viewHolder as PlaylistAdapter.RecyclerItemViewHolder;
            holder.TitleView.Text = this.Items[position].Label;
            holder.Item = this.Items[position];
        }

        /// <summary>
        /// The column whose links were loaded, which AddItem stamps onto each new item.
        /// </summary>
        private int column;

        private List<DisplayOptions> items;

        internal class RecyclerItemViewHolder : RecyclerView.ViewHolder
        {
            public RecyclerItemViewHolder(Android.Views.View itemView) : base(itemView)
            {
            }

            public TextView TitleView
            {
                get
                {
                    return this.titleView;
                }
                set
                {
                    this.titleView = value;
                }
            }

            public DisplayOptions Item
            {
                get
                {
                    return this.item;
                }
                set
                {
                    this.item = value;
                }
            }

            private Android.Widget.TextView titleView;

            private DisplayOptions item;
        }

        internal class ItemClickEventArgs : EventArgs
        {
            public int Position
            {
                get
                {
                    return this.position;
                }
                set
                {
                    this.position = value;
                }
            }

            public PlaylistAdapter.RecyclerItemViewHolder Holder
            {
                get
                {
                    return this.holder;
                }
                set
                {
                    this.holder = value;
                }
            }

            private int position;

            private PlaylistAdapter.RecyclerItemViewHolder holder;
        }

        /// <summary>
        /// Positions are read from AdapterPosition when an event fires rather than captured at bind
        /// time, so they stay current after inserts and removals shift the holder.
        /// </summary>
        private sealed class ViewClickHandlers
        {
            internal void OnItemClick(object sender, EventArgs e)
            {
                EventHandler<PlaylistAdapter.ItemClickEventArgs> eventHandler = this.owner.ItemClicked;
                if (eventHandler == null)
                {
                    return;
                }
                // ItemClicked and ItemTouched pass the adapter as sender, while ThumbnailClicked
                // passes the thumbnail view.
                eventHandler(this.owner, new PlaylistAdapter.ItemClickEventArgs
                {
                    Position = this.holder.AdapterPosition,
                    Holder = this.holder
                });
            }

            internal void OnThumbnailClick(object sender, EventArgs e)
            {
                EventHandler<PlaylistAdapter.ItemClickEventArgs> eventHandler = this.owner.ThumbnailClicked;
                if (eventHandler == null)
                {
                    return;
                }
                eventHandler(this.thumbnailView, new PlaylistAdapter.ItemClickEventArgs
                {
                    Position = this.holder.AdapterPosition,
                    Holder = this.holder
                });
            }

            internal void OnItemTouch(object sender, Android.Views.View.TouchEventArgs e)
            {
                // Only the Down action raises ItemTouched, and moves, ups and cancels raise
                // nothing.
                if (e.Event.ActionMasked == Android.Views.MotionEventActions.Down)
                {
                    EventHandler<PlaylistAdapter.ItemClickEventArgs> eventHandler = this.owner.ItemTouched;
                    if (eventHandler == null)
                    {
                        return;
                    }
                    eventHandler(this.owner, new PlaylistAdapter.ItemClickEventArgs
                    {
                        Position = this.holder.AdapterPosition,
                        Holder = this.holder
                    });
                }
            }

            public PlaylistAdapter owner;

            public PlaylistAdapter.RecyclerItemViewHolder holder;

            public Android.Widget.ImageView thumbnailView;
        }
    }
}
