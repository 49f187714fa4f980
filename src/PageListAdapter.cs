/*
 * Lists the styles held in the application-wide LoadedStyles list as rows, each showing a
 * description and a color, and turns taps and drag-handle presses into events. OnCreateViewHolder
 * inflates a row and wires its three interactive views once. OnBindViewHolder fills in the text
 * and color for a position. Every event reads the holder's adapter position when it fires, so
 * handlers get the row's current place in the list.
 */
using System;
using System.Collections.Generic;

using Android.Graphics;
using Android.Views;
using Android.Widget;

using AndroidX.RecyclerView.Widget;

namespace App.Calendar
{
    class PageListAdapter : RecyclerView.Adapter
    {
        public event EventHandler<ItemEventArgs> ItemSelected;
        public event EventHandler<ItemEventArgs> ItemTouched;
        /// <summary>
        /// Not a copy: every access reads the shared list, so changes to LoadedStyles show up in
        /// ItemCount and in later binds.
        /// </summary>
        public List<SeriesStyle> Items { get { return MainApplication.Instance.LoadedStyles; } }
        public override int ItemCount => Items.Count;

        public SeriesStyle GetItem(int position)
        {
            return Items[position];
        }

        // Create new views (invoked by the layout manager)
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Create a new view, which defines the UI of the list item
            View itemView = LayoutInflater.From(parent.Context).
                        Inflate(Resource.Layout.catitem, parent, false);

            TextView titleView = itemView.FindViewById<TextView>(Resource.Id.title);
            TextView catColor = itemView.FindViewById<TextView>(Resource.Id.catColor);
            ImageView deleteImg = itemView.FindViewById<ImageView>(Resource.Id.deleteImg);
            ImageView dragImg = itemView.FindViewById<ImageView>(Resource.Id.dragImg);

            // Subtitle holds the color strip and Icon holds the delete image; dragImg is
            // referenced only through its touch handler.
            var vh = new ItemViewHolder(itemView) { TitleLabel = titleView, Subtitle = catColor, Icon = deleteImg };

            // The delete image and the title raise the same event with identical arguments, so a
            // handler cannot tell which of the two was tapped.
            deleteImg.Click += (sender, e) =>
            {
                if (ItemSelected != null)
                {
                    ItemSelected(this, new ItemEventArgs { Position = vh.AdapterPosition, Holder = vh });
                }
            };

            titleView.Click += (sender, e) =>
            {
                if (ItemSelected != null)
                {
                    ItemSelected(this, new ItemEventArgs { Position = vh.AdapterPosition, Holder = vh });
                }
            };

            dragImg.Touch += (sender, e) =>
            {
                // Only the initial press raises ItemTouched; moves and releases on the handle
                // raise nothing.
                if (e.Event.ActionMasked == MotionEventActions.Down)
                {
                    if (ItemTouched != null)
                    {
                        ItemTouched(this, new ItemEventArgs { Position = vh.AdapterPosition, Holder = vh });
                    }
                }
            };
            // Create a ViewHolder to find and hold these view references
            return vh;
        }

        // Replace the contents of a view (invoked by the layout manager)
        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var holder = viewHolder as ItemViewHolder;
            holder.TitleLabel.Text = Items[position].Description;
            // The style's color is stored as a packed int and wrapped in a Color to use as the
            // strip's background.
            holder.Subtitle.SetBackgroundColor(new Color(Items[position].Color));
        }

        // Define a simple view holder
        internal class ItemViewHolder : RecyclerView.ViewHolder
        {
            public TextView TitleLabel { get; set; }
            public TextView Subtitle { get; set; }
            public ImageView Icon { get; set; }

            public ItemViewHolder(View itemView) : base(itemView)
            {
            }
        }

        internal class ItemEventArgs : EventArgs
        {
            public int Position { get; set; }
            /// <summary>
            /// Gives handlers the row's views as well as its position.
            /// </summary>
            public ItemViewHolder Holder { get; set; }
        }
    }
}
