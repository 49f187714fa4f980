/*
 * Draws stacked bars on an Android view. Callers add BarGroup objects, each holding BarSegment
 * entries with parallel lists of values and colors, and OnDraw paints them. The y scale runs from
 * the lowest sum of negative values to the highest sum of positive values among visible segments.
 * Every bar starts at the y position of value zero, held in base_plot. Positive values stack
 * upward from there in list order and negative values stack downward in a second pass, each piece
 * in its own color. A dashed zero line with a label appears only when some negative stack exists.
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
    class StackedBarChartView : View
    {
        /// <summary> プロットする座標リスト </summary>
        List<BarGroup> plot_points = new List<BarGroup>();
        public StackedBarChartView(Context context) : base(context) { }
        public StackedBarChartView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Only this three-argument constructor sets the white background; the other two keep the
        /// default background.
        /// </summary>
        public StackedBarChartView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { SetBackgroundColor(Color.White); }
        /// <summary>
        /// Groups are drawn in the order added, so later bars cover earlier ones at the same
        /// position.
        /// </summary>
        public void AddGroup(BarGroup point) { plot_points.Add(point); }

        /// <summary> 描画処理 </summary>
        protected override void OnDraw(Canvas canvas)
        {
            // グラフの最大値
            float GraphMaxValue = 0f;

            // グラフの最小値
            float GraphMinValue = 0f;

            // 並び順の最大値
            int MaxOrder = 0;

            // Each group needs a visible segment here, because MaxPositiveStack and
            // MinNegativeStack take Max and Min over visible segments. An empty sum is 0, so the
            // max is never below 0 and the min never above 0, which keeps zero inside the scale.
            if (plot_points.Count > 0)
            {
                GraphMaxValue = plot_points.Max(point => point.MaxPositiveStack);
                GraphMinValue = plot_points.Min(point => point.MinNegativeStack);
                // MaxOrder is appended after the table entry to form the number format for both
                // axis labels.
                MaxOrder = plot_points.Max(point => point.Order);
            }

            // グラフの間隔
            float GraphStep = GraphMaxValue - GraphMinValue;

            // 縦方向のマージン(上部)
            float height_margin_top = canvas.Height / 8f;

            // 縦方向のマージン(下部)
            float height_margin_bottom = height_margin_top + DensityConverter.ToPixels(10);

            // グラフの高さ
            float graph_height = canvas.Height - height_margin_top - height_margin_bottom;

            //縦横比
            // With every value 0 the step is zero, and so is the ratio.
            float GraphRatio = GraphStep == 0 ? 0 : graph_height / GraphStep;

            // プロット座標の基準位置
            float base_plot = height_margin_top + GraphRatio * (GraphStep + GraphMinValue);

            // base_plot above equals top + ratio × max, the y of value 0. With max 30, min −10 and
            // a 200 pixel graph, the step is 40, the ratio 5, and zero sits 150 pixels below the
            // top line. This Paint is shared by every later step.
            Paint paint_base = new Paint();

            // 文字表示領域の計算用
            Rect text_rect = new Rect();

            // 月の数字の表示
            paint_base.TextSize = DensityConverter.ToPixels(11);
            paint_base.Color = Color.DarkGray;

            // y軸の最大値表示
            string max_text = GraphMaxValue.ToString(StringTable.Get(40491) + MaxOrder.ToString());

            // The max label is measured before drawing so it can be centred on the top line by
            // half its height.
            paint_base.GetTextBounds(max_text, 0, max_text.Length, text_rect);
            canvas.DrawText(max_text, DensityConverter.ToPixels(3), height_margin_top + text_rect.Height() / 2f, paint_base);

            //y軸の最小値表示
            int max_text_width = text_rect.Width();
            // The max label's width was saved just before this, because measuring the min label
            // overwrites text_rect.
            string min_text = GraphMinValue.ToString(StringTable.Get(40491) + MaxOrder.ToString());

            paint_base.GetTextBounds(min_text, 0, min_text.Length, text_rect);
            canvas.DrawText(min_text, DensityConverter.ToPixels(3), canvas.Height - height_margin_bottom + text_rect.Height() / 2f, paint_base);

            //最大値と最小値の表示の最適サイズ算出
            int y_text_maximum_width = Math.Max(max_text_width, text_rect.Width());
            // The gutter and the right margin are both the wider label plus 8 units, centring the
            // bar area horizontally.
            float y_text_width = y_text_maximum_width + DensityConverter.ToPixels(8);
            float right_margin = y_text_maximum_width + DensityConverter.ToPixels(8);

            // This 1 unit stroke also draws the dashes of the zero line.
            paint_base.StrokeWidth = DensityConverter.ToPixels(1);

            // 上端の線
            canvas.DrawLine(y_text_width, height_margin_top, canvas.Width, height_margin_top, paint_base);

            //x軸
            canvas.DrawLine(y_text_width, canvas.Height - height_margin_bottom, canvas.Width, canvas.Height - height_margin_bottom, paint_base);

            // マイナスがある時だけ基準線を表示する
            if (GraphMinValue < 0)
            {
                // 破線用(x軸)
                int dot_max_width = (int)(canvas.Width - y_text_width);

                // 破線用(x軸)
                int dot_length = DensityConverter.ToPixels(2);

                // 破線描画
                for (int i = 0; i < dot_max_width; i += dot_length)
                {
                    // Every other step is drawn, which leaves gaps between segments of the zero
                    // line.
                    if ((i / dot_length) % 2 == 0)
                    {
                        // With dot_length 4, pieces cover 0–4, 8–12, 16–20 and so on from the
                        // gutter. The last piece may end past the view's right edge, where the
                        // canvas clips it.
                        canvas.DrawLine(y_text_width + i, base_plot, y_text_width + i + dot_length, base_plot, paint_base);
                    }
                }
                // The string-table label is drawn 2 units into the chart and 3 units above the
                // zero line.
                canvas.DrawText(StringTable.Get(40409), y_text_width + DensityConverter.ToPixels(2), base_plot - DensityConverter.ToPixels(3), paint_base);
            }

            // 横方向を12等分割
            float month_width = (canvas.Width - y_text_width - right_margin) / 12f;

            // Month label i is centred at the chart's left edge plus i month widths, matching bars
            // whose Position is i.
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

            // 棒の太さ
            paint_base.StrokeWidth = DensityConverter.ToPixels(10);

            // 座標軸の描画処理
            foreach (BarGroup plot_point in plot_points)
            {
                // Within a group, segments are drawn in insertion order.
                foreach (BarSegment segment in plot_point.segments)
                {
                    if (segment.IsVisible)
                    {
                        // プロット座標の基準X位置
                        float sx = y_text_width + segment.Position * month_width;

                        // プロット座標の終端X位置
                        float ex = y_text_width + segment.Position * month_width;

                        // プロット座標の基準Y位置
                        float sy = base_plot;

                        // プラスの値は上に積み上げる
                        for (int i = 0; i < segment.Values.Count; i++)
                        {
                            // Canvas y grows downward, so a positive value moves the end up by
                            // value × ratio. With ratio 5 and values [4, −2, 6], the first piece
                            // runs from base to base − 20 and the next from base − 20 to base −
                            // 50, each starting at the previous end.
                            if (segment.Values[i] > 0)
                            {
                                // 座標軸の描画色
                                paint_base.Color = segment.Colors[i];

                                float ey = -segment.Values[i] * GraphRatio;
                                ey += sy;

                                canvas.DrawLine(sx, sy, ex, ey, paint_base);
                                sy = ey;
                            }
                        }

                        // Restarting at the zero line makes negatives stack downward from zero
                        // rather than from the top of the positive stack.
                        sy = base_plot;

                        // マイナスの値は下に積み上げる
                        for (int i = 0; i < segment.Values.Count; i++)
                        {
                            // Zero values are skipped by both passes. Colors[i] is read only for
                            // nonzero values, so Colors must reach every such index. In the
                            // example, −2 draws from base down to base + 10.
                            if (segment.Values[i] < 0)
                            {
                                // 座標軸の描画色
                                paint_base.Color = segment.Colors[i];

                                // Negating a negative value gives a positive offset, which moves
                                // the end downward on the canvas.
                                float ey = -segment.Values[i] * GraphRatio;
                                ey += sy;

                                canvas.DrawLine(sx, sy, ex, ey, paint_base);
                                sy = ey;
                            }
                        }
                    }
                }
            }
            // The Paint is released only after all bars are drawn.
            paint_base.Dispose();
        }

        /// <summary> 棒グラフの1本分 </summary>
        internal class BarSegment
        {
            // 表示するか
            public bool IsVisible;

            // 横方向の位置
            public float Position;

            // 積み上げる値
            public List<float> Values;

            // 値ごとの描画色
            public List<Color> Colors;

            /// <summary> 棒グラフの1本分を作成 </summary>
            public BarSegment(bool isVisible, float position, List<float> values, List<Color> colors)
            {
                // The lists are kept by reference, so changes the caller makes to them show on the
                // next draw.
                this.IsVisible = isVisible;
                this.Position = position;
                this.Values = values;
                this.Colors = colors;
            }
        }

        /// <summary> リスト化した棒グラフの最大値と最小値を求める </summary>
        internal class BarGroup
        {
            // 並び順
            public int Order;

            // プラスの積み上げの最大値
            public float MaxPositiveStack
            {
                get
                {
                    // For values [4, −2, 6] a segment contributes 10; the group returns the
                    // largest such sum over visible segments and throws if none is visible.
                    return segments.Where(x => x.IsVisible).Select(x => x.Values.Where(y => y > 0).Sum()).Max();
                }
            }

            // マイナスの積み上げの最小値
            public float MinNegativeStack
            {
                get
                {
                    // For the same values this gives −2; a segment with no negatives contributes
                    // 0.
                    return segments.Where(x => x.IsVisible).Select(x => x.Values.Where(y => y < 0).Sum()).Min();
                }
            }

            // 棒グラフを追加
            public void AddSegment(bool isVisible, float position, List<float> values, List<Color> colors)
            {
                // Segments keep insertion order, which is also their drawing order.
                segments.Add(new BarSegment(isVisible, position, values, colors));
            }

            // 棒グラフのリスト
            public List<BarSegment> segments = new List<BarSegment>();

            public BarGroup() { }
        }
    }
}
