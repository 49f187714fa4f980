/*
 * Shows one loaded series for one year as a month list plus a chart placed in a frame holder.
 * NewInstance packs a date and a series position into the arguments bundle. OnCreate reads them
 * back, finds the matching style, loads the year's data and gives it to the month adapter.
 * OnCreateView builds the list and draws the chart that suits the style's mode. RefreshSelection
 * repeats the lookup, load and redraw after the series changes, and the list's scroll state is
 * saved and restored through its layout manager.
 */
namespace App.Calendar {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Android.Content;
    using Android.OS;
    using Android.Views;
    using Android.Widget;

    using AndroidX.Fragment.App;
    using AndroidX.RecyclerView.Widget;

    using Color = Android.Graphics.Color;

    class CalendarFragment : Fragment {

        /// <summary>
        /// Bundle keys: the key named Calendar carries the series position rather than a date, and
        /// RecyclerView keys the saved layout-manager state.
        /// </summary>
        const string SelectedMonth = "SelectedMonth";
        const string Calendar = "Calendar";
        const string RecyclerView = "RecyclerView";

        MonthAdapter recyclerAdapter;
        View contentView;
        RecyclerView recyclerView;
        LinearLayoutManager layoutManager;
        FrameLayout chartHolder;

        View chartView;

        DateTime mDate;
        int mPosition;

        SeriesStyle data;
        YearChartData chartData;

        /// <summary>
        /// The date travels as Ticks and is rebuilt with the DateTime(long) constructor in
        /// OnCreate, so its Kind comes back as Unspecified.
        /// </summary>
        public static CalendarFragment NewInstance(DateTime date, int position) {
            CalendarFragment frag = new CalendarFragment();
            Bundle b = new Bundle();
            b.PutLong(SelectedMonth, date.Ticks);
            b.PutInt(Calendar, position);
            frag.Arguments = b;
            return frag;
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            // time
            mDate = new DateTime(this.Arguments.GetLong(SelectedMonth));
            // days
            mPosition = this.Arguments.GetInt(Calendar);

            // Single throws unless exactly one loaded series has Position equal to mPosition; the same
            // lookup runs again in RefreshSelection.
            this.data = MainApplication.Instance.LoadedStyles.Single(i => i.Position == this.mPosition);

            // The adapter is built here, before any view exists, so that OnCreateView can attach
            // it and RefreshSelection can refill it later.
            recyclerAdapter = new MonthAdapter(mPosition);
            recyclerAdapter.StartDate = mDate;

            // This must follow the style lookup, because LoadChartData reads data.Mode.
            LoadChartData();

            recyclerAdapter.Months = this.chartData;
        }

        public override void OnDestroy() {
            base.OnDestroy();
        }

        public override void OnResume() {
            base.OnResume();
        }

        public override void OnSaveInstanceState(Bundle outState) {
            base.OnSaveInstanceState(outState);
            // Stores the list's scroll position under the RecyclerView key so that
            // OnViewStateRestored can hand it back to the layout manager.
            outState.PutParcelable(RecyclerView, recyclerView.GetLayoutManager().OnSaveInstanceState());
        }

        public override void OnViewStateRestored(Bundle savedInstanceState) {
            {
                IParcelable listState = default;
                // On a first creation there is no saved bundle, so the list keeps its default
                // position.
                if (savedInstanceState != null) {
                    listState = savedInstanceState.GetParcelable(RecyclerView) as IParcelable;
                    if (listState != null) {
                        recyclerView.GetLayoutManager().OnRestoreInstanceState(listState);
                    }
                }
            }
            base.OnViewStateRestored(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            contentView = inflater.Inflate(2131493003, container, false);
            recyclerView = contentView.FindViewById<RecyclerView>(2131296659);
            recyclerView.SetAdapter(recyclerAdapter);
            chartHolder = contentView.FindViewById<FrameLayout>(2131296468);
            layoutManager = new LinearLayoutManager(base.Context);
            recyclerView.SetLayoutManager(layoutManager);
            DividerItemDecoration dividerItemDecoration = new DividerItemDecoration(base.Context, DividerItemDecoration.Vertical);
            dividerItemDecoration.Drawable = AndroidX.Core.Content.ContextCompat.GetDrawable(base.Activity, 2131230869);
            recyclerView.AddItemDecoration(dividerItemDecoration);
            // The chart can only be drawn now, because chartHolder is set just above.
            UpdateChartData();
            return contentView;
        }

        public override void OnActivityCreated(Bundle savedInstanceState) {
            base.OnActivityCreated(savedInstanceState);
        }

        /// <summary>
        /// Re-reads the style because its Mode may have changed, rebuilds the data and redraws. The
        /// chart step uses chartHolder, so this needs OnCreateView to have run.
        /// </summary>
        public void RefreshSelection() {
            this.data = MainApplication.Instance.LoadedStyles.Single(i => i.Position == this.mPosition);
            LoadChartData();
            recyclerAdapter.Months = this.chartData;
            recyclerAdapter.NotifyDataSetChanged();
            UpdateChartData();
        }

        /// <summary>
        /// Each call replaces chartData with a fresh YearChartData, so the adapter and chart never
        /// see partly reloaded data.
        /// </summary>
        void LoadChartData() {
            this.chartData = new YearChartData();
            this.chartData.LoadYear(this.data.Mode, this.mPosition, this.mDate.Year, -1);
        }

        void UpdateChartData() {
            // A mode other than these three leaves the holder and chartView as they were.
            switch (this.data.Mode) {
                case CalendarKind.Sum: {
                        this.renderStackedBarChart();
                        break;
                    }
                case CalendarKind.Value: {
                        this.renderSeriesChart();
                        break;
                    }
                case CalendarKind.Range: {
                        this.renderCandlestickChart();
                        break;
                    }
            }
        }

        void renderStackedBarChart() {
            // The first RemoveAllViews call already empties the holder and later passes change
            // nothing, so the net effect is a cleared holder.
            int holderCount = chartHolder.ChildCount;
            for (int i = 0; i < holderCount; i++) {
                chartHolder.RemoveAllViews();
            }

            StackedBarChartView chart = new StackedBarChartView(Context);
            chart.SetBackgroundColor(Color.White);
            chart.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            // Months[0] serves as the reference month: its Total count sets each group's Order,
            // while the loop draws only indices 1 to 12, so Months must hold at least 13 entries.
            MonthData first = this.chartData.Months[0];

            // n is both the index into Months and the month number used as the bar's x position,
            // from 1 to 12.
            for (int n = 1; n <= 12; n++) {
                StackedBarChartView.BarGroup group = new StackedBarChartView.BarGroup();
                MonthData month = this.chartData.Months[n];
                List<float> lineData = new List<float>();
                List<Color> lineColors = new List<Color>();
                // Each point's Maximum becomes one segment height, and the colour list is filled
                // in the same order so heights and colours line up.
                month.Points.ForEach(
                    d => {
                        lineData.Add((float)d.Maximum);
                        lineColors.Add(d.Color);
                    });
                group.AddSegment(true, n, lineData, lineColors);
                // Every group gets the same Order, taken from the reference month's Total count.
                group.Order = first.Total.Count;
                chart.AddGroup(group);
            }

            chartView = chart;
            chartHolder.AddView(chartView);
        }

        void renderSeriesChart() {
            int holderCount = chartHolder.ChildCount;
            for (int i = 0; i < holderCount; i++) {
                chartHolder.RemoveAllViews();
            }

            ChartView chart = new ChartView(Context);
            chart.SetBackgroundColor(Color.White);
            chart.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            MonthData first = this.chartData.Months[0];

            // One series is built for each point in Months[0], matched by Key across months 1 to
            // 12.
            for (int index = 0; index < first.Points.Count; index++) {
                ChartView.DataSeries series = new ChartView.DataSeries();
                for (int j = 1; j <= 12; j++) {
                    MonthData month = this.chartData.Months[j];
                    int found = -1;
                    // SingleOrDefault throws if two points in one month share the key. When none
                    // match, found stays -1.
                    Pair<int, DataPoint> match = month.Points
                        .Select((d, pos) => new Pair<int, DataPoint>(pos, d))
                        .Where(p => p.Second.Key.Equals(first.Points[index].Key))
                        .SingleOrDefault();
                    if (match != null) {
                        found = match.First;
                    }
                    // For example, if Months[0] holds keys A and B and March has no B, series B
                    // gets AddPoint(false, 3, 0) for March, a placeholder flagged false, while A
                    // plots March's Maximum.
                    if (found >= 0) {
                        series.AddPoint(true, j, (float)month.Points[found].Maximum);
                    } else {
                        series.AddPoint(false, j, 0f);
                    }
                }

                // Colour and Order come from the reference month, so a series keeps one colour
                // across all twelve months.
                series.Color = first.Points[index].Color;
                series.Order = first.Total.Count;
                chart.AddSeries(series);
            }

            chartView = chart;
            chartHolder.AddView(chartView);
        }

        void renderCandlestickChart() {
            int holderCount = chartHolder.ChildCount;
            for (int i = 0; i < holderCount; i++) {
                chartHolder.RemoveAllViews();
            }

            CandlestickChartView chart = new CandlestickChartView(Context);
            chart.SetBackgroundColor(Color.White);
            chart.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            MonthData first = this.chartData.Months[0];

            // Uses the same Key matching as renderSeriesChart, but builds one candle group per
            // reference point.
            for (int index = 0; index < first.Points.Count; index++) {
                CandlestickChartView.CandleGroup candle = new CandlestickChartView.CandleGroup();
                for (int j = 1; j <= 12; j++) {
                    MonthData month = this.chartData.Months[j];
                    int found = -1;
                    Pair<int, DataPoint> match = month.Points
                        .Select((d, pos) => new Pair<int, DataPoint>(pos, d))
                        .Where(p => p.Second.Key.Equals(first.Points[index].Key))
                        .SingleOrDefault();
                    if (match != null) {
                        found = match.First;
                    }
                    if (found >= 0) {
                        // Each matched month contributes a Maximum and Minimum pair. An unmatched
                        // month adds a range flagged false at 0 to 0.
                        candle.AddRange(true, j, (float)month.Points[found].Maximum, (float)month.Points[found].Minimum);
                    } else {
                        candle.AddRange(false, j, 0f, 0f);
                    }
                }

                candle.Color = first.Points[index].Color;
                // Index is set to the reference month's Total count for every candle group, so all
                // groups share the same value.
                candle.Index = first.Total.Count;
                chart.AddCandle(candle);
            }

            chartView = chart;
            chartHolder.AddView(chartView);
        }

    }
}
