/*
 * Builds one text report from a series style and its calendar entries. The constructor writes
 * header fields from the style. Each AppendEntries call then adds one block for an entry. Build
 * wraps the accumulated text with a leading string and a trailing string and returns it. All steps
 * share a single StringBuilder, so output order follows call order.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace App.Calendar
{
    internal class CalendarReportBuilder
    {
        private SeriesStyle style;
        private StringBuilder builder = new StringBuilder();

        public CalendarReportBuilder(SeriesStyle style)
        {
            this.style = style;
            AppendHeader();
        }

        private void AppendHeader()
        {
            builder.Append(StringTable.Get(38948));
            builder.Append(StringTable.Get(39121));
            builder.Append(StringTable.Get(39164) + style.Description + StringTable.Get(40957));
            builder.Append(StringTable.Get(39054) + ((int)style.Mode).ToString() + StringTable.Get(40403) + style.Color.ToArgb().ToString() + StringTable.Get(40957));
            builder.Append(StringTable.Get(39139) + style.Name + StringTable.Get(40957));
        }

        public void AppendEntries(CalendarEntry entry)
        {
            // Entries whose title is null, empty or whitespace-only add nothing to the report.
            if (string.IsNullOrWhiteSpace(entry.Title))
            {
                return;
            }
            // The first title line becomes the summary field, and any remaining lines form the
            // description.
            string[] lines = entry.Title.Split('\n', StringSplitOptions.None);
            builder.Append(StringTable.Get(39083));
            builder.Append(StringTable.Get(39245) + entry.Date.ToString(StringTable.Get(40304)) + StringTable.Get(40957));
            // The end value is the entry date plus one day, written with the same format string as
            // the start.
            builder.Append(StringTable.Get(39103) + entry.Date.AddDays(1d).ToString(StringTable.Get(40304)) + StringTable.Get(40957));
            builder.Append(StringTable.Get(39076) + entry.Note + StringTable.Get(40957));
            builder.Append(StringTable.Get(39249) + lines[0].Replace(StringTable.Get(39272), StringTable.Get(39278)) + StringTable.Get(40957));
            if (lines.Length > 1)
            {
                StringBuilder description = new StringBuilder();
                description.Append(StringTable.Get(39064));
                for (int i = 1; i < lines.Length; i++)
                {
                    // The separator goes between description lines, not before the first. For
                    // lines ["a","b","c"], the prefix is followed by "b", the separator, then "c".
                    if (i > 1)
                    {
                        description.Append(StringTable.Get(38938));
                    }
                    description.Append(lines[i]);
                }
                // The description is cut into 75-character chunks, and every chunk after the first
                // gets a continuation prefix. For example, 160 characters give chunks of 75, 75
                // and 10.
                string[] chunks = SplitIntoChunks(description.ToString(), 75);
                for (int i = 0; i < chunks.Length; i++)
                {
                    if (i > 0)
                    {
                        builder.Append(StringTable.Get(40333));
                    }
                    builder.Append(chunks[i] + StringTable.Get(40957));
                }
            }
            builder.Append(StringTable.Get(39267));
        }

        public string Build()
        {
            // Inserting at index 0 puts this string ahead of the header the constructor already
            // wrote.
            builder.Insert(0, StringTable.Get(39294));
            builder.Append(StringTable.Get(39180));
            return builder.ToString();
        }

        /// <summary>
        /// The chunk count is the text length divided by length, rounded up, and the last chunk
        /// takes whatever remains. Empty text gives zero chunks and an empty array.
        /// </summary>
        private string[] SplitIntoChunks(string text, int length)
        {
            List<string> chunks = new List<string>();
            int count = (int)Math.Ceiling((double)text.Length / length);
            for (int i = 0; i < count; i++)
            {
                int start = length * i;
                if (text.Length <= start)
                {
                    break;
                }
                if (text.Length < start + length)
                {
                    chunks.Add(text.Substring(start));
                }
                else
                {
                    chunks.Add(text.Substring(start, length));
                }
            }
            return chunks.ToArray();
        }
    }
}
