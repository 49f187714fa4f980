namespace App.Calendar
{
    /// <summary>
    /// Stored as AppSettings.NightMode; the values are the indexes of the settings dialog's two
    /// items.
    /// </summary>
    internal enum BackupMode
    {
        NONE,
        FULL
    }
}
