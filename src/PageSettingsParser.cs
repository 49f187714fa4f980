/*
 * Turns a block of text into a SeriesStyle and a list of CalendarEntry items. Parse or
 * ParseLenient splits the text into non-empty lines, stores them in m_lines, gives the style a
 * fresh GUID name and a default description, then runs extractVariables to fill settings from
 * keyed lines. Only ParseLenient also runs findEvents, which passes the index of each event-start
 * line to processEvents to build entries. getValue and parseDateTimeFromRaw are the shared helpers
 * for reading a line's value and its date. m_lines stays null until a factory sets it, so the
 * scanning methods must run after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;

namespace App.Calendar
{
    internal class PageSettingsParser
    {
        /// <summary>
        /// Split input lines that every scanning method reads by index.
        /// </summary>
        private List<string> m_lines;
        public SeriesStyle settings = new SeriesStyle();
        public List<CalendarEntry> entries = new List<CalendarEntry>();

        public PageSettingsParser() { }

        // only to test the validity of the file
        public static bool IsBeginLine(string rawData)
        {
            // The length check keeps Substring from throwing on short input. Only the first 15
            // characters are compared, so any trailing text is accepted.
            if (rawData.Length >= 15 && rawData.Substring(0, 15).Equals(StringTable.Get(40946)))
            {
                return true;
            }
            return false;
        }

        public static PageSettingsParser Parse(string rawData)
        {
            var config = new PageSettingsParser();
            // RemoveEmptyEntries drops blank lines, so input made only of separators yields zero
            // lines and a null result.
            List<string> lines = rawData.Split(new string[] { StringTable.Get(40957) }, StringSplitOptions.RemoveEmptyEntries).ToList();

            if (lines.Count == 0 || lines[0] != StringTable.Get(40946))
            {
                return null;
            }

            config.m_lines = lines;

            // Placeholder name, replaced by extractVariables only if a name line is found.
            config.settings.Name = Guid.NewGuid().ToString(StringTable.Get(38384));
            config.settings.Description = StringTable.Get(37170);

            config.extractVariables();

            return config;
        }

        public static PageSettingsParser ParseLenient(string rawData)
        {
            var config = new PageSettingsParser();
            List<string> lines = rawData.Split(new string[] { StringTable.Get(40957) }, StringSplitOptions.RemoveEmptyEntries).ToList();

            if (lines.Count == 0)
            {
                return null;
            }

            // A line starting with either continuation prefix is appended, prefix included, to the
            // line before it. i is not advanced after a merge, so a chain folds into one line: A,
            // B, C with B and C continuations become ABC.
            for (int i = 0; i < lines.Count; )
            {
                if (lines[i].StartsWith(StringTable.Get(40333)) || lines[i].StartsWith(StringTable.Get(40834)))
                {
                    // A continuation with no earlier line rejects the whole input.
                    if (i == 0)
                    {
                        return null;
                    }

                    lines[i - 1] += lines[i];
                    lines.RemoveAt(i);
                }
                else
                {
                    ++i;
                }
            }
            config.m_lines = lines;

            config.settings.Name = Guid.NewGuid().ToString(StringTable.Get(38384));
            config.settings.Description = StringTable.Get(37170);

            config.extractVariables();
            config.findEvents();

            return config;
        }

        /// <summary>
        /// Returns false and leaves the defaults when the first or last line is not the expected
        /// boundary entry. Otherwise it scans in order and stops once three matches are counted; a
        /// repeated key overwrites the earlier value and still adds to the count.
        /// </summary>
        private bool extractVariables()
        {
            if (!m_lines[0].Equals(StringTable.Get(40946)))
            {
                return false;
            }
            if (!m_lines.Last().Equals(StringTable.Get(40832)))
            {
                return false;
            }

            // The style line is only read when a marker line appears somewhere in the input.
            bool hasMarker = false;
            for (int markerCounter = 0; markerCounter < m_lines.Count; markerCounter++)
            {
                if (m_lines[markerCounter].StartsWith(StringTable.Get(40850)))
                {
                    hasMarker = true;
                    break;
                }
            }

            int found = 0;
            for (int lineCounter = 0; lineCounter < m_lines.Count; lineCounter++)
            {
                string line = m_lines[lineCounter];
                if (line.StartsWith(StringTable.Get(40881)))
                {
                    settings.Description = getValue(line);
                    found++;
                }
                else if (hasMarker && line.StartsWith(StringTable.Get(38988)))
                {
                    string[] numbers = getValue(line).Split(',');
                    // A value without exactly two comma-separated parts leaves Mode and Color
                    // unchanged but still counts as found.
                    if (numbers.Length == 2)
                    {
                        // The first number is clamped to 0..2 before the cast, so 7 becomes 2,
                        // while -1 or unparsable text becomes 0. The second is used as a packed
                        // colour integer.
                        int kind = Math.Max(Math.Min(StringExtensions.ParseIntOrDefault(numbers[0], 0), 2), 0);
                        settings.Mode = (CalendarKind) kind;
                        settings.Color = new Color(StringExtensions.ParseIntOrDefault(numbers[1], 0));
                    }
                    found++;
                }
                else if (line.StartsWith(StringTable.Get(39007)))
                {
                    settings.Name = getValue(line);
                    found++;
                }

                if (found == 3)
                {
                    break;
                }
            }

            return true;
        }

        private void findEvents()
        {
            for (int lineCounter = 0; lineCounter < m_lines.Count; lineCounter++)
            {
                // Each start line triggers its own forward scan, so every event is read
                // independently.
                if (m_lines[lineCounter].StartsWith(StringTable.Get(39017)))
                {
                    processEvents(lineCounter);
                }
            }
        }

        /// <summary>
        /// Reads forward from index i until the stop line, collecting start, end and title text. A
        /// date that parses to zero ticks, or a ParseExact exception caught below, drops the whole
        /// event.
        /// </summary>
        private void processEvents(int i)
        {
            DateTime start = new DateTime(0);
            DateTime end = new DateTime(0);
            CalendarEntry entry = new CalendarEntry();
            try
            {
                for (int lineCounter = i; lineCounter < m_lines.Count; lineCounter++)
                {
                    string line = m_lines[lineCounter];
                    if (line.StartsWith(StringTable.Get(39012)))
                    {
                        start = this.parseDateTimeFromRaw(getValue(line));
                        if (start.Ticks == 0)
                        {
                            return;
                        }
                    }
                    else if (line.StartsWith(StringTable.Get(39036)))
                    {
                        end = parseDateTimeFromRaw(getValue(line));
                        if (end.Ticks == 0)
                        {
                            return;
                        }
                    }
                    else if (line.StartsWith(StringTable.Get(39030)))
                    {
                        string value = getValue(line);
                        string previous = entry.Title;
                        // A later title goes in front: titles read as T1 then T2 give T2,
                        // separator, T1.
                        entry.Title = value;
                        if (!String.IsNullOrEmpty(previous))
                        {
                            entry.Title += StringTable.Get(40457);
                            entry.Title += previous;
                        }
                    }
                    else if (line.StartsWith(StringTable.Get(38926)))
                    {
                        string value = getValue(line);
                        if (!String.IsNullOrEmpty(entry.Title))
                        {
                            entry.Title += StringTable.Get(40457);
                        }
                        // Extra text is appended after the title, with each occurrence of one
                        // table string replaced by the separator.
                        entry.Title += value.Replace(StringTable.Get(38938), StringTable.Get(40457));
                    }
                    else if (line.StartsWith(StringTable.Get(38943)))
                    {
                        break;
                    }
                }
            }
            catch
            {
                return;
            }

            // Needs both dates, start not after end, and a non-blank title.
            if (start.Ticks == 0 || end.Ticks == 0 || start.CompareTo(end) > 0 || String.IsNullOrWhiteSpace(entry.Title))
            {
                return;
            }

            // End is treated as exclusive. Start day 1 00:00 and end day 3 00:00 give a limit of
            // day 2 23:59:59, so entries are made for day 1 and day 2. Each entry gets its own
            // GUID note and is cloned because the same object is reused.
            end = end.AddSeconds(-1);
            while (start.CompareTo(end) <= 0)
            {
                entry.Date = start;
                entry.Note = Guid.NewGuid().ToString(StringTable.Get(38384));
                entries.Add(entry.Clone());
                start = start.AddDays(1);
            }
        }

        /// <summary>
        /// Picks the format by length. Lengths 8 and 14 each have a format. Length 15 ending in Z
        /// drops the Z and converts to local time, and length 15 with T at index 8 uses a third
        /// format. Length 16 parses the first 15 characters with that third format and converts.
        /// Any other shape returns zero ticks, which callers treat as failure.
        /// </summary>
        private DateTime parseDateTimeFromRaw(string rawDateTime)
        {
            switch (rawDateTime.Length)
            {
                case 8:
                    return DateTime.ParseExact(rawDateTime, StringTable.Get(40304), null);
                case 14:
                    return DateTime.ParseExact(rawDateTime, StringTable.Get(40489), null);
                case 15:
                    if (rawDateTime.Last() == 'Z')
                    {
                        return DateTime.ParseExact(rawDateTime.Substring(0, 14), StringTable.Get(40489), null).ToLocalTime();
                    }
                    if (rawDateTime.IndexOf('T') == 8)
                    {
                        return DateTime.ParseExact(rawDateTime, StringTable.Get(38932), null);
                    }
                    break;
                case 16:
                    return DateTime.ParseExact(rawDateTime.Substring(0, 15), StringTable.Get(38932), null).ToLocalTime();
            }
            return new DateTime(0);
        }

        private string getValue(string line)
        {
            // Everything after the first separator is the value. It is empty when the separator is
            // missing or is the last character, and exactly one character is skipped past the
            // index.
            int index = line.IndexOf(StringTable.Get(40221));
            if (index == -1)
            {
                return string.Empty;
            }
            if (line.Length <= index + 1)
            {
                return string.Empty;
            }
            return line.Substring(index + 1);
        }
    }
}
