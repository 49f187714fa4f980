/*
 * Draws candle-style price marks on an Android view. Callers add CandleGroup objects through
 * AddCandle, each holding PriceRange entries, and OnDraw turns them into lines. OnDraw first
 * scales the y axis between the highest and lowest visible open or close values. It labels the top
 * and bottom values in a left gutter sized to fit those labels, and writes the numbers 1 to 12
 * below the x axis. Each visible range is then drawn at its Index in twelfths of the chart width
 * as a vertical line from open to close, with short ticks at both ends in its group's color.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using Math = System.Math;

namespace App.Calendar
{
    class CandlestickChartView : View
    {
        public CandlestickChartView(Context context) : base(context) { }
        public CandlestickChartView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Only this three-argument constructor sets the white background; views built through the
        /// other two keep the default background.
        /// </summary>
        public CandlestickChartView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { SetBackgroundColor(Color.White); }

        /// <summary> プロットする座標リスト </summary>
        List<CandleGroup> plot_points = new List<CandleGroup>();

        /// <summary>
        /// Appends the group without sorting; groups are painted in the order added, so a later
        /// group's lines cover an earlier group's lines at the same spot.
        /// </summary>
        public void AddCandle(CandleGroup point) { plot_points.Add(point); }
        
        /// <summary> 描画処理 </summary>
        protected override void OnDraw(Canvas canvas)
        {
            // グラフの最大値
            float GraphMaxValue = 0f;

            // グラフの最小値
            float GraphMinValue = 0f;

            // 番号の最大値
            int MaxIndex = 0;

            // With no groups, the maximum, the minimum and MaxIndex all stay 0, so both labels
            // show 0 and nothing is plotted.
            if (plot_points.Count > 0)
            {
                // The scale comes from the High and Low of the groups that have a visible range,
                // because a group without one has neither. With no such group, both ends stay 0.
                List<CandleGroup> visible_points = plot_points.Where(point => point.ranges.Any(range => range.IsVisible)).ToList();
                GraphMaxValue = visible_points.Select(point => point.High).DefaultIfEmpty().Max();
                GraphMinValue = visible_points.Select(point => point.Low).DefaultIfEmpty().Min();
                // MaxIndex covers every group, visible or not, and is appended after the table
                // entry to build the number format that both axis labels share.
                MaxIndex = plot_points.Max(point => point.Index);
            }

            // グラフの間隔
            float GraphStep = GraphMaxValue - GraphMinValue;

            // 縦方向のマージン(上部)
            float height_margin_top = canvas.Height / 8f;

            // 縦方向のマージン(下部)
            float height_margin_bottom = height_margin_top + DensityConverter.ToPixels(10);

            // One Paint serves every step below, so each part sets its color, text size or stroke
            // width before drawing; it is disposed at the end of OnDraw.
            Paint paint_base = new Paint();

            // 文字表示領域の計算用
            Rect text_rect = new Rect();

            // 月の数字の表示
            paint_base.TextSize = DensityConverter.ToPixels(11);
            paint_base.Color = Color.DarkGray;

            // y軸の最大値表示
            string max_text = GraphMaxValue.ToString(StringTable.Get(40491) + MaxIndex.ToString());
            // The max label is drawn 3 units from the left edge and centred vertically on the top
            // line by adding half its measured height.
            paint_base.GetTextBounds(max_text, 0, max_text.Length, text_rect);
            canvas.DrawText(max_text, DensityConverter.ToPixels(3), height_margin_top + text_rect.Height() / 2f, paint_base);

            // y軸の最小値表示
            int max_text_width = text_rect.Width();
            // The max label's width is saved first because measuring the min label below
            // overwrites text_rect.
            string min_text = GraphMinValue.ToString(StringTable.Get(40491) + MaxIndex.ToString());
            paint_base.GetTextBounds(min_text, 0, min_text.Length, text_rect);
            // The min label is centred on the x axis line in the same way.
            canvas.DrawText(min_text, DensityConverter.ToPixels(3), canvas.Height - height_margin_bottom + text_rect.Height() / 2f, paint_base);

            // 最大値と最小値の表示の最適サイズ算出
            int y_text_maximum_width = Math.Max(max_text_width, text_rect.Width());
            // The left gutter and the right margin are both the wider label plus 8 units, so the
            // plotting area sits centred between them.
            float y_text_width = y_text_maximum_width + DensityConverter.ToPixels(8);
            float right_margin = y_text_maximum_width + DensityConverter.ToPixels(8);

            // Axis lines are 1 unit wide and run from the gutter to the full view width, past the
            // right margin.
            paint_base.StrokeWidth = DensityConverter.ToPixels(1);

            // 上端の線
            canvas.DrawLine(y_text_width, height_margin_top, canvas.Width, height_margin_top, paint_base);

            // x軸
            canvas.DrawLine(y_text_width, canvas.Height - height_margin_bottom, canvas.Width, canvas.Height - height_margin_bottom, paint_base);

            // グラフの幅
            float chart_width = canvas.Width - y_text_width - right_margin;

            // グラフの高さ
            float graph_height = canvas.Height - height_margin_top - height_margin_bottom;

            // 横方向を12等分割
            float month_width = chart_width / 12f;

            // 縦横比
            // Equal values give a zero step, and then every end sits on the x axis.
            float GraphRatio = GraphStep == 0 ? 0 : graph_height / GraphStep;

            // Label i is centred at the chart's left edge plus i month widths, which is where a
            // range with Index i is plotted; position 0 gets no label.
            for (int i = 1; i <= 12; i++)
            {
                // 数値を文字列化
                string tmp = i.ToString();
                // 表示領域を計算
                paint_base.GetTextBounds(tmp, 0, tmp.Length, text_rect);
                // 月の数字を表示する
                canvas.DrawText(tmp, y_text_width + month_width * i - text_rect.Width() / 2, graph_height + height_margin_top + text_rect.Height() + DensityConverter.ToPixels(7), paint_base);
            }

            // アンチエイリアス
            paint_base.AntiAlias = true;

            // 座標の描画処理
            foreach (CandleGroup plot_point in plot_points)
            {
                // Hidden ranges stay in the group but are neither drawn nor counted by High and
                // Low.
                foreach (PriceRange range in plot_point.ranges)
                {
                    // A value v maps to top margin + graph height − (v − min) × ratio. With min
                    // 10, max 30 and a 200 pixel graph, the ratio is 10 and v = 20 lands 100
                    // pixels below the top line. Start and end share one x, so the stem is
                    // vertical.
                    if (range.IsVisible)
                    {
                        // 座標の描画色
                        paint_base.Color = plot_point.Color;

                        // 横方向(始値)
                        float px = y_text_width + range.Index * month_width;

                        // 縦方向(始値)
                        float py = height_margin_top + (graph_height - (range.Open - GraphMinValue) * GraphRatio);

                        // 横方向(終値)
                        float ex = y_text_width + range.Index * month_width;

                        // 縦方向(終値)
                        float ey = height_margin_top + (graph_height - (range.Close - GraphMinValue) * GraphRatio);

                        // 線の太さ(縦線)
                        paint_base.StrokeWidth = DensityConverter.ToPixels(2);

                        // 座標(縦線)
                        canvas.DrawLine(px, py, ex, ey, paint_base);

                        // 線の太さ(横線)
                        paint_base.StrokeWidth = DensityConverter.ToPixels(3);

                        // 始値の横線
                        canvas.DrawLine(px - DensityConverter.ToPixels(5), py, px + DensityConverter.ToPixels(5), py, paint_base);

                        // 終値の横線
                        canvas.DrawLine(px - DensityConverter.ToPixels(5), ey, px + DensityConverter.ToPixels(5), ey, paint_base);
                    }
                }
            }
            // The Paint is released only after every range has been drawn with it.
            paint_base.Dispose();
        }

        /// <summary> 座標用 </summary>
        internal class PriceRange
        {
            // 表示するか
            public bool IsVisible;

            // 横方向の位置
            public float Index;

            // 始値
            public float Open;

            // 終値
            public float Close;

            /// <summary> 座標 </summary>
            public PriceRange(bool isVisible, float index, float open, float close)
            {
                this.IsVisible = isVisible;
                this.Index = index;
                this.Open = open;
                this.Close = close;
            }
        }

        /// <summary> 座標の最小と最大 </summary>
        internal class CandleGroup
        {
            // 描画色
            public Color Color;

            // 番号
            public int Index;

            // 最大
            public float High
            {
                // Returns the larger of open and close over visible ranges only. Max throws on an
                // empty sequence, which is why OnDraw reads this only for groups with a visible
                // range. For ranges (5, 8) and (9, 3), High is 9.
                get { return ranges.Where(x => x.IsVisible).Select(x => Math.Max(x.Open, x.Close)).Max(); }
            }

            // 最小
            public float Low
            {
                // For the same ranges (5, 8) and (9, 3), Low is 3; the same visible-range
                // precondition applies.
                get { return ranges.Where(x => x.IsVisible).Select(x => Math.Min(x.Open, x.Close)).Min(); }
            }

            // 追加処理
            public void AddRange(bool isVisible, float index, float open, float close)
            {
                // Ranges keep their insertion order, which is also their drawing order within the
                // group.
                ranges.Add(new PriceRange(isVisible, index, open, close));
            }

            // 座標
            public List<PriceRange> ranges = new List<PriceRange>();

            public CandleGroup() { }
        }
    }
}
