/*
 * Helpers that give each test new database files in a temporary folder and reach page members by
 * reflection. Create must run first, because Exec, Master and Scalar open files under
 * Define.startupPath_App. Page builds a page without running its constructor. Call, Get and Set
 * find instance members by name, public or not.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using SQLitePCL;
using Xunit;

// Define.startupPath_App 과 Define.MacAdress 는 static : 테스트를 하나씩 돌린다
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RFIDIM_Mobile.Tests
{
    // 스키마 파일로 다섯 DB를 임시 폴더에 만들고, 페이지를 생성자 없이 만들어 그 메서드를 부른다
    static class TestDb
    {
        public static void Create()
        {
            // A new GUID-named folder on each Create keeps one test's rows out of the next test.
            Define.startupPath_App = Path.Combine(Path.GetTempPath(), "rfidim-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Define.startupPath_App);
            foreach (string name in new[] { "RFIDDB", "PDADB", "MASTER", "license", "HISTORY" })
            {
                // Each schema script is read from the Schema folder beside the test assembly.
                Exec(name, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema", name + ".sql")));
                // ATTACH 는 코드가 만드는 Windows 식 경로 '{폴더}\NAME' 를 연다
                File.CreateSymbolicLink(Define.startupPath_App + "\\" + name, Path.Combine(Define.startupPath_App, name));
            }
        }

        public static void Exec(string name, string sql)
        {
            // sqlite3_exec runs each statement in the string, so a whole schema script or a
            // multi-row seed goes in one call. Any error fails the assert.
            using (var db = new SQLite.SQLiteConnection(Path.Combine(Define.startupPath_App, name)))
                Assert.Equal(raw.SQLITE_OK, raw.sqlite3_exec(db.Handle, sql));
        }

        // 작업 화면들처럼 MASTER 에 RFIDDB, PDADB 를 붙여 실행
        public static List<T> Master<T>(string sql) where T : new()
        {
            using (var db = new SQLite.SQLiteConnection(Path.Combine(Define.startupPath_App, "MASTER")))
            {
                db.Execute(string.Format("ATTACH '{0}\\RFIDDB' AS RFIDDB", Define.startupPath_App));
                db.Execute(string.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App));
                // ExecuteQuery maps result columns onto T's members by name.
                return db.CreateCommand(sql).ExecuteQuery<T>();
            }
        }

        public static string Scalar(string sql)
        {
            using (var db = new SQLite.SQLiteConnection(Path.Combine(Define.startupPath_App, "PDADB")))
                return db.ExecuteScalar<string>(sql);
        }

        public static void Master(string sql)
        {
            using (var db = new SQLite.SQLiteConnection(Path.Combine(Define.startupPath_App, "MASTER")))
            {
                // Only PDADB is attached here, which is enough for the work inserts and deletes.
                db.Execute(string.Format("ATTACH '{0}\\PDADB' AS PDADB", Define.startupPath_App));
                db.Execute(sql);
            }
        }

        public static T Page<T>() => (T)RuntimeHelpers.GetUninitializedObject(typeof(T));

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// A null argument must be wrapped as new object[] { null }, because a bare null would be
        /// taken as the params array itself.
        /// </summary>
        public static object Call(object page, string method, params object[] args) => page.GetType().GetMethod(method, All).Invoke(page, args);

        public static T Get<T>(object page, string field) => (T)page.GetType().GetField(field, All).GetValue(page);

        public static void Set(object page, string field, object value) => page.GetType().GetField(field, All).SetValue(page, value);
    }
}
