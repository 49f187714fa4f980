/*
 * Checks how the chart types pick the values their scale is built from. Bar groups, candle groups
 * and data series each take their extremes from shown entries only. A chart whose groups or series
 * show nothing must still get past working out its scale.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Xunit;

namespace App.Calendar.Tests
{
    public class ChartScaleTests
    {
        [Fact]
        public void BarGroupStacksSumEachSignOfTheShownSegmentsOnly()
        {
            var group = new StackedBarChartView.BarGroup();
            // Each segment is its own stack: the shown ones sum to 8 and -2 (3+5, -2) and to 1 and
            // -7 (1, -4-3). Taking the largest and smallest of these gives 8 and -7, while the
            // hidden 100 and -100 count for nothing.
            group.AddSegment(true, 1, new List<float> { 3, -2, 5 }, new List<Color>());
            group.AddSegment(false, 2, new List<float> { 100, -100 }, new List<Color>());
            group.AddSegment(true, 3, new List<float> { 1, -4, -3 }, new List<Color>());

            Assert.Equal(8f, group.MaxPositiveStack);
            Assert.Equal(-7f, group.MinNegativeStack);
        }

        [Fact]
        public void CandleGroupHighAndLowTakeEitherEndOfTheShownRangesOnly()
        {
            var candle = new CandlestickChartView.CandleGroup();
            candle.AddRange(true, 1, 5, 8);
            // The ends may come in either order: 9,2 still adds 9 to the highs and 2 to the lows.
            // Across 5,8 and 9,2 that gives High 9 and Low 2, and the hidden range's 100 and -100
            // are skipped.
            candle.AddRange(true, 2, 9, 2);
            candle.AddRange(false, 3, 100, -100);

            Assert.Equal(9f, candle.High);
            Assert.Equal(2f, candle.Low);
        }

        [Fact]
        public void DataSeriesMaxAndMinSkipPointsWithoutAValue()
        {
            var series = new ChartView.DataSeries();
            series.AddPoint(true, 1, 4);
            // The points flagged false carry 50 and -50, which would set both ends if counted.
            // Only 4 and 7 are counted.
            series.AddPoint(false, 2, 50);
            series.AddPoint(false, 3, -50);
            series.AddPoint(true, 4, 7);

            Assert.Equal(7f, series.MaxValue);
            Assert.Equal(4f, series.MinValue);
        }

        [Fact]
        public void AGroupOrSeriesWithNothingShownIsLeftOutOfTheScale()
        {
            // Both candle groups and the only series show no value, so the scale has nothing to
            // take from them. The message naming Canvas.Height shows the scale step ran through
            // them without an error first.
            var candles = new Candles();
            candles.AddCandle(new CandlestickChartView.CandleGroup());
            var hidden = new CandlestickChartView.CandleGroup();
            hidden.AddRange(false, 1, 5, 8);
            candles.AddCandle(hidden);
            var lines = new Lines();
            var empty = new ChartView.DataSeries();
            empty.AddPoint(false, 1, 4);
            lines.AddSeries(empty);

            // The scale is worked out before the first use of the canvas, which needs a device here.
            Assert.StartsWith("Canvas.Height", Assert.Throws<NotSupportedException>(() => candles.Draw(new Canvas())).Message);
            Assert.StartsWith("Canvas.Height", Assert.Throws<NotSupportedException>(() => lines.Draw(new Canvas())).Message);
        }

        /// <summary>
        /// Opens the protected OnDraw to the test and is built with a null context.
        /// </summary>
        class Candles : CandlestickChartView
        {
            public Candles() : base(null) { }
            public void Draw(Canvas canvas) => OnDraw(canvas);
        }

        class Lines : ChartView
        {
            public Lines() : base(null) { }
            public void Draw(Canvas canvas) => OnDraw(canvas);
        }
    }
}
