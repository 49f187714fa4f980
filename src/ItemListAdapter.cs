/*
 * Backs an Android list of the application's loaded series styles, one row per style with a
 * checkbox and a colour label. Rows are built in GetView, and each checkbox click writes the
 * checked state into that style's IsVisible flag and then raises ItemChecked for listeners.
 */
using Android;
using Android.Widget;
using System;
using System.Collections.Generic;

namespace App.Calendar
{
    internal class ItemListAdapter : BaseAdapter
    {
        /// <summary>
        /// Raised after a row's checkbox click has already updated the style's IsVisible. The
        /// sender is the clicked CheckBox, not the adapter.
        /// </summary>
        public event EventHandler<ItemListAdapter.ItemCheckedEventArgs> ItemChecked;

        /// <summary>
        /// Returns the position itself, converted to a Java object, rather than the style. Callers
        /// that want the SeriesStyle use GetAdapterItem.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Inflates a new row on every call and does not use convertView, so each row gets its own
        /// ItemCheckState bound to the style at this position. The checkbox shows IsVisible and
        /// Description, and the label's background shows the style's Color.
        /// </summary>
        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            ItemListAdapter.ItemCheckState checkState = new ItemListAdapter.ItemCheckState();
            checkState.owner = this;
            checkState.item = this.Items[position];
            Android.Views.View view = Android.Views.LayoutInflater.From(parent.Context).Inflate(2131493007, parent, false);
            ItemListAdapter.ListItemViewHolder holder = new ItemListAdapter.ListItemViewHolder
            {
                CheckBox = view.FindViewById<Android.Widget.CheckBox>(2131296378),
                Label = view.FindViewById<Android.Widget.TextView>(2131296767)
            };
            holder.CheckBox.Click += new EventHandler(checkState.OnCheckChanged);
            holder.CheckBox.Checked = checkState.item.IsVisible;
            holder.CheckBox.Text = checkState.item.Description;
            holder.Label.SetBackgroundColor(checkState.item.Color);
            view.Tag = holder;
            return view;
        }

        /// <summary>
        /// Reads the application-wide LoadedStyles list on each access, so Count, GetView and
        /// GetAdapterItem all see that shared list's current contents and indexes.
        /// </summary>
        public List<SeriesStyle> Items
        {
            get
            {
                return MainApplication.Instance.LoadedStyles;
            }
        }

        public override int Count
        {
            get
            {
                return this.Items.Count;
            }
        }

        public SeriesStyle GetAdapterItem(int position)
        {
            return this.Items[position];
        }

        internal class ListItemViewHolder : Java.Lang.Object
        {
            public Android.Widget.CheckBox CheckBox
            {
                get
                {
                    return this.checkBox;
                }
                set
                {
                    this.checkBox = value;
                }
            }

            public Android.Widget.TextView Label
            {
                get
                {
                    return this.label;
                }
                set
                {
                    this.label = value;
                }
            }

            private Android.Widget.CheckBox checkBox;

            private Android.Widget.TextView label;
        }

        internal class ItemCheckedEventArgs : EventArgs
        {
            public SeriesStyle Item;
        }

        /// <summary>
        /// Holds per-row state that links one style to its adapter, so the click handler can update
        /// that style and raise the adapter's event.
        /// </summary>
        private sealed class ItemCheckState
        {
            public ItemCheckState() {
            }

            internal void OnCheckChanged(object sender, EventArgs e)
            {
                Android.Widget.CheckBox checkBox = (Android.Widget.CheckBox)sender;
                // Click fires after the checkbox toggles, so Checked already holds the new state.
                // The style is updated even when no listener is attached.
                this.item.IsVisible = checkBox.Checked;
                EventHandler<ItemListAdapter.ItemCheckedEventArgs> eventHandler = this.owner.ItemChecked;
                if (eventHandler == null)
                {
                    return;
                }
                eventHandler(sender, new ItemListAdapter.ItemCheckedEventArgs
                {
                    Item = this.item
                });
            }

            public SeriesStyle item;

            public ItemListAdapter owner;
        }
    }
}
