/*
 * Draws a line chart of data series over twelve monthly steps on an Android canvas. Callers add
 * series with AddSeries, and OnDraw then finds the lowest and highest valued point over all
 * series, writes those two values as labels at the left edge, draws a rule at the top and bottom
 * of the plot, numbers the months 1 to 12 beneath it, and joins the valued points of each series
 * with colored segments and dots. The series list is the only state that AddSeries and OnDraw
 * share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace App.Calendar
{
    class ChartView : View
    {
        /// <summary>
        /// Series are drawn in list order, so a later series paints over an earlier one where they
        /// cross.
        /// </summary>
        List<DataSeries> series = new List<DataSeries>();

        public ChartView(Context context) : base(context)
        {
        }

        public ChartView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ChartView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            SetBackgroundColor(Color.White);
        }

        public void AddSeries(DataSeries item)
        {
            series.Add(item);
        }

        protected override void OnDraw(Canvas canvas)
        {
            float top, bottom;
            Paint paint;
            string label;
            Rect bounds;
            float left, right, plotHeight, stepX, scaleY;
            int month;
            string monthLabel;

            float maxValue = 0f;
            float minValue = 0f;
            int order = 0;
            // Max and Min throw on an empty sequence, so only series with a valued point set the
            // bounds, and with no series both bounds and the order stay at zero.
            if (series.Count > 0)
            {
                var valued = series.Where(val => val.Points.Any(point => point.HasValue)).ToList();
                maxValue = valued.Select(val => val.MaxValue).DefaultIfEmpty().Max();
                minValue = valued.Select(val => val.MinValue).DefaultIfEmpty().Min();
                // Order is taken over every series, including those with no valued point, and is
                // appended to the format string for both bound labels.
                order = series.Select(val => val.Order).Max();
            }

            var range = maxValue - minValue;
            // The top margin is one eighth of the canvas height, and the bottom margin adds
            // ToPixels(10) to it, which leaves room for the month numbers under the lower rule.
            top = canvas.Height / 8f;
            bottom = top + DensityConverter.ToPixels(10);
            paint = new Paint();
            bounds = new Rect();
            paint.TextSize = DensityConverter.ToPixels(11);
            paint.Color = Color.DarkGray;
            label = maxValue.ToString(StringTable.Get(40491) + order);
            paint.GetTextBounds(label, 0, label.Length, bounds);
            canvas.DrawText(label, DensityConverter.ToPixels(3), top + bounds.Height() / 2.0f, paint);
            // The width of the max label is kept so that the plot can start to the right of
            // whichever bound label is wider.
            var maxLabelWidth = bounds.Width();
            label = minValue.ToString(StringTable.Get(40491) + order);
            paint.GetTextBounds(label, 0, label.Length, bounds);
            canvas.DrawText(label, DensityConverter.ToPixels(3), canvas.Height - bottom + bounds.Height() / 2.0f, paint);
            var labelWidth = Math.Max(maxLabelWidth, bounds.Width());
            // Both insets equal the wider label plus ToPixels(8). With a 40 px label and 8 px of
            // padding, left is 48 and the plot width is the canvas width less 96.
            left = labelWidth + DensityConverter.ToPixels(8);
            right = labelWidth + DensityConverter.ToPixels(8);
            paint.StrokeWidth = DensityConverter.ToPixels(1);
            canvas.DrawLine(left, top, canvas.Width, top, paint);
            canvas.DrawLine(left, canvas.Height - bottom, canvas.Width, canvas.Height - bottom, paint);
            var plotWidth = canvas.Width - left - right;
            plotHeight = canvas.Height - top - bottom;
            // A point with X = n is drawn n steps to the right of left, so month labels 1 to 12
            // line up with X values 1 to 12, X = 12 lands at left + plotWidth, and X = 0 lands on
            // the left edge.
            stepX = plotWidth / 12f;
            // Maps the value range onto the plot height. With min 10, max 30 and height 200, one
            // unit is 10 px, and a value of 20 is drawn 100 px below top. Equal values give a zero
            // range, and then every point sits on the x axis.
            scaleY = range == 0 ? 0 : plotHeight / range;
            for (month = 1; month <= 12; month++)
            {
                monthLabel = month.ToString();
                paint.GetTextBounds(monthLabel, 0, monthLabel.Length, bounds);
                // Each month number is centered under its step, one text height plus ToPixels(7)
                // below the lower rule.
                canvas.DrawText(monthLabel, left + stepX * month - bounds.Width() / 2, plotHeight + top + bounds.Height() + DensityConverter.ToPixels(7), paint);
            }

            // Antialiasing is turned on only for the series lines and dots, so the labels and
            // rules above are drawn without it.
            paint.AntiAlias = true;
            paint.StrokeWidth = DensityConverter.ToPixels(2);
            foreach (var val in series)
            {
                DataPoint previous = null;
                int i;
                for (i = 0; i < val.Points.Count; i++)
                {
                    // Points without a value are skipped, so the line joins the valued points on
                    // either side of a gap directly instead of breaking.
                    if (!val.Points[i].HasValue)
                    {
                        continue;
                    }

                    // The first valued point is only stored, so a series with a single valued
                    // point draws nothing.
                    if (previous == null)
                    {
                        previous = val.Points[i];
                        continue;
                    }

                    paint.Color = val.Color;
                    var startX = left + previous.X * stepX;
                    // Canvas y grows downward, so the value is flipped: minValue lands on the
                    // lower rule at top + plotHeight, and maxValue lands on the top rule.
                    var startY = top + (plotHeight - (previous.Y - minValue) * scaleY);
                    var endX = left + val.Points[i].X * stepX;
                    var endY = top + (plotHeight - (val.Points[i].Y - minValue) * scaleY);
                    canvas.DrawLine(startX, startY, endX, endY, paint);
                    // Each segment draws a dot at both of its ends, so every inner point gets its
                    // dot twice.
                    canvas.DrawCircle(startX, startY, DensityConverter.ToPixels(4), paint);
                    canvas.DrawCircle(endX, endY, DensityConverter.ToPixels(4), paint);
                    previous = val.Points[i];
                }
            }

            // A new Paint is made on each draw and is released here once all drawing is done.
            paint.Dispose();
        }

        /// <summary>
        /// A point with HasValue false marks a month with no data, and its X and Y are then ignored
        /// by the drawing and by MinValue and MaxValue.
        /// </summary>
        internal class DataPoint
        {
            public bool HasValue;
            public float X;
            public float Y;

            public DataPoint(bool hasValue, float x, float y)
            {
                HasValue = hasValue;
                X = x;
                Y = y;
            }
        }

        internal class DataSeries
        {
            public List<DataPoint> Points = new List<DataPoint>();
            public Color Color;
            public int Order;
            /// <summary>
            /// Only valued points count here. With none the sequence is empty and Max throws, so
            /// OnDraw reads this only from series that have at least one valued point.
            /// </summary>
            public float MaxValue
            {
                get
                {
                    return Points.Where(val => val.HasValue).Select(val => val.Y).Max();
                }
            }
            public float MinValue
            {
                get
                {
                    return Points.Where(val => val.HasValue).Select(val => val.Y).Min();
                }
            }

            public void AddPoint(bool hasValue, float x, float y)
            {
                Points.Add(new DataPoint(hasValue, x, y));
            }
        }
    }
}
