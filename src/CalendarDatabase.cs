/*
 * Persists SeriesStyle rows, dated CalendarEntry items with their Statement lines, DisplayOptions
 * links, per-date page records and key/value settings in a local SQLite database through Android's
 * SQLiteOpenHelper. OnCreate builds the schema and seeds three style rows when the database does
 * not exist yet, which happens on the first WritableDatabase access. Every table name, column
 * name, clause and SQL text is fetched from StringTable by numeric key. Most load, save and delete
 * methods share one pattern: if the connection is already in a transaction they join it and leave
 * the connection open; otherwise they run their own transaction and close the database afterwards.
 * QueryItemCursor and QueryFiltered instead return a live cursor that the caller walks with
 * ReadItem or ReadRecord.
 */
using System;
using System.Collections.Generic;
using AndroidX.Core.Content;
using Android.Database.Sqlite;
using Android.Content;
using Android.Database;
using Android.Graphics;

namespace App.Calendar
{
    /// <summary>
    /// Open helper for the app's database; each public method asks the base class for
    /// WritableDatabase, which reopens the connection if an earlier call closed it.
    /// </summary>
    internal class CalendarDatabase : SQLiteOpenHelper
    {
        private const string DATABASE_NAME = "ScrollCalendar";
        /// <summary>
        /// Existing databases are only upgraded through OnUpgrade when this number rises, so a
        /// schema change in OnCreate alone reaches fresh installs only.
        /// </summary>
        private const int DATABASE_VERSION = 1;
        /// <summary>
        /// Kept so that OnCreate can resolve the seed rows' color resources.
        /// </summary>
        private Context mContext;

        /// <summary>
        /// Passes a null cursor factory, so the default cursors are used; the database name comes
        /// from StringTable.
        /// </summary>
        public CalendarDatabase(Context context)
            : base(context, StringTable.Get(38390), null, DATABASE_VERSION)
        {
            mContext = context;
        }

        /// <summary>
        /// Runs the schema creation and the seed inserts in one transaction: if any statement
        /// throws, SetTransactionSuccessful is skipped and EndTransaction rolls everything back,
        /// leaving no half-built schema.
        /// </summary>
        public override void OnCreate(SQLiteDatabase db)
        {
            db.BeginTransaction();
            try
            {
                // The first statement has to create the table that the seed rows below are written
                // into, so it must stay ahead of the insertRecord calls.
                db.ExecSQL(StringTable.Get(38274));

                // init first launch
                void insertRecord(int position, string description, int color, int isVisible, int rank, string name, int modeCode, string tag)
                {
                    var contentValues = new ContentValues();
                    contentValues.Put(StringTable.Get(37170), position);
                    contentValues.Put(StringTable.Get(37325), description);
                    contentValues.Put(StringTable.Get(37312), color);
                    contentValues.Put(StringTable.Get(37338), isVisible);
                    contentValues.Put(StringTable.Get(37330), rank);
                    contentValues.Put(StringTable.Get(37321), name);
                    contentValues.Put(StringTable.Get(37353), modeCode);
                    contentValues.Put(StringTable.Get(37346), tag);

                    // An empty nullColumnHack is passed; it matters only when the ContentValues
                    // are empty, and here they always hold eight values.
                    db.Replace(StringTable.Get(37152), string.Empty, contentValues);
                }
                // Three seed styles take positions and ranks 0, 1 and 2; the first two are visible
                // (1) and the third hidden (0). Each name is a fresh Guid string in the format
                // from StringTable, mode is 0 and the tag is empty.
                insertRecord(0, StringTable.Get(38758), ContextCompat.GetColor(mContext, 2131099701), 1, 0, Guid.NewGuid().ToString(StringTable.Get(38384)), 0, string.Empty);
                insertRecord(1, StringTable.Get(38782), ContextCompat.GetColor(mContext, 2131099727), 1, 1, Guid.NewGuid().ToString(StringTable.Get(38384)), 0, string.Empty);
                insertRecord(2, StringTable.Get(38774), ContextCompat.GetColor(mContext, 2131099719), 0, 2, Guid.NewGuid().ToString(StringTable.Get(38384)), 0, string.Empty);
                // The remaining schema statements run inside the same transaction after the seed
                // rows.
                db.ExecSQL(StringTable.Get(37109));
                db.ExecSQL(StringTable.Get(38590));
                db.ExecSQL(StringTable.Get(38436));
                db.ExecSQL(StringTable.Get(36937));
                db.ExecSQL(StringTable.Get(38670));
                db.ExecSQL(StringTable.Get(36891));
                db.ExecSQL(StringTable.Get(38899));
                db.SetTransactionSuccessful();
            }
            finally
            {
                db.EndTransaction();
            }
        }

        /// <summary>
        /// Empty: raising DATABASE_VERSION calls this for existing databases, and nothing here
        /// changes their schema.
        /// </summary>
        public override void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion)
        {
        }

        /// <summary>
        /// Reads every style row in the order set by the query's order-by clause. The list is
        /// created before the query, so callers get an empty list, not null, when the table has no
        /// rows or the query throws.
        /// </summary>
        public void LoadEntries(out List<SeriesStyle> entries)
        {
            entries = new List<SeriesStyle>();

            // If the caller holds a transaction, the connection stays open in the finally block;
            // otherwise it is closed after reading.
            SQLiteDatabase db = WritableDatabase;
            ICursor cursor = null;
            bool isTransaction = db.InTransaction();
            try
            {
                // The projection order fixes the column indexes used below: 0 position, 1 name, 2
                // description, 3 color, 4 visibility, 5 rank, 6 mode, 7 tag.
                cursor = db.Query(
                    StringTable.Get(37152),
                    new string[] {
                        StringTable.Get(37170),
                        StringTable.Get(37321),
                        StringTable.Get(37325),
                        StringTable.Get(37312),
                        StringTable.Get(37338),
                        StringTable.Get(37330),
                        StringTable.Get(37353),
                        StringTable.Get(37346)
                    },
                    string.Empty, null, string.Empty, string.Empty, StringTable.Get(37371));

                // MoveToFirst on an empty result leaves IsAfterLast true, so the loop runs zero
                // times.
                cursor.MoveToFirst();
                while (!cursor.IsAfterLast)
                {
                    // Color is stored as a packed int and rebuilt with the Color(int) constructor;
                    // visibility is true only for the exact value 1, so 0, 2 or any other number
                    // reads as hidden.
                    SeriesStyle style = new SeriesStyle
                    {
                        Position = cursor.GetInt(0),
                        Name = cursor.GetString(1),
                        Description = cursor.GetString(2),
                        Color = new Color(cursor.GetInt(3)),
                        IsVisible = cursor.GetInt(4) == 1,
                        Rank = cursor.GetInt(5),
                        ModeCode = cursor.GetInt(6),
                        Tag = cursor.GetString(7)
                    };
                    entries.Add(style);
                    cursor.MoveToNext();
                }
            }
            finally
            {
                if (cursor != null)
                {
                    cursor.Close();
                }
                if (!isTransaction)
                {
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Queries the style table for a single column and returns the int in its first row, or 0
        /// when the result has no rows.
        /// </summary>
        public int CountRows()
        {
            ICursor cursor = null;
            int result = 0;

            SQLiteDatabase db = WritableDatabase;
            bool isTransaction = db.InTransaction();
            try
            {
                cursor = db.Query(
                    StringTable.Get(37152),
                    new string[] { StringTable.Get(37248) }, string.Empty, null, string.Empty, string.Empty, string.Empty);

                cursor.MoveToFirst();
                if (cursor.IsAfterLast == false)
                {
                    result = cursor.GetInt(0);
                }
            }
            finally
            {
                if (cursor != null)
                {
                    cursor.Close();
                }
                if (!isTransaction)
                {
                    db.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Same flow as CountRows but projects a different column from StringTable; returns 0 when
        /// no row comes back.
        /// </summary>
        public int GetCount()
        {
            ICursor cursor = null;
            int result = 0;

            SQLiteDatabase db = WritableDatabase;
            bool isTransaction = db.InTransaction();
            try
            {
                cursor = db.Query(
                    StringTable.Get(37152),
                    new string[] { StringTable.Get(37266) }, string.Empty, null, string.Empty, string.Empty, string.Empty);

                cursor.MoveToFirst();
                if (cursor.IsAfterLast == false)
                {
                    result = cursor.GetInt(0);
                }
            }
            finally
            {
                if (cursor != null)
                {
                    cursor.Close();
                }
                if (!isTransaction)
                {
                    db.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up one style row by key through a one-argument where clause. style is never null
        /// on return: when no row matches, the method returns false and style keeps the default
        /// values of a new SeriesStyle.
        /// </summary>
        public bool TryGetEntry(string key, out SeriesStyle style)
        {
            bool isFind = false;
            style = new SeriesStyle();

            SQLiteDatabase db = WritableDatabase;
            ICursor cursor = null;
            bool isTransaction = db.InTransaction();
            try
            {
                // Uses the same eight-column projection as LoadEntries, so the indexes 0 to 7
                // below mean the same fields.
                cursor = db.Query(StringTable.Get(37152),
                    new string[] { StringTable.Get(37170), StringTable.Get(37321), StringTable.Get(37325), StringTable.Get(37312), StringTable.Get(37338), StringTable.Get(37330), StringTable.Get(37353), StringTable.Get(37346) },
                    StringTable.Get(37292), new string[] { key }, string.Empty, string.Empty, string.Empty);

                cursor.MoveToFirst();
                // Only the first matching row is read; any further matches are ignored.
                if (cursor.IsAfterLast == false)
                {
                    style.Position = cursor.GetInt(0);
                    style.Name = cursor.GetString(1);
                    style.Description = cursor.GetString(2);
                    style.Color = new Color(cursor.GetInt(3));
                    style.IsVisible = cursor.GetInt(4) == 1;
                    style.Rank = cursor.GetInt(5);
                    style.ModeCode = cursor.GetInt(6);
                    style.Tag = cursor.GetString(7);
                    isFind = true;
                }
            }
            finally
            {
                if (cursor != null)
                {
                    cursor.Close();
                }
                if (!isTransaction)
                {
                    db.Close();
                }
            }
            return isFind;
        }

        /// <summary>
        /// Writes one style with Replace, so a row that clashes on a unique key is replaced. Color
        /// is stored via ToArgb, which LoadEntries and TryGetEntry turn back into a Color.
        /// </summary>
        public void SaveEntry(SeriesStyle style)
        {
            SQLiteDatabase db = WritableDatabase;
            ContentValues contentValues = new ContentValues();

            contentValues.Put(StringTable.Get(37321), style.Name);
            contentValues.Put(StringTable.Get(37325), style.Description);
            contentValues.Put(StringTable.Get(37170), style.Position);
            contentValues.Put(StringTable.Get(37312), style.Color.ToArgb());

            // Visibility becomes 1 or 0, matching the == 1 test used when reading.
            int isVisible;
            if (style.IsVisible == true)
            {
                isVisible = 1;
            }
            else
            {
                isVisible = 0;
            }
            contentValues.Put(StringTable.Get(37338), isVisible);
            contentValues.Put(StringTable.Get(37330), style.Rank);
            contentValues.Put(StringTable.Get(37353), style.ModeCode);
            contentValues.Put(StringTable.Get(37346), style.Tag);

            // When no outer transaction exists this method starts, commits and ends its own and
            // then closes the connection; inside an outer transaction it only issues the Replace
            // and the caller decides whether to commit.
            bool isTransaction = db.InTransaction();
            try
            {
                if (!isTransaction)
                {
                    db.BeginTransaction();
                }

                db.Replace(StringTable.Get(37152), string.Empty, contentValues);

                if (!isTransaction)
                {
                    db.SetTransactionSuccessful();
                }
            }
            finally
            {
                if (!isTransaction)
                {
                    db.EndTransaction();
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Removes the data tied to a style's Position. Two tables are always cleared by that
        /// position; with keepEntry false two more are cleared, including the style table itself.
        /// Example: keepEntry true on position 2 leaves the style row and its link rows in place
        /// while the other two tables lose their position-2 rows.
        /// </summary>
        public void DeleteEntry(SeriesStyle style, bool keepEntry)
        {
            SQLiteDatabase db = WritableDatabase;
            bool isTransaction = db.InTransaction();
            try
            {
                if (!isTransaction)
                {
                    db.BeginTransaction();
                }

                // All four deletes share the same where clause from StringTable, bound to Position
                // as text.
                db.Delete(StringTable.Get(37286), StringTable.Get(37302), new string[] { style.Position.ToString() });
                db.Delete(StringTable.Get(37443), StringTable.Get(37302), new string[] { style.Position.ToString() });
                if (!keepEntry)
                {
                    db.Delete(StringTable.Get(37469), StringTable.Get(37302), new string[] { style.Position.ToString() });
                    db.Delete(StringTable.Get(37152), StringTable.Get(37302), new string[] { style.Position.ToString() });
                }

                if (!isTransaction)
                {
                    db.SetTransactionSuccessful();
                }
            }
            finally
            {
                if (!isTransaction)
                {
                    db.EndTransaction();
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Saves one CalendarEntry and rewrites its Statement lines in one transaction. The date is
        /// stored through TextHelper.FormatDateLong, the same form DeleteItem uses in its where
        /// arguments, and a UTC timestamp of the save is added in a format taken from StringTable.
        /// </summary>
        public void SaveItem(CalendarEntry entry, Statement statement)
        {
            SQLiteDatabase db = WritableDatabase;
            ContentValues contentValues = new ContentValues();

            string date = TextHelper.FormatDateLong(entry.Date);
            contentValues.Put(StringTable.Get(37486), date);
            contentValues.Put(StringTable.Get(37170), entry.Index);
            contentValues.Put(StringTable.Get(37483), entry.Title);
            contentValues.Put(StringTable.Get(37321), entry.Note);
            contentValues.Put(StringTable.Get(37473), DateTime.UtcNow.ToString(StringTable.Get(37500)));

            bool isTransaction = db.InTransaction();
            try
            {
                if (!isTransaction)
                {
                    db.BeginTransaction();
                }
                // Replace overwrites an existing row for the same unique key, so saving the same
                // entry twice updates it in place.
                db.Replace(StringTable.Get(37443), string.Empty, contentValues);

                // SaveParts runs on the same connection, so an InsertOrThrow failure there leaves
                // SetTransactionSuccessful uncalled and rolls back this Replace as well when this
                // method owns the transaction.
                SaveParts(db, statement);

                if (!isTransaction)
                {
                    db.SetTransactionSuccessful();
                }
            }
            finally
            {
                if (!isTransaction)
                {
                    db.EndTransaction();
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Replaces all stored lines for one Statement: it deletes the rows matching the
        /// statement's date and period, then inserts one row per line. It manages no transaction,
        /// so callers should wrap it in one (SaveItem does) to keep the delete and inserts
        /// together.
        /// </summary>
        public void SaveParts(SQLiteDatabase db, Statement statement)
        {
            string date;

            // One ContentValues is reused for every line: date and period are put once and stay,
            // while Put overwrites name, amount and length on each pass. Example: lines A and B
            // give two rows sharing date and period, one with A's values and one with B's.
            ContentValues contentValues = new ContentValues();
            date = TextHelper.FormatDateLong(statement.Date);
            contentValues.Put(StringTable.Get(37486), date);
            contentValues.Put(StringTable.Get(37170), statement.Period);
            // The delete's arguments are in the order date then period, matching the where clause
            // from StringTable.
            db.Delete(StringTable.Get(37286), StringTable.Get(37490),
                new string[] { TextHelper.FormatDateLong(statement.Date), statement.Period.ToString() });
            // An empty Lines collection leaves the statement with no stored lines, since the
            // delete above has already run.
            foreach (Statement.StatementLine line in statement.Lines)
            {
                contentValues.Put(StringTable.Get(37403), line.Name);
                contentValues.Put(StringTable.Get(37421), line.Amount);
                contentValues.Put(StringTable.Get(37395), line.Length);
                // InsertOrThrow raises an exception on a failed insert instead of returning -1,
                // which stops the loop and lets the caller's transaction roll back.
                db.InsertOrThrow(StringTable.Get(37286), string.Empty, contentValues);
            }
        }

        /// <summary>
        /// Deletes an item and its statement lines by date and index in one transaction; both
        /// deletes use the same two-argument where clause, date first then index.
        /// </summary>
        public void DeleteItem(CalendarEntry entry)
        {
            SQLiteDatabase db = WritableDatabase;

            bool isTransaction = db.InTransaction();

            try
            {
                if (!isTransaction)
                {
                    db.BeginTransaction();
                }
                db.Delete(StringTable.Get(37443), StringTable.Get(37415),
                    new string[] { TextHelper.FormatDateLong(entry.Date), entry.Index.ToString() });
                db.Delete(StringTable.Get(37286), StringTable.Get(37415),
                    new string[] { TextHelper.FormatDateLong(entry.Date), entry.Index.ToString() });

                if (!isTransaction)
                {
                    db.SetTransactionSuccessful();
                }
            }
            finally
            {
                if (!isTransaction)
                {
                    db.EndTransaction();
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Loads every item matching key through a one-argument where clause, in the order of the
        /// query's order-by clause; the list is empty, not null, when nothing matches.
        /// </summary>
        public void LoadItemsByKey(string key, out List<CalendarEntry> items)
        {
            items = new List<CalendarEntry>();

            SQLiteDatabase db = WritableDatabase;

            ICursor cursor = null;

            bool isTransaction = db.InTransaction();
            try
            {
                cursor = db.Query(
                    StringTable.Get(37443), new string[] { StringTable.Get(37486), StringTable.Get(37170), StringTable.Get(37483), StringTable.Get(37321) }, StringTable.Get(37577), new string[] { key }, string.Empty, string.Empty, StringTable.Get(37570));

                cursor.MoveToFirst();
                while (!cursor.IsAfterLast)
                {
                    // Dates are read back with TextHelper.ParseDate, so they must have been
                    // written in the form FormatDateLong produces.
                    CalendarEntry entry = new CalendarEntry
                    {
                        Date = TextHelper.ParseDate(cursor.GetString(0)),
                        Index = cursor.GetInt(1),
                        Title = cursor.GetString(2),
                        Note = cursor.GetString(3),
                    };

                    items.Add(entry);
                    cursor.MoveToNext();
                }
            }
            finally
            {
                if (cursor != null)
                {
                    cursor.Close();
                }
                if (!isTransaction)
                {
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Returns an open cursor over items already moved to its first row; the caller owns it and
        /// must close it. The where clause binds only index, so key is not used in the query. This
        /// method neither closes the database nor checks for a transaction.
        /// </summary>
        public ICursor QueryItemCursor(string key, int index)
        {
            ICursor cursor = WritableDatabase.Query(
                StringTable.Get(37443),
                new string[] { StringTable.Get(37486), StringTable.Get(37170), StringTable.Get(37483), StringTable.Get(37321) },
                StringTable.Get(37302), new string[] { index.ToString() },
                string.Empty, string.Empty, StringTable.Get(37570));
            cursor.MoveToFirst();
            return cursor;
        }

        /// <summary>
        /// Reads the row under the cursor into entry and advances, so a loop such as while
        /// (ReadItem(cursor, out e)) visits every row. It returns false for a null cursor or once
        /// past the last row, and entry then holds default values.
        /// </summary>
        public bool ReadItem(ICursor cursor, out CalendarEntry entry)
        {
            entry = new CalendarEntry();
            if (cursor == null)
            {
                return false;
            }

            if (cursor.IsAfterLast)
            {
                return false;
            }
            entry.Date = TextHelper.ParseDate(cursor.GetString(0));
            entry.Index = cursor.GetInt(1);
            entry.Title = cursor.GetString(2);
            entry.Note = cursor.GetString(3);
            cursor.MoveToNext();
            return true;
        }

        /// <summary>
        /// Builds a raw query by concatenating StringTable fragments: kind picks one of three
        /// clauses (Sum, Value, anything else), day is inserted as its decimal text, and text plus
        /// a StringTable suffix is passed as the single bound argument. The returned cursor is on
        /// its first row and must be closed by the caller.
        /// </summary>
        public ICursor QueryFiltered(string text, CalendarKind kind, int day)
        {
            SQLiteDatabase db = WritableDatabase;

            string kindClause, clauseDate;
            switch (kind)
            {
                case CalendarKind.Sum:
                    kindClause = StringTable.Get(37611);
                    break;
                case CalendarKind.Value:
                    kindClause = StringTable.Get(37547);
                    break;
                default:
                    kindClause = StringTable.Get(37724);
                    break;
            }
            clauseDate = StringTable.Get(37509);

            ICursor cursor = db.RawQuery(string.Concat(
                StringTable.Get(37646),
                kindClause,
                StringTable.Get(37637),
                day.ToString(),
                clauseDate,
                StringTable.Get(37839)),
                new string[] {
                    string.Concat(text, StringTable.Get(37871))
                }
            );
            cursor.MoveToFirst();
            return cursor;
        }

        /// <summary>
        /// Reads one result row of QueryFiltered into point and advances: column 0 is the key, 1
        /// the label, 2 and 3 doubles for maximum and minimum, 4 an int count. Returns false for a
        /// null cursor or past the end.
        /// </summary>
        public bool ReadRecord(ICursor cursor, out DataPoint point)
        {
            point = new DataPoint();
            if (cursor == null)
            {
                return false;
            }
            if (cursor.IsAfterLast)
            {
                return false;
            }
            point.Key = cursor.GetString(0);
            point.Label = cursor.GetString(1);
            point.Maximum = cursor.GetDouble(2);
            point.Minimum = cursor.GetDouble(3);
            point.Count = cursor.GetInt(4);
            cursor.MoveToNext();
            return true;
        }

        /// <summary>
        /// Replaces every link stored for index: it first deletes the rows matching index, then
        /// writes one row per DisplayOptions. An empty list therefore just clears them.
        /// </summary>
        public void SaveLinks(int index, List<DisplayOptions> links)
        {
            SQLiteDatabase db = WritableDatabase;
            ContentValues contentValues = new ContentValues();

            // index is put once outside the loop and stays in the reused ContentValues; row and
            // label are overwritten for each item before its Replace.
            contentValues.Put(StringTable.Get(37170), index);

            bool isTransaction = db.InTransaction();
            try
            {
                if (!isTransaction)
                {
                    db.BeginTransaction();
                }

                db.Delete(StringTable.Get(37469), StringTable.Get(37869), new string[] { index.ToString() });

                foreach (DisplayOptions item in links)
                {
                    contentValues.Put(StringTable.Get(37330), item.Row);
                    contentValues.Put(StringTable.Get(37881), item.Label);
                    db.Replace(StringTable.Get(37469), string.Empty, contentValues);
                }

                if (!isTransaction)
                {
                    db.SetTransactionSuccessful();
                }
            }
            finally
            {
                if (!isTransaction)
                {
                    db.EndTransaction();
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Loads the links stored for index, ordered by a StringTable clause; column 0 fills
        /// Column, 1 Row and 2 Label.
        /// </summary>
        public void LoadLinks(int index, out List<DisplayOptions> links)
        {
            links = new List<DisplayOptions>();

            SQLiteDatabase db = WritableDatabase;
            ICursor cursor = null;
            bool isTransaction = db.InTransaction();
            try
            {
                cursor = db.Query(
                    StringTable.Get(37469),
                    new string[] { StringTable.Get(37170), StringTable.Get(37330), StringTable.Get(37881) }, StringTable.Get(37302), new string[] { index.ToString() }, string.Empty, string.Empty, StringTable.Get(37884));

                cursor.MoveToFirst();
                while (!cursor.IsAfterLast)
                {
                    DisplayOptions options = new DisplayOptions
                    {
                        Column = cursor.GetInt(0),
                        Row = cursor.GetInt(1),
                        Label = cursor.GetString(2)
                    };
                    links.Add(options);
                    cursor.MoveToNext();
                }
                // The cursor is closed here and again in finally; the finally close covers the
                // case where the loop throws.
                cursor.Close();
            }
            finally
            {
                if (cursor != null)
                {
                    cursor.Close();
                }
                if (!isTransaction)
                {
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Builds a dictionary of EntryDraft keyed by the first column, which also fills Name. The
        /// where argument is index followed by a suffix from StringTable.
        /// </summary>
        public void LoadPageMap(int index, out Dictionary<string, EntryDraft> pages)
        {
            pages = new Dictionary<string, EntryDraft>();

            SQLiteDatabase db = WritableDatabase;
            ICursor cursor = null;
            bool isTransaction = db.InTransaction();
            try
            {
                cursor = db.Query(
                    StringTable.Get(37775),
                    new string[] { StringTable.Get(37486), StringTable.Get(37767), StringTable.Get(37779) },
                    StringTable.Get(37782), new string[] { index.ToString() + StringTable.Get(37871) },
                    string.Empty, string.Empty, string.Empty);

                cursor.MoveToFirst();
                while (!cursor.IsAfterLast)
                {
                    EntryDraft draft = new EntryDraft();

                    draft.Name = cursor.GetString(0);
                    draft.Value = cursor.GetString(1);
                    draft.Order = cursor.GetInt(2);
                    // Dictionary.Add throws ArgumentException on a repeated key, so two result
                    // rows with the same first-column value abort the load; the exception passes
                    // through after finally closes the cursor.
                    pages.Add(cursor.GetString(0), draft);

                    cursor.MoveToNext();
                }
                cursor.Close();
            }
            finally
            {
                if (cursor != null)
                {
                    cursor.Close();
                }
                if (!isTransaction)
                {
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Writes one row per formatted date with Replace, so saving the same date again overwrites
        /// the earlier flag. The value column is stored empty and the flag as 1 or 0 in the order
        /// column.
        /// </summary>
        public void SaveFlag(DateTime date, bool flag)
        {
            SQLiteDatabase db = WritableDatabase;
            ContentValues contentValues = new ContentValues();
            contentValues.Put(StringTable.Get(37486), TextHelper.FormatDateLong(date));
            contentValues.Put(StringTable.Get(37767), string.Empty);
            int value;
            if (flag == true)
            {
                value = 1;
            }
            else
            {
                value = 0;
            }
            contentValues.Put(StringTable.Get(37779), value);

            bool isTransaction = db.InTransaction();
            try
            {
                if (!isTransaction)
                {
                    db.BeginTransaction();
                }
                db.Replace(StringTable.Get(37775), string.Empty,
                    contentValues);
                if (!isTransaction)
                {
                    db.SetTransactionSuccessful();
                }
            }
            finally
            {
                if (!isTransaction)
                {
                    db.EndTransaction();
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Deletes the rows for one date from the same table SaveFlag writes to, matching on the
        /// FormatDateLong text, so it removes what SaveFlag stored for that date.
        /// </summary>
        public void DeleteByDate(DateTime date)
        {
            SQLiteDatabase db = WritableDatabase;
            bool isTransaction = db.InTransaction();
            try
            {
                if (!isTransaction)
                {
                    db.BeginTransaction();
                }
                db.Delete(StringTable.Get(37775),
                    StringTable.Get(37577),
                    new string[] { TextHelper.FormatDateLong(date) });
                if (!isTransaction)
                {
                    db.SetTransactionSuccessful();
                }
            }
            finally
            {
                if (!isTransaction)
                {
                    db.EndTransaction();
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Stores a setting as a key/value row with Replace, so the same key is overwritten if that
        /// column is unique.
        /// </summary>
        public void SaveSetting(string key, string value)
        {
            SQLiteDatabase db = WritableDatabase;
            ContentValues contentValues = new ContentValues();

            contentValues.Put(StringTable.Get(37321), key);
            contentValues.Put(StringTable.Get(37421), value);

            bool isTransaction = db.InTransaction();
            try
            {
                if (!isTransaction)
                {
                    db.BeginTransaction();
                }

                db.Replace(StringTable.Get(37794), string.Empty, contentValues);

                if (!isTransaction)
                {
                    db.SetTransactionSuccessful();
                }
            }
            finally
            {
                if (!isTransaction)
                {
                    db.EndTransaction();
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Deletes the setting rows whose key matches; a missing key deletes nothing and raises no
        /// error.
        /// </summary>
        public void DeleteSetting(string key)
        {
            SQLiteDatabase db = WritableDatabase;
            bool isTransaction = db.InTransaction();
            try
            {
                if (!isTransaction)
                {
                    db.BeginTransaction();
                }

                db.Delete(StringTable.Get(37794), StringTable.Get(37292), new string[] { key });

                if (!isTransaction)
                {
                    db.SetTransactionSuccessful();
                }
            }
            finally
            {
                if (!isTransaction)
                {
                    db.EndTransaction();
                    db.Close();
                }
            }
        }

        /// <summary>
        /// Reads every setting into a dictionary; an empty table gives an empty dictionary.
        /// </summary>
        public void LoadSettings(out Dictionary<string, string> settings)
        {
            settings = new Dictionary<string, string>();

            SQLiteDatabase db = WritableDatabase;

            ICursor cursor = null;

            bool isTransaction = db.InTransaction();
            try
            {
                cursor = db.Query(
                    StringTable.Get(37794), new string[] { StringTable.Get(37321), StringTable.Get(37421) }, string.Empty, null, string.Empty, string.Empty, string.Empty);

                cursor.MoveToFirst();
                while (!cursor.IsAfterLast)
                {
                    // Add throws on a repeated key, so the load relies on each key appearing in
                    // only one row.
                    settings.Add(cursor.GetString(0), cursor.GetString(1));
                    cursor.MoveToNext();
                }
                cursor.Close();
            }
            finally
            {
                if (cursor != null)
                {
                    cursor.Close();
                }
                if (!isTransaction)
                {
                    db.Close();
                }
            }
        }
    }
}
