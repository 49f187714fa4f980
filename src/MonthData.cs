using System;
using System.Collections.Generic;

namespace App.Calendar
{
    /// <summary>
    /// One slot of YearChartData: the points read for that slot and their running total. Both
    /// start out created, because LoadYear adds to them.
    /// </summary>
    class MonthData
    {
        public DateTime Date;
        public List<DataPoint> Points = new List<DataPoint>();
        public DataPoint Total = new DataPoint();
    }
}
