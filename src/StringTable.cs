using System;

namespace App.Calendar
{
    /// <summary>
    /// The app's own strings are hidden behind these ids and are not decoded in this build, so
    /// every lookup stops with an exception that names the id.
    /// </summary>
    internal static class StringTable
    {
        public static string Get(int id)
        {
            throw new NotSupportedException("The string with id " + id + " is hidden and not decoded in this build.");
        }
    }
}
