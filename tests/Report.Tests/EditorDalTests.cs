/*
 * Checks three SQLite data-access classes against a database file in a temporary directory that
 * each test instance gets to itself. For the insert and replace commands the test holds no schema:
 * it reads the column and placeholder lists out of each command's own text, creates a table with
 * those columns, binds every placeholder to its own name and checks that each column got the value
 * meant for it. For the detail table it seeds two soft-deleted rows and checks that update and
 * restore change only the rows they target, reading each row back as one comma-joined string.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Editor.DalSQLite.EditorDB;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Xunit;

namespace Report.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test and calls Dispose after it, so no table or row
    /// carries over from one test to the next.
    /// </summary>
    public class EditorDalTests : IDisposable
    {
        readonly string _dir = Directory.CreateTempSubdirectory().FullName;
        readonly SQLiteConnection _conn;

        public EditorDalTests()
        {
            _conn = new SQLiteConnection("Data Source=" + Path.Combine(_dir, "editor.db"));
            _conn.Open();
        }

        /// <summary>
        /// The connection is disposed first so the database file is released before its directory
        /// is deleted recursively.
        /// </summary>
        public void Dispose() { _conn.Dispose(); Directory.Delete(_dir, true); }

        [Fact]
        public void SeniorGolden_InsertAndReplaceWriteEachValueToItsColumn()
        {
            var dal = new DSeniorGolden();
            using DbCommand insert = dal.GetInsertCommand(_conn), replace = dal.GetReplaceCommand(_conn);
            InsertThenReplace(JW_SeniorGolden.TableName, insert, replace);
        }

        [Fact]
        public void SeniorAndroidMulti_InsertAndReplaceWriteEachValueToItsColumn()
        {
            var dal = new DSeniorAndroidMulti();
            using DbCommand insert = dal.GetInsertCommand(_conn), replace = dal.GetReplaceCommand(_conn);
            InsertThenReplace(JW_SeniorAndroidMulti.TableName, insert, replace);
        }

        [Fact]
        public void SeniorDetail_UpdateByUuidSetsTheNamedColumnsOfThatRowOnly()
        {
            CreateDetail();
            // Only Name and DeleteBy are named, so in the expected "c,0,3,9,x" for row 2, IsValid,
            // LastEditBy and LastEditTime keep their seeded values and row 1 stays untouched.
            using var c = new DSeniorDetail().GetUpdateCommand(_conn, 2, "Name", "DeleteBy");
            c.Parameters.Add(new SQLiteParameter("@Name", "c"));
            c.Parameters.Add(new SQLiteParameter("@DeleteBy", 3));
            // ExecuteNonQuery returns the number of rows changed, so 1 shows that the uuid 2 alone
            // picked the row.
            Assert.Equal(1, c.ExecuteNonQuery());
            Assert.Equal("a,0,9,9,x", Detail(1));
            Assert.Equal("c,0,3,9,x", Detail(2));
        }

        [Fact]
        public void SeniorDetail_RestoreByConditionsRevivesTheRowsMatchingAll()
        {
            CreateDetail();
            // Name "b" and IsValid 0 together match only row 2; row 1 is also soft-deleted, so
            // IsValid alone would match both rows.
            var where = new List<SqlWhere> { new SqlWhere { ColumnName = "Name", Value = "b" }, new SqlWhere { ColumnName = "IsValid", Value = 0 } };
            using var c = new DSeniorDetail().GetRestoreCommand(_conn, where);
            Assert.Equal(1, c.ExecuteNonQuery());
            Assert.Equal("a,0,9,9,x", Detail(1));
            // Restoring sets IsValid to 1, DeleteBy and LastEditBy to 0, and LastEditTime to empty
            // text, as the trailing comma shows.
            Assert.Equal("b,1,0,0,", Detail(2));
        }

        [Fact]
        public void SeniorDetail_RestoreByUuidRevivesThatRow()
        {
            CreateDetail();
            using var c = new DSeniorDetail().GetRestoreCommand(_conn, 1);
            Assert.Equal(1, c.ExecuteNonQuery());
            Assert.Equal("a,1,0,0,", Detail(1));
            Assert.Equal("b,0,9,9,x", Detail(2));
        }

        // The library holds no schema: the table takes every column the two commands name, keyed by ID.
        // The insert writes row 1, then the replace on key 1 overwrites it (the insert's own columns go back to NULL).
        void InsertThenReplace(string table, DbCommand insert, DbCommand replace)
        {
            var cols = Names(insert, 0).Concat(Names(replace, 0)).Where(n => !IsId(n)).Distinct(StringComparer.OrdinalIgnoreCase);
            // SQLite accepts columns with no declared type, so each one stores the text bound to
            // it unchanged.
            Exec("CREATE TABLE " + table + " (ID INTEGER PRIMARY KEY, " + string.Join(",", cols) + ")");
            Run(insert);
            AssertWritten(Row(table), insert);
            Run(replace);
            var row = Row(table);
            AssertWritten(row, replace);
            // ID is bound to 1 by Run, and an INTEGER PRIMARY KEY reads back as a long, hence 1L.
            Assert.Equal(1L, row["ID"]);
            // REPLACE on an existing key deletes that row and inserts a new one, so a column that
            // only the insert names is NULL afterwards.
            Assert.All(Names(insert, 0).Except(Names(replace, 0), StringComparer.OrdinalIgnoreCase), n => Assert.Equal(DBNull.Value, row[n]));
        }

        // 0: the columns of an INSERT/REPLACE text, 1: its placeholders.
        static string[] Names(DbCommand c, int n) => c.CommandText.Split('(', ')')[2 * n + 1].Split(',').Select(s => s.Trim()).ToArray();

        /// <summary>
        /// Matches the key column whatever its case.
        /// </summary>
        static bool IsId(string n) => n.Equals("ID", StringComparison.OrdinalIgnoreCase);

        // Binds each placeholder to its name without the prefix (the key to 1) and runs the command.
        static void Run(DbCommand c)
        {
            // Substring(1) drops the one-character prefix, so "@Name" is bound to "Name"; the key
            // is bound to 1 instead, so the replace lands on the row the insert wrote.
            foreach (string p in Names(c, 1)) { c.Parameters.Add(new SQLiteParameter(p, IsId(p.Substring(1)) ? 1 : p.Substring(1))); }
            c.ExecuteNonQuery();
        }

        // Each written column holds the value bound to its placeholder, which its name ends with.
        static void AssertWritten(Dictionary<string, object> row, DbCommand c)
        {
            // Assert.EndsWith takes the expected ending first: the column name must end with the
            // stored text. A NULL column fails the string cast, so every named column must have
            // been written.
            foreach (string n in Names(c, 0).Where(n => !IsId(n))) { Assert.EndsWith((string)row[n], n, StringComparison.OrdinalIgnoreCase); }
        }

        Dictionary<string, object> Row(string table)
        {
            // Both commands target a table of their own, so the whole table is the row under test.
            using var c = new SQLiteCommand("SELECT * FROM " + table, _conn);
            using var r = c.ExecuteReader();
            Assert.True(r.Read());
            // Keys ignore case so that lookups by the spelling in the command text find the column
            // the table reports.
            var row = Enumerable.Range(0, r.FieldCount).ToDictionary(r.GetName, r.GetValue, StringComparer.OrdinalIgnoreCase);
            // Exactly one row: the replace must overwrite row 1, not add a second row.
            Assert.False(r.Read());
            return row;
        }

        // Two soft-deleted rows.
        void CreateDetail()
        {
            // UUID is the row key that the update and restore commands address.
            Exec("CREATE TABLE " + JW_SeniorDetail.TableName + " (UUID INTEGER PRIMARY KEY, Name, IsValid, DeleteBy, LastEditBy, LastEditTime)");
            // Both rows start soft-deleted with DeleteBy and LastEditBy 9 and LastEditTime 'x', so
            // every change the commands make is visible.
            Exec("INSERT INTO " + JW_SeniorDetail.TableName + " VALUES (1,'a',0,9,9,'x'),(2,'b',0,9,9,'x')");
        }

        string Detail(long uuid)
        {
            // In SQLite, || with a NULL operand yields NULL, which would make ExecuteScalar return
            // DBNull and the string cast throw; a trailing comma therefore means empty text, not
            // NULL.
            using var c = new SQLiteCommand("SELECT Name||','||IsValid||','||DeleteBy||','||LastEditBy||','||LastEditTime FROM " + JW_SeniorDetail.TableName + " WHERE UUID=" + uuid, _conn);
            return (string)c.ExecuteScalar();
        }

        void Exec(string sql)
        {
            using var c = new SQLiteCommand(sql, _conn);
            c.ExecuteNonQuery();
        }
    }
}
