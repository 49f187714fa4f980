namespace App.Calendar
{
    /// <summary>
    /// Stored as AppSettings.TextSize; the values are the indexes of the settings dialog's four
    /// items.
    /// </summary>
    internal enum RestoreMode
    {
        RED,
        BLUE,
        YELLOW,
        GREEN
    }
}
