/*
 * Supplies a RecyclerView with round color swatches taken from one of two parallel 32-entry color
 * resource tables, and reports a tapped swatch as the Color it shows. The constructor resolves the
 * table chosen by isNight into Colors once. OnCreateViewHolder builds each swatch row and wires
 * its click, and OnBindViewHolder paints the swatch for a position. A click reads the holder's
 * current adapter position at tap time, so a reused holder reports the color it now displays.
 */
using System;
using System.Collections.Generic;

using AndroidX.RecyclerView.Widget;

using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Android.Graphics;

namespace App.Calendar
{
    class ColorAdapter : RecyclerView.Adapter
    {
        public event EventHandler<ColorEventArgs> ColorSelected;
        /// <summary>
        /// Thirty-two color resource IDs used when the constructor is not in night mode; their
        /// order becomes the order of Colors and so the order of swatches on screen.
        /// </summary>
        public static readonly int[] DefaultColorIds = new int[]
        {
            Resource.Color.mdcolor_1,
            Resource.Color.mdcolor_2,
            Resource.Color.mdcolor_13,
            Resource.Color.mdcolor_24,
            Resource.Color.mdcolor_27,
            Resource.Color.mdcolor_28,
            Resource.Color.mdcolor_29,
            Resource.Color.mdcolor_30,
            Resource.Color.mdcolor_31,

            Resource.Color.mdcolor_32,
            Resource.Color.mdcolor_3,
            Resource.Color.mdcolor_4,
            Resource.Color.mdcolor_5,
            Resource.Color.mdcolor_6,
            Resource.Color.mdcolor_7,
            Resource.Color.mdcolor_8,
            Resource.Color.mdcolor_9,
            Resource.Color.mdcolor_10,
            Resource.Color.mdcolor_11,
            Resource.Color.mdcolor_12,

            Resource.Color.mdcolor_14,
            Resource.Color.mdcolor_15,
            Resource.Color.mdcolor_16,
            Resource.Color.mdcolor_17,
            Resource.Color.mdcolor_18,
            Resource.Color.mdcolor_19,
            Resource.Color.mdcolor_20,
            Resource.Color.mdcolor_21,
            Resource.Color.mdcolor_22,
            Resource.Color.mdcolor_23,
            Resource.Color.mdcolor_25,
            Resource.Color.mdcolor_26
        };

        /// <summary>
        /// Parallel to DefaultColorIds: the same 32 entries with the same suffix sequence, so index
        /// i in one array pairs with index i in the other.
        /// </summary>
        public static readonly int[] AlternateColorIds = new int[]
        {
            Resource.Color.mdcolord_1,
            Resource.Color.mdcolord_2,
            Resource.Color.mdcolord_13,
            Resource.Color.mdcolord_24,
            Resource.Color.mdcolord_27,
            Resource.Color.mdcolord_28,
            Resource.Color.mdcolord_29,
            Resource.Color.mdcolord_30,
            Resource.Color.mdcolord_31,

            Resource.Color.mdcolord_32,
            Resource.Color.mdcolord_3,
            Resource.Color.mdcolord_4,
            Resource.Color.mdcolord_5,
            Resource.Color.mdcolord_6,
            Resource.Color.mdcolord_7,
            Resource.Color.mdcolord_8,
            Resource.Color.mdcolord_9,
            Resource.Color.mdcolord_10,
            Resource.Color.mdcolord_11,
            Resource.Color.mdcolord_12,

            Resource.Color.mdcolord_14,
            Resource.Color.mdcolord_15,
            Resource.Color.mdcolord_16,
            Resource.Color.mdcolord_17,
            Resource.Color.mdcolord_18,
            Resource.Color.mdcolord_19,
            Resource.Color.mdcolord_20,
            Resource.Color.mdcolord_21,
            Resource.Color.mdcolord_22,
            Resource.Color.mdcolord_23,
            Resource.Color.mdcolord_25,
            Resource.Color.mdcolord_26
        };

        /// <summary>
        /// Holds resolved colors, not resource IDs; the constructor fills it and the Colors setter
        /// can replace it.
        /// </summary>
        private List<Color> colors;
        public List<Color> Colors { get { return colors; } set { colors = value; } }
        /// <summary>
        /// Reads the current list on every call, so a list assigned through the setter sets the
        /// count the RecyclerView sees on its next query.
        /// </summary>
        public override int ItemCount => Colors.Count;

        public Color GetColor(int position)
        {
            // Plain list indexer: a position outside 0..Count-1 throws
            // ArgumentOutOfRangeException.
            return Colors[position];
        }

        // Constructor.
        public ColorAdapter(bool isNight)
        {
            this.Colors = new List<Color>();

            // Only one table is resolved, so the colors are fixed at construction and stay as they
            // are unless Colors is replaced.
            if (isNight)
            {
                var ids = AlternateColorIds;
                // Each ID is resolved against the application context, giving 32 Color values in
                // array order.
                foreach (var id in ids)
                    Colors.Add(new Color(ContextCompat.GetColor(Android.App.Application.Context, id)));
            }
            else
            {
                var ids = DefaultColorIds;
                foreach (var id in ids)
                    Colors.Add(new Color(ContextCompat.GetColor(Android.App.Application.Context, id)));
            }
        }

        // Create new views (called by the layout manager).
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            LinearLayout linearLayout = new LinearLayout(parent.Context);
            // The row fills the parent's width and is 40 units tall, which leaves a small margin
            // around the 35-unit swatch.
            linearLayout.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, DensityConverter.ToPixels(40), 0);
            linearLayout.Orientation = Orientation.Vertical;

            TextView swatch = new TextView(parent.Context).Apply(
            textView =>
            {
                // A square 35 by 35 swatch, centered within the vertical row.
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(DensityConverter.ToPixels(35), DensityConverter.ToPixels(35), 0)
                {
                    Gravity = GravityFlags.Center
                };
                textView.LayoutParameters = layoutParams;
            });
            linearLayout.AddView(swatch);

            // Label keeps the swatch so that binding can restyle it without searching the view
            // tree.
            var vh = new ColorViewHolder(linearLayout) { Label = swatch };
            // Attached once per holder; vh.AdapterPosition is read at tap time, so after the
            // holder is rebound the event carries the color now shown, not the one the holder was
            // created for.
            swatch.Click += (sender, e) =>
            {
                // With no subscribers the tap is ignored.
                if (ColorSelected != null)
                {
                    ColorSelected(this, new ColorEventArgs { Color = Colors[vh.AdapterPosition] });
                }
            };
            return vh;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            // Only holders made by OnCreateViewHolder reach this method, so the cast yields a
            // ColorViewHolder.
            var holder = viewHolder as ColorViewHolder;
            // A fresh drawable on every bind, so swatches never share background state.
            var background = new Android.Graphics.Drawables.GradientDrawable();
            background.SetStroke(1, new Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.gray)));
            // A radius far beyond half the 35-unit side rounds the square swatch fully into a
            // circle.
            background.SetCornerRadius(DensityConverter.ToPixels(100));
            // Color converts to its packed ARGB int for SetColor.
            background.SetColor((int)Colors[position]);
            holder.Label.Background = background;
        }

        // Define a simple view holder
        internal class ColorViewHolder : RecyclerView.ViewHolder
        {
            public TextView Label { get; set; }
            public ColorViewHolder(View itemView) : base(itemView)
            {
            }
        }

        /// <summary>
        /// Carries the chosen Color value itself rather than its position.
        /// </summary>
        internal class ColorEventArgs : EventArgs
        {
            public Color Color;
        }
    }
}
