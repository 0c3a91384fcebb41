// REPLACEMENT (stubs/): the old SQLitePCL API (SQLiteConnection / Prepare / Step / statement[i])
// that OBVALIA_Login and OBVALIA_Mobile_CEDlg call is not served any more. This small replacement
// holds only the called members and runs real queries by handing on to SQLitePCLRaw, the
// provider that sqlite-net-pcl already brings. A column comes back as object:
// long, double, string, byte[], or null for SQL NULL.
using System;

namespace SQLitePCL
{
    public enum SQLiteResult
    {
        /// <summary>
        /// Only ROW is named, unlike the old SQLitePCL enum, which also names DONE and the error
        /// codes. Other step results come back unnamed.
        /// </summary>
        ROW = raw.SQLITE_ROW
    }

    public interface ISQLiteStatement : IDisposable
    {
        SQLiteResult Step();
        object this[int index] { get; }
    }

    public class SQLiteConnection : IDisposable
    {
        private readonly sqlite3 db;

        static SQLiteConnection()
        {
            raw.SetProvider(new SQLite3Provider_e_sqlite3());
        }

        public SQLiteConnection(string path)
        {
            int result = raw.sqlite3_open_v2(path, out db, raw.SQLITE_OPEN_READWRITE | raw.SQLITE_OPEN_CREATE, null);
            if (result != raw.SQLITE_OK)
                throw new InvalidOperationException(raw.sqlite3_errmsg(db).utf8_to_string());
        }

        public ISQLiteStatement Prepare(string sql)
        {
            if (raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt stmt) != raw.SQLITE_OK)
                throw new InvalidOperationException(raw.sqlite3_errmsg(db).utf8_to_string());
            return new Statement(stmt);
        }

        public void Dispose()
        {
            db.Dispose();
        }

        private class Statement : ISQLiteStatement
        {
            private readonly sqlite3_stmt stmt;

            public Statement(sqlite3_stmt stmt)
            {
                this.stmt = stmt;
            }

            public SQLiteResult Step()
            {
                return (SQLiteResult)raw.sqlite3_step(stmt);
            }

            public object this[int index]
            {
                get
                {
                    switch (raw.sqlite3_column_type(stmt, index))
                    {
                        case raw.SQLITE_INTEGER: return raw.sqlite3_column_int64(stmt, index);
                        case raw.SQLITE_FLOAT: return raw.sqlite3_column_double(stmt, index);
                        case raw.SQLITE_TEXT: return raw.sqlite3_column_text(stmt, index).utf8_to_string();
                        case raw.SQLITE_BLOB: return raw.sqlite3_column_blob(stmt, index).ToArray();
                        default: return null;
                    }
                }
            }

            public void Dispose()
            {
                stmt.Dispose();
            }
        }
    }
}
