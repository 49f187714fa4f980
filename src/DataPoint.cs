/*
 * Holds one charted value: a label and key, a maximum and minimum, a record count and a display
 * color. New instances start with empty strings, zeros and white.
 */
namespace App.Calendar
{
    class    DataPoint
    {
        private    string label = string.Empty;
        private    string key = string.Empty;
        /// <summary>
        /// Nothing here checks that Minimum stays at or below Maximum; callers set both freely.
        /// </summary>
        private    double maximum;
        private    double minimum;
        private    int count;
        private    Android.Graphics.Color color = Android.Graphics.Color.White;

        public    string Label
        {
            get { return label; }
            set { label = value; }
        }
        public    string Key
        {
            get { return key; }
            set { key = value; }
        }
        public    double Maximum
        {
            get { return maximum; }
            set { maximum = value; }
        }
        public    double Minimum
        {
            get { return minimum; }
            set { minimum = value; }
        }
        public    int Count
        {
            get { return count; }
            set { count = value; }
        }
        public    Android.Graphics.Color Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Returns a new DataPoint with the same six property values, so setting properties on the
        /// copy leaves this instance unchanged.
        /// </summary>
        public    DataPoint Clone() {
            return new DataPoint {
                Label = Label,
                Key = Key,
                Maximum = Maximum,
                Minimum = Minimum,
                Count = Count,
                Color = Color
            };
        }
    }
}
