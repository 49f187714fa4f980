/*
 * Turns marked lines of text into named numeric entries for a dated statement. ParseLines keeps
 * the rows that contain a marker string and passes each one to StatementLine.Parse. Parse splits
 * the row into a name and a value, adjusts the number for the current culture, checks it with a
 * regular expression and evaluates it through a query on the application database. Only lines that
 * parse successfully are kept.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace App.Calendar
{
    class    Statement
    {
        private    System.DateTime date;
        private    int period;
        private    System.Collections.Generic.List<StatementLine> lines;

        public    System.DateTime Date
        {
            get { return date; }
            set { date = value; }
        }
        public    int Period
        {
            get { return period; }
            set { period = value; }
        }
        /// <summary>
        /// The setter is private, so the list created in the constructor is the only instance;
        /// callers add to it rather than replace it.
        /// </summary>
        public    System.Collections.Generic.List<StatementLine> Lines
        {
            get { return lines; }
            private set { lines = value; }
        }

        public    Statement()
        {
            this.Lines = new System.Collections.Generic.List<StatementLine>();
        }

        /// <summary>
        /// Deep copy: the list is new and each line is cloned, so editing the copy's lines leaves
        /// this statement's lines untouched.
        /// </summary>
        public    Statement Clone() {
            Statement copy = new Statement {
                Date = Date,
                Period = Period
            };
            foreach (StatementLine line in Lines) {
                copy.Lines.Add(line.Clone());
            }
            return copy;
        }
        public    void ParseLines(string text)
        {
            StatementLine line;
            string[] rows = text.Split('\n', System.StringSplitOptions.None);
            // Keeps only rows holding the same marker that Parse splits on; rows without it are
            // dropped before parsing.
            string[] matches = (from x in rows where x.IndexOf(StringTable.Get(40469)) >= 0 select x).ToArray();
            for (int index = 0; index < matches.Length; index++) {
                line = StatementLine.Parse(matches[index]);
                // Invalid lines are skipped silently, so Lines may gain fewer entries than there
                // are matching rows, and empty input adds nothing.
                if (!line.IsValid) {
                    continue;
                }
                this.Lines.Add(line);
            }
        }

        internal    class StatementLine
        {
            public    StatementLine()
            {
            }

            private    bool isValid;
            private    string name = string.Empty;
            private    string note = string.Empty;
            private    double amount;
            private    double balance;
            private    int length;
            public    bool IsValid
            {
                get { return isValid; }
                set { isValid = value; }
            }
            public    string Name
            {
                get { return name; }
                set { name = value; }
            }
            public    double Amount
            {
                get { return amount; }
                set { amount = value; }
            }
            public    double Balance
            {
                get { return balance; }
                set { balance = value; }
            }
            public    int Length
            {
                get { return length; }
                set { length = value; }
            }
            public    string Note
            {
                get { return note; }
                set { note = value; }
            }

            /// <summary>
            /// Returns a line with IsValid false unless every step succeeds, so callers check
            /// IsValid rather than catching exceptions.
            /// </summary>
            public    static StatementLine Parse(string text) {
                StatementLine result = new StatementLine {
                    IsValid = false
                };
                int separator;
                int space;
                string body;
                string value;
                string decimalSeparator;
                string groupSeparator;

                separator = text.IndexOf(StringTable.Get(40469));
                if (separator == -1) {
                    return result;
                }
                result.Name = text.Substring(0, separator).Trim();
                // The rest of the row after the marker position, trimmed, becomes the value text;
                // an empty or whitespace body leaves the line invalid with only Name set.
                body = text.Substring(separator + 1).Trim();
                if (string.IsNullOrWhiteSpace(body)) {
                    return result;
                }
                body = TextHelper.NormalizeSymbols(body); // 全角を半角
                {
                    value = body;
                    // Only the first space splits: with a body of "12.5 kg", value is "12.5" and
                    // Note is " kg", keeping its leading space.
                    space = body.IndexOf(' ');
                    if (space != -1) {
                        value = body.Substring(0, space);
                        result.Note = body.Substring(space); // 単位
                    }
                }
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
                decimalSeparator = culture.NumberFormat.NumberDecimalSeparator;
                groupSeparator = culture.NumberFormat.NumberGroupSeparator;
                // The value is lowercased and group separators are removed, so under a culture
                // that groups with commas "1,234.5" becomes "1234.5" before the pattern check.
                value = value.ToLower().Replace(groupSeparator, string.Empty); // 浮動小数点用
                if (decimalSeparator == StringTable.Get(40403)) {
                    value = value.Replace(StringTable.Get(40403), StringTable.Get(40405));
                }
                // A value that fails the pattern returns an invalid line before any database query
                // runs.
                if (!Regex.IsMatch(value, StringTable.Get(40717))) {
                    return result;
                }
                try {
                    // Amount comes from the first column of the first row the query returns; if no
                    // row comes back, Amount stays 0 but the line is still marked valid.
                    using (Android.Database.ICursor cursor = MainApplication.Database.RawQuery(StringTable.Get(40734) + value + StringTable.Get(40745), null)) {
                        cursor.MoveToFirst();
                        if (!cursor.IsAfterLast) {
                            result.Amount = cursor.GetDouble(0);
                        }
                        cursor.Close();
                        cursor.Dispose();
                        result.Length = 0; // 小数点以下の桁数
                        // Length ends up as the largest number of characters after the decimal
                        // marker in any space-separated section of the rewritten value; with no
                        // decimal marker it stays 0.
                        string[] sections = Regex.Replace(value, StringTable.Get(40743), StringTable.Get(40333)).Split(' ', System.StringSplitOptions.None);
                        foreach (string section in from x in sections select x.Trim()) {
                            int indexOf = section.IndexOf(StringTable.Get(40405));
                            if (indexOf < 0) {
                                continue;
                            }
                            result.Length = System.Math.Max(result.Length, section.Substring(indexOf + 1).Length);
                        }
                        result.IsValid = true;
                        cursor.Close();
                    }
                } catch {
                }
                return result;
            }
            public    StatementLine Clone() {
                return new StatementLine {
                    IsValid = IsValid,
                    Name = Name,
                    Amount = Amount,
                    Balance = Balance,
                    Length = Length
                };
            }
        }
    }
}
