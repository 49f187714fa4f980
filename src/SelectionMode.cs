/*
 * Declares one selection mode, Enabled, whose underlying value is zero.
 */
namespace App.Calendar
{
    internal enum SelectionMode
    {
        Enabled
    }
}
