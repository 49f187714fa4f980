/*
 * Describes how one series is shown: position, name, description, color, visibility, rank, a tag
 * and a numeric mode code that can also be read and set as a CalendarKind. Clone produces a
 * separate instance with the same settings.
 */
namespace App.Calendar
{
    class    SeriesStyle
    {
        private    int position;

        public    int Position
        {
            get { return position; }
            set { position = value; }
        }
        public    string Name // 件名
        {
            get { return name; }
            set { name = value; }
        }
        public    string Description // 説明
        {
            get { return description; }
            set { description = value; }
        }
        public    Android.Graphics.Color Color // 色
        {
            get { return color; }
            set { color = value; }
        }
        public    bool IsVisible
        {
            get { return isVisible; }
            set { isVisible = value; }
        }
        public    int Rank
        {
            get { return rank; }
            set { rank = value; }
        }
        public    int ModeCode
        {
            get { return modeCode; }
            set { modeCode = value; }
        }
        public    string Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        /// <summary>
        /// Typed view over ModeCode: reading casts the stored int to CalendarKind and writing
        /// stores the enum's int, so the two properties always agree. An int with no matching enum
        /// member still casts without error.
        /// </summary>
        public    CalendarKind Mode
        {
            get { return (CalendarKind)ModeCode; }
            set { ModeCode = (int)value; }
        }

        private    string name = string.Empty;
        private    string description = string.Empty;
        private    int rank;
        private    int modeCode;
        private    string tag = string.Empty;
        private    Android.Graphics.Color color = Android.Graphics.Color.White;
        /// <summary>
        /// New styles start visible, while rank, mode code and position start at zero and the
        /// strings start empty.
        /// </summary>
        private    bool isVisible = true;

        public    SeriesStyle Clone() {
            return new SeriesStyle {
                Position = Position,
                Name = Name,
                Description = Description,
                Color = Color,
                IsVisible = IsVisible,
                Rank = Rank,
                ModeCode = ModeCode,
                Tag = Tag,
                Mode = Mode
            };
        }
    }
}
