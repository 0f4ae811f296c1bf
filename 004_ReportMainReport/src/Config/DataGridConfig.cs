using Report.Model.ReportDB;
using Report.Model.ReportDB.TableColumn;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using System.Collections.Generic;

namespace Report.MainReport.Config
{ 
  /// <summary>
  /// Holds one nested class per report kind. Each class exposes the same four static members:
  /// DefaultSort, GridShowColumns, IndexColumn and ReportColumns. Callers pick a report by choosing
  /// the nested class, so a new report kind should expose the same four members under the same
  /// names.
  /// </summary>
  public  class DataGridConfig
  {
      /// <summary>
      /// The members below are public static fields holding mutable lists and objects. One instance
      /// is shared by every caller for the life of the process, so adding to, removing from or
      /// editing these lists changes the setup for every later user of this report. Copy a list
      /// before changing it for a single view.
      /// </summary>
      public class Account
      {
          /// <summary>
          /// 默认排序字段
          /// </summary>
          public static List<SqlSort> DefaultSort = new List<SqlSort> 
          { 
              new SqlSort
              { 
                // ColumnName is the table's column name, taken from EAccountRpt. Renaming the
                // column in the table means changing that constant too, and it must
                // still match the stored column for sorting to work. This sort is on the same date
                // column as IndexColumn, ascending, so the oldest date comes first.
                ColumnName = EAccountRpt.RDate,
                Order = ESqlOrder.Asc,
                TableName = MAccountRpt.TableName
              }
          };
          /// <summary>
          /// 显示列
          /// </summary>
          public static List<SqlColumn> GridShowColumns = new List<SqlColumn>
          {
                      new SqlColumn
                      {
                          // GridShowColumns sets which columns the data grid shows, and their
                          // order here is the order they appear. It is kept separately from
                          // ReportColumns. Cpc is in ReportColumns but not shown, so the two lists
                          // do not have to match.
                          ColumnName  = EAccountRpt.AccountName,
                          TableName = MAccountRpt.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =EAccountRpt.RCost,
                          TableName = MAccountRpt.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =EAccountRpt.RClick,
                          TableName = MAccountRpt.TableName
                      },
                       new SqlColumn
                      {
                          ColumnName  =EAccountRpt.RImpression,
                          TableName = MAccountRpt.TableName
                      }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = EAccountRpt.RDate,
              TableName = MAccountRpt.TableName
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
                 EAccountRpt.AccountName,
                 EAccountRpt.RCost,
                 EAccountRpt.RClick,
                 EAccountRpt.RCpc,
                 EAccountRpt.RImpression
          };
      }
      /// <summary>
      /// ReportColumns and GridShowColumns both hold the table's column names, so keep both in step
      /// when a table column is renamed.
      /// </summary>
      public class AccountRegion
      {
          /// <summary>
          /// 默认排序字段
          /// </summary>
          public static List<SqlSort> DefaultSort = new List<SqlSort>
          { 
              new SqlSort
              { 
                // Sorted by report date, ascending, like most reports in this file. To show newest
                // first, change Order here rather than reordering data afterwards.
                ColumnName = EAccountRegion.RDate,
                Order = ESqlOrder.Asc,
                TableName = MAccountRegion.TableName
              }
          };
          /// <summary>
          /// 显示列
          /// </summary>
          public static List<SqlColumn> GridShowColumns = new List<SqlColumn>
          {
                      new SqlColumn
                      {
                          // RegionName is the row label for the region grid, and Cost and Click
                          // follow it. Impressions are left out of the grid here, though
                          // ReportColumns has them.
                          ColumnName  = EAccountRegion.RegionName,
                          TableName = MAccountRegion.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =EAccountRegion.RCost,
                          TableName = MAccountRegion.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =EAccountRegion.RClick,
                          TableName = MAccountRegion.TableName
                      }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = EAccountRegion.RDate,
              TableName = MAccountRegion.TableName
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
                 EAccountRegion.RegionName,
                 EAccountRegion.RCost,
                 EAccountRegion.RClick,
                 EAccountRegion.RCpc,
                 EAccountRegion.RImpression
          };
      }
      /// <summary>
      /// The city table's columns (City_Name, R_Date, R_Cost, ...) are not those of ECityReport, so
      /// they are written out here. Extending one list does not extend the other.
      /// </summary>
      public class CityReport
      {
          /// <summary>
          /// 默认排序字段
          /// </summary>
          public static List<SqlSort> DefaultSort = new List<SqlSort>
          { 
              new SqlSort
              { 
                // The sort key and IndexColumn are both R_Date. Changing one without the other
                // leaves the index and the default order on different columns.
                ColumnName = "R_Date",
                Order = ESqlOrder.Asc,
                TableName = MCityReport.TableName
              }
          };
          /// <summary>
          /// 显示列
          /// </summary>
          public static List<SqlColumn> GridShowColumns = new List<SqlColumn>
          {
                      new SqlColumn
                      {
                          // City_Name is the row label for the city grid, which shows four columns,
                          // more than the region grid.
                          ColumnName  = "City_Name",
                          TableName =  MCityReport.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  ="R_Cost",
                          TableName =  MCityReport.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  ="R_Click",
                          TableName = MCityReport.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  ="R_Impression",
                          TableName = MCityReport.TableName
                      }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = "R_Date",
              TableName = MCityReport.TableName
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
                 "City_Name",
                 "R_Cost",
                 "R_Click",
                 "R_Cpc",
                 "R_Impression"
          };
      }

      /// <summary>
      /// This report has a single grid column, InvalidCost. Its ReportColumns list holds the invalid
      /// clicks, their rate and the day's total clicks, which none of the other reports use.
      /// </summary>
      public class InvalidateReport
      {
          /// <summary>
          /// 默认排序字段
          /// </summary>
          public static List<SqlSort> DefaultSort = new List<SqlSort>
          { 
              new SqlSort
              { 
                // The invalid-click report sorts and indexes on RDate, its only date column; it
                // holds one row per day.
                ColumnName = EInvalidClick.RDate,
                Order = ESqlOrder.Asc,
                TableName = MInvalidClick.TableName
              }
          };
          /// <summary>
          /// 显示列
          /// </summary>
          public static List<SqlColumn> GridShowColumns = new List<SqlColumn>
          {
                      new SqlColumn
                      {
                          // This is the only column the grid shows for invalid clicks. An empty
                          // list here would give a grid with no value columns.
                          ColumnName  = EInvalidClick.InvalidCost,
                          TableName =  MInvalidClick.TableName
                      }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = EInvalidClick.RDate,
              TableName = MInvalidClick.TableName
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
            
                 EInvalidClick.InvalidCost,
                 EInvalidClick.InvalidClicks,
                 EInvalidClick.InvalidCtr,
                 EInvalidClick.Clicks
          };
      }
      /// <summary>
      /// Campaign-level setup. The grid shows only Name and Cost, while Click, Cpc and Impression are
      /// listed only under ReportColumns.
      /// </summary>
      public class Plan
      {
          /// <summary>
          /// 默认排序字段
          /// </summary>
          public static List<SqlSort> DefaultSort = new List<SqlSort>
          { 
              new SqlSort
              { 
                // Default order for campaigns is by report date, ascending, not by cost or name.
                ColumnName = MPlan.CRDate,
                Order = ESqlOrder.Asc,
                TableName = MPlan.TableName
              }
          };
          /// <summary>
          /// 显示列
          /// </summary>
          public static List<SqlColumn> GridShowColumns = new List<SqlColumn>
          {
                      new SqlColumn
                      {
                          // The first grid column is the campaign name, and Cost follows it.
                          ColumnName  = MPlan.CPlanName,
                          TableName = MPlan.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =MPlan.CRCost,
                          TableName = MPlan.TableName
                      }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = MPlan.CRDate,
              TableName = MPlan.TableName
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
                 MPlan.CPlanName,
                 MPlan.CRCost,
                 MPlan.CRClick,
                 MPlan.CRCpc,
                 MPlan.CRImpression
          };
      }
      /// <summary>
      /// Ad-group setup. The grid shows the group name and Cost, while ReportColumns adds Click, Cpc
      /// and Impression.
      /// </summary>
      public class Group
      {
          /// <summary>
          /// 默认排序字段
          /// </summary>
          public static List<SqlSort> DefaultSort = new List<SqlSort>
          { 
              new SqlSort
              { 
                // Ad groups are sorted by date only. Rows that share a date get no further order
                // from this list.
                ColumnName = MGroup.CnRDate,
                Order = ESqlOrder.Asc,
                TableName = MGroup.TableName
              }
          };
          /// <summary>
          /// 显示列
          /// </summary>
          public static List<SqlColumn> GridShowColumns = new List<SqlColumn>
          {
                      new SqlColumn
                      {
                          // The group name comes first, and the grid follows the order
                          // of this list.
                          ColumnName  = MGroup.CnGroupName,
                          TableName = MGroup.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =MGroup.CnRCost,
                          TableName = MGroup.TableName
                      }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = MGroup.CnRDate,
              TableName = MGroup.TableName
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
                 MGroup.CnGroupName,
                 MGroup.CnRCost,
                 MGroup.CnRClick,
                 MGroup.CnRCpc,
                 MGroup.CnRImpression
          };
      }
        /// <summary>
        /// Creative-level setup, laid out the same way as Account: name, cost, clicks and impressions
        /// in the grid, with Cpc added in ReportColumns.
        /// </summary>
        public class Template
        {
            /// <summary>
            /// 默认排序字段
            /// </summary>
            public static List<SqlSort> DefaultSort = new List<SqlSort> 
          { 
              new SqlSort
              { 
                // A single sort entry on the date. Add more entries to this list to sort within a
                // date, since the list form allows several keys.
                ColumnName = ETemplate.RDate,
                Order = ESqlOrder.Asc,
                TableName = MTemplate.TableName 
              }
          };
            /// <summary>
            /// 显示列
            /// </summary>
            public static List<SqlColumn> GridShowColumns = new List<SqlColumn>
          {
                      new SqlColumn
                      {
                          // The grid shows the creative name first, then the three figures in the
                          // order listed.
                          ColumnName  = ETemplate.TemIdeaDes,
                          TableName = MTemplate.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =ETemplate.RCost,
                          TableName = MTemplate.TableName
                          
                      },
                      new SqlColumn
                      {
                          ColumnName  =ETemplate.RClick,
                          TableName = MTemplate.TableName
                      },
                       new SqlColumn
                      {
                          ColumnName  =ETemplate.RImpression,
                          TableName= MTemplate.TableName
                      }
          };
            /// <summary>
            /// 索引列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn
            {
                ColumnName = ETemplate.RDate,
                TableName = MTemplate.TableName
            };
            /// <summary>
            /// 报表所有列
            /// </summary>
            public static List<string> ReportColumns = new List<string>
          {
                 ETemplate.TemIdeaDes,
                 ETemplate.RCost,
                 ETemplate.RClick,
                 ETemplate.RCpc,
                 ETemplate.RImpression
          };
        }
        /// <summary>
        /// Keyword setup, laid out the same way as Account.
        /// </summary>
        public class Keyword
        {
            /// <summary>
            /// 默认排序字段
            /// </summary>
            public static List<SqlSort> DefaultSort = new List<SqlSort> 
          { 
              new SqlSort
              { 
                // Keywords are sorted ascending on their report date, which is also the index
                // column below.
                ColumnName = EKeyword.RDate,
                Order = ESqlOrder.Asc,
                TableName = MKeyword.TableName
              }
          };
            /// <summary>
            /// 显示列
            /// </summary>
            public static List<SqlColumn> GridShowColumns = new List<SqlColumn>
          {
                      new SqlColumn
                      {
                          // The keyword grid shows the same four columns as the Account and
                          // creative grids.
                          ColumnName  = EKeyword.KeywordName,
                          TableName= MKeyword.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =EKeyword.RCost,
                          TableName= MKeyword.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =EKeyword.RClick,
                          TableName= MKeyword.TableName
                      },
                       new SqlColumn
                      {
                          ColumnName  =EKeyword.RImpression,
                          TableName= MKeyword.TableName
                      }
          };
            /// <summary>
            /// 索引列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn
            {
                ColumnName = EKeyword.RDate,
                TableName= MKeyword.TableName
            };
            /// <summary>
            /// 报表所有列
            /// </summary>
            public static List<string> ReportColumns = new List<string>
          {
                 EKeyword.KeywordName,
                 EKeyword.RCost,
                 EKeyword.RClick,
                 EKeyword.RCpc,
                 EKeyword.RImpression
          };
        }
      /// <summary>
      /// Search-term setup. The grid shows the base four columns (the queryword table has no
      /// conversion or query-count columns), and ReportColumns adds Cpc.
      /// </summary>
      public class Queryword
      {
          /// <summary>
          /// 默认排序字段
          /// </summary>
          public static List<SqlSort> DefaultSort = new List<SqlSort> 
          { 
              new SqlSort
              { 
                // Unlike its grid and index columns, this sort does set TableName, so it is
                // qualified by table even though the columns are not.
                ColumnName = EQueryword.RDate,
                Order = ESqlOrder.Asc,
                TableName = MQueryword.TableName
              }
          };
          /// <summary>
          /// 显示列
          /// </summary>
          public static List<SqlColumn> GridShowColumns = new List<SqlColumn>
          {
                      new SqlColumn
                      {
                          // Unlike every other report here, these search-term columns and the
                          // index column below set no TableName, so they carry only the column
                          // name. Any code that qualifies columns by table gets no table from this
                          // class.
                          ColumnName  = EQueryword.Queryword
                      },
                      new SqlColumn
                      {
                          ColumnName  =EQueryword.RCost
                      },
                      new SqlColumn
                      {
                          ColumnName  =EQueryword.RClick
                      },
                       new SqlColumn
                      {
                          ColumnName  =EQueryword.RImpression
                      }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = EQueryword.RDate
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
                 EQueryword.Queryword,
                 EQueryword.RCost,
                 EQueryword.RClick,
                 EQueryword.RCpc,
                 EQueryword.RImpression
          };
      }
  }
}
