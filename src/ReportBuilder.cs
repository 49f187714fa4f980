/*
 * Builds report text one entry at a time. The constructor writes a header, each AppendBody call
 * adds one record made of a quoted date, the quoted first line of the title and, for multi-line
 * titles, the remaining lines quoted as one field, and ToText returns everything added so far.
 */
using System;
using System.Text;

namespace App.Calendar
{
    class ReportBuilder
    {
        SeriesStyle style;
        StringBuilder text = new StringBuilder();

        public ReportBuilder(SeriesStyle style)
        {
            this.style = style;
            AppendHeader();
        }

        void AppendHeader()
        {
            text.Append(StringTable.Get(40910));
        }

        public void AppendBody(CalendarEntry entry)
        {
            // An entry with a null, empty or whitespace-only title adds nothing, not even its
            // date.
            if (string.IsNullOrWhiteSpace(entry.Title)) return;
            Func<string, string> quote = value => StringTable.Get(40941) + value + StringTable.Get(40941);
            string[] lines;
            lines = entry.Title.Split('\n');
            StringBuilder body;
            int index;
            text.Append(quote(entry.Date.ToString(StringTable.Get(40928))));
            text.Append(StringTable.Get(40403));
            // Quote characters are replaced, here and in the further lines, so they cannot end the
            // quoted field early.
            text.Append(quote(lines[0].Replace(StringTable.Get(40941), StringTable.Get(40931))));
            text.Append(StringTable.Get(40403));
            // A title "A\nB\nC" gives a first field A and a third field B and C joined by the
            // 40957 string, the same string that ends each record.
            if (lines.Length > 1)
            {
                body = new StringBuilder();
                index = 1;
                while (index < lines.Length)
                {
                    if (index > 1)
                    {
                        body.Append(StringTable.Get(40957));
                    }

                    body.Append(lines[index].Replace(StringTable.Get(40941), StringTable.Get(40931)));
                    index++;
                }

                text.Append(quote(body.ToString()));
            }

            text.Append(StringTable.Get(40957));
        }

        public string ToText()
        {
            return text.ToString();
        }
    }
}
