/*
 * Lenient integer parsing, plus a fluent helper that runs an action on a value and then returns
 * that same value.
 */
using System;

namespace App.Calendar
{
    internal static class StringExtensions
    {
        public static int ParseIntOrDefault(this string value, int defaultValue = 0)
        {
            var success = int.TryParse(value, out var result);

            // Null, empty or malformed text yields defaultValue, since TryParse reports failure
            // instead of throwing.
            return success ? result : defaultValue;
        }

        public static T Apply<T>(this T value, Action<T> action)
        {
            action(value);

            return value;
        }
    }
}
