// Example: creates the SeniorGolden table in a temporary SQLite file, runs the library's insert and
// replace commands with their parameters bound, and prints the rows read back.
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Editor.DalSQLite.EditorDB;
using Editor.Domain.EditorDB;

string file = Path.Combine(Path.GetTempPath(), "editordal-" + Guid.NewGuid().ToString("N") + ".db");
using (var conn = new SQLiteConnection("Data Source=" + file))
{
    conn.Open();
    var dal = new DSeniorGolden();
    using DbCommand insert = dal.GetInsertCommand(conn), replace = dal.GetReplaceCommand(conn);

    // The library holds no schema: the table takes every column its two commands name, keyed by Id.
    var columns = Names(insert, 0).Concat(Names(replace, 0)).Distinct(StringComparer.OrdinalIgnoreCase).Skip(1);
    using (var create = new SQLiteCommand("CREATE TABLE " + JW_SeniorGolden.TableName + " (Id INTEGER PRIMARY KEY, " + string.Join(", ", columns) + ")", conn)) { create.ExecuteNonQuery(); }

    Bind(insert, (":rasterid", 7), (":writeTime", "2024-05-01 08:00:00"), (":lbr_B1", 0.42));
    Console.WriteLine("insert: new row id " + insert.ExecuteScalar());
    Bind(replace, ("@Id", 2), ("@Name", "golden"), ("@PropertyValue", 3.5));
    replace.ExecuteNonQuery();
    Bind(replace, ("@Id", 2), ("@Name", "golden, replaced"), ("@PropertyValue", 4.5));
    replace.ExecuteNonQuery();

    using var read = new SQLiteCommand("SELECT Id, K_Rasterid, K_WriteTime, LBR_B1, Name, PropertyValue FROM " + JW_SeniorGolden.TableName + " ORDER BY Id", conn);
    using var r = read.ExecuteReader();
    Console.WriteLine(string.Join(" | ", Enumerable.Range(0, r.FieldCount).Select(r.GetName)));
    while (r.Read()) { Console.WriteLine(string.Join(" | ", Enumerable.Range(0, r.FieldCount).Select(i => r.IsDBNull(i) ? "NULL" : r.GetValue(i)))); }
}
File.Delete(file);

// The n-th bracketed list of an INSERT/REPLACE text: 0 = its columns, 1 = its placeholders.
static string[] Names(DbCommand c, int n) => c.CommandText.Split('(', ')')[2 * n + 1].Split(',').Select(s => s.Trim()).ToArray();

// Gives every placeholder a parameter: the value named here, else NULL.
static void Bind(DbCommand c, params (string Name, object Value)[] values)
{
    c.Parameters.Clear();
    foreach (string p in Names(c, 1)) { c.Parameters.Add(new SQLiteParameter(p, values.FirstOrDefault(v => v.Name == p).Value ?? DBNull.Value)); }
}
