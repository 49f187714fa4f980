// Stand-in for the Android platform (Mono.Android): Android.Database and
// Android.Database.Sqlite. SQLite on Android is a device subsystem, so every database call throws.
using System;
using Android.Content;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }
        bool IsAfterLast { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        int GetInt(int columnIndex);
        double GetDouble(int columnIndex);
        string GetString(int columnIndex);
        void Close();
    }
}

namespace Android.Database.Sqlite
{
    [Flags]
    public enum DatabaseOpenFlags
    {
        ReadOnly = 1
    }

    public class SQLiteException : Exception
    {
    }

    public class SQLiteDatabase
    {
        private SQLiteDatabase()
        {
        }

        public interface ICursorFactory
        {
        }

        public static SQLiteDatabase Create(ICursorFactory factory) => throw StandIn.Unsupported("SQLiteDatabase.Create");

        public static SQLiteDatabase OpenDatabase(string path, ICursorFactory factory, DatabaseOpenFlags flags)
        {
            throw StandIn.Unsupported("SQLiteDatabase.OpenDatabase");
        }

        public bool InTransaction() => throw StandIn.Unsupported("SQLiteDatabase.InTransaction");

        public void BeginTransaction() => throw StandIn.Unsupported("SQLiteDatabase.BeginTransaction");

        public void SetTransactionSuccessful() => throw StandIn.Unsupported("SQLiteDatabase.SetTransactionSuccessful");

        public void EndTransaction() => throw StandIn.Unsupported("SQLiteDatabase.EndTransaction");

        public void ExecSQL(string sql) => throw StandIn.Unsupported("SQLiteDatabase.ExecSQL");

        public ICursor Query(string table, string[] columns, string selection, string[] selectionArgs, string groupBy, string having, string orderBy)
        {
            throw StandIn.Unsupported("SQLiteDatabase.Query");
        }

        public ICursor RawQuery(string sql, string[] selectionArgs) => throw StandIn.Unsupported("SQLiteDatabase.RawQuery");

        public long Replace(string table, string nullColumnHack, ContentValues initialValues) => throw StandIn.Unsupported("SQLiteDatabase.Replace");

        public long InsertOrThrow(string table, string nullColumnHack, ContentValues values) => throw StandIn.Unsupported("SQLiteDatabase.InsertOrThrow");

        public int Delete(string table, string whereClause, string[] whereArgs) => throw StandIn.Unsupported("SQLiteDatabase.Delete");

        public void Close() => throw StandIn.Unsupported("SQLiteDatabase.Close");
    }

    public abstract class SQLiteOpenHelper : IDisposable
    {
        private readonly Context context;
        private readonly string name;
        private readonly int version;

        /// <summary>
        /// The factory argument is ignored, and context, name and version are only stored.
        /// </summary>
        protected SQLiteOpenHelper(Context context, string name, SQLiteDatabase.ICursorFactory factory, int version)
        {
            this.context = context;
            this.name = name;
            this.version = version;
        }

        public SQLiteDatabase WritableDatabase => throw StandIn.Unsupported("SQLiteOpenHelper.WritableDatabase");

        /// <summary>
        /// Never called here, since WritableDatabase throws before any database is opened; Android
        /// calls OnCreate when it first creates the file and OnUpgrade when the stored version is
        /// lower.
        /// </summary>
        public abstract void OnCreate(SQLiteDatabase db);

        public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);

        // No database is ever opened here, so there is nothing to close.
        public void Close()
        {
        }

        public void Dispose() => Close();
    }
}
