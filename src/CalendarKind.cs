namespace App.Calendar
{
    /// <summary>
    /// How a calendar's readings are aggregated. The values 0 to 2 are stored as ModeCode and are
    /// also the positions of the mode spinner.
    /// </summary>
    internal enum CalendarKind
    {
        Sum,
        Value,
        Range
    }
}
