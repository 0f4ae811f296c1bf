using System.Collections.Generic;
using System.IO;
using System.Linq;
using Report.DataSqlite.Manager;
using Report.MainReport.Config;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.SQL.Model;
using Xunit;

namespace Report.Tests
{
    [Collection("Platform")]
    public class MainReportTests
    {
        // Every grid set-up selects, sorts and indexes on columns its table has: SQLite throws on an unknown one.
        [Fact]
        public void EveryGridConfigSelectsColumnsOfItsTable()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            Report.Model.Config.ReportConfig.ReportDataPath = dir;
            try
            {
                using var conn = new DBManager().DbCon.GetConn(new DBKey { DBType = EDBType.SQLite, Key = "7" });
                var grids = typeof(DataGridConfig).GetNestedTypes();
                Assert.Equal(9, grids.Length);
                foreach (var grid in grids)
                {
                    T Get<T>(string name) => (T)grid.GetField(name).GetValue(null);
                    var sorts = Get<List<SqlSort>>("DefaultSort");
                    var index = Get<SqlColumn>("IndexColumn");
                    string table = sorts[0].TableName;
                    Assert.Equal(sorts[0].ColumnName, index.ColumnName);
                    var columns = Get<List<SqlColumn>>("GridShowColumns").Append(index).Select(c => (c.TableName ?? table) + "." + c.ColumnName)
                        .Concat(Get<List<string>>("ReportColumns"));
                    using var cmd = conn.CreateCommand();
                    cmd.CommandText = "SELECT " + string.Join(",", columns) + " FROM " + table
                        + " ORDER BY " + string.Join(",", sorts.Select(s => s.TableName + "." + s.ColumnName + " " + s.Order));
                    cmd.ExecuteReader().Dispose();
                }
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
