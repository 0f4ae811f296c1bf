using Report.Bll.Helper;
using Report.Model.MKey;
using Report.Model.ReportDB;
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
                // ColumnName comes from nameof, so it is the C# property name as written. Renaming
                // the property on MAccountRpt silently changes this column name too, and it must
                // still match the stored column for sorting to work. This sort is on the same date
                // column as IndexColumn, ascending, so the oldest date comes first.
                ColumnName = nameof(MAccountRpt.RptDate),
                Order = ESqlOrder.ASC,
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
                          ColumnName  = nameof(MAccountRpt.Name),
                          TableName = MAccountRpt.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MAccountRpt.Cost),
                          TableName = MAccountRpt.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MAccountRpt.Click),
                          TableName = MAccountRpt.TableName
                      },
                       new SqlColumn
                      {
                          ColumnName  =nameof(MAccountRpt.Inviwes),
                          TableName = MAccountRpt.TableName
                      }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = nameof(MAccountRpt.RptDate),
              TableName = MAccountRpt.TableName
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
                 MAccountRpt.__Name,
                 MAccountRpt.__Cost,
                 MAccountRpt.__Click,
                 MAccountRpt.__Cpc,
                 MAccountRpt.__Inviwes
          };
      }
      /// <summary>
      /// ReportColumns uses the double-underscore constants of the model rather than nameof. Those
      /// constants may differ from the property names used in GridShowColumns, so keep both in step
      /// when a model column is renamed.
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
                ColumnName = nameof(MAccountRegion.RptDate),
                Order = ESqlOrder.ASC,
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
                          // Province is the row label for the region grid, and Cost and Click
                          // follow it. Inviwes is left out of the grid here, though ReportColumns
                          // has it.
                          ColumnName  = nameof(MAccountRegion.Province),
                          TableName = MAccountRegion.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MAccountRegion.Cost),
                          TableName = MAccountRegion.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MAccountRegion.Click),
                          TableName = MAccountRegion.TableName
                      }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = nameof(MAccountRegion.RptDate),
              TableName = MAccountRegion.TableName
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
                 MAccountRegion.__Province,
                 MAccountRegion.__Cost,
                 MAccountRegion.__Click,
                 MAccountRegion.__Cpc,
                 MAccountRegion.__Inviwes
          };
      }
      /// <summary>
      /// The city grid also shows Conversions, but ReportColumns leaves it out. Extending one list
      /// does not extend the other.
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
                // The sort key and IndexColumn are both RptDate. Changing one without the other
                // leaves the index and the default order on different columns.
                ColumnName = nameof(MCityReport.RptDate),
                Order = ESqlOrder.ASC,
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
                          // City is the row label for the city grid, which shows five columns,
                          // more than the region grid.
                          ColumnName  = nameof(MCityReport.City),
                          TableName =  MCityReport.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MCityReport.Cost),
                          TableName =  MCityReport.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MCityReport.Click),
                          TableName = MCityReport.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MCityReport.Inviwes),
                          TableName = MCityReport.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MCityReport.Conversions),
                          TableName = MCityReport.TableName
                      }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = nameof(MCityReport.RptDate),
              TableName = MCityReport.TableName
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
                 MCityReport.__City,
                 MCityReport.__Cost,
                 MCityReport.__Click,
                 MCityReport.__Cpc,
                 MCityReport.__Inviwes
          };
      }

      /// <summary>
      /// This report has a single grid column, Cost. Its ReportColumns list holds rates and a
      /// per-action figure that none of the other reports use.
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
                // The invalid-click report sorts and indexes on PVDate, not RptDate like the other
                // reports. Code that expects a column called RptDate on every report will not find
                // it here.
                ColumnName = nameof(MInvalidClick.PVDate),
                Order = ESqlOrder.ASC,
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
                          ColumnName  = nameof(MInvalidClick.Cost),
                          TableName =  MInvalidClick.TableName
                      }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = nameof(MInvalidClick.PVDate),
              TableName = MInvalidClick.TableName
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
            
                 MInvalidClick.__Cost,
                 MInvalidClick.__CostInviwes,
                 MInvalidClick.__CostRate,
                 MInvalidClick.__CPA
          };
      }
      /// <summary>
      /// Campaign-level setup. The grid shows only Name and Cost, while Click, Cpc and Inviwes are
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
                ColumnName = nameof(MPlan.RptDate),
                Order = ESqlOrder.ASC,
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
                          ColumnName  = nameof(MPlan.Name),
                          TableName = MPlan.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MPlan.Cost),
                          TableName = MPlan.TableName
                      }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = nameof(MPlan.RptDate),
              TableName = MPlan.TableName
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
                 MPlan.__Name,
                 MPlan.__Cost,
                 MPlan.__Click,
                 MPlan.__Cpc,
                 MPlan.__Inviwes
          };
      }
      /// <summary>
      /// Ad-group setup. The grid shows both Name and Title, but ReportColumns starts at Title and
      /// has no Name entry.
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
                ColumnName = nameof(MGroup.RptDate),
                Order = ESqlOrder.ASC,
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
                          // Name and Title are shown side by side, and the grid follows the order
                          // of this list.
                          ColumnName  = nameof(MGroup.Name),
                          TableName = MGroup.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  = nameof(MGroup.Title),
                          TableName = MGroup.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MGroup.Cost),
                          TableName = MGroup.TableName
                      }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = nameof(MGroup.RptDate),
              TableName = MGroup.TableName
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
                 MGroup.__Title,
                 MGroup.__Cost,
                 MGroup.__Click,
                 MGroup.__Cpc,
                 MGroup.__Inviwes
          };
      }
        /// <summary>
        /// Creative-level setup, laid out the same way as Account: name, cost, clicks and Inviwes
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
                ColumnName = nameof(MTemplate.RptDate),
                Order = ESqlOrder.ASC,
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
                          ColumnName  = nameof(MTemplate.Name),
                          TableName = MTemplate.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MTemplate.Cost),
                          TableName = MTemplate.TableName
                          
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MTemplate.Click),
                          TableName = MTemplate.TableName
                      },
                       new SqlColumn
                      {
                          ColumnName  =nameof(MTemplate.Inviwes),
                          TableName= MTemplate.TableName
                      }
          };
            /// <summary>
            /// 索引列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn
            {
                ColumnName = nameof(MTemplate.RptDate),
                TableName = MTemplate.TableName
            };
            /// <summary>
            /// 报表所有列
            /// </summary>
            public static List<string> ReportColumns = new List<string>
          {
                 MTemplate.__Name,
                 MTemplate.__Cost,
                 MTemplate.__Click,
                 MTemplate.__Cpc,
                 MTemplate.__Inviwes
          };
        }
        /// <summary>
        /// Keyword setup. ReportColumns adds __Class after the usual five entries. Only Keyword and
        /// Queryword carry that entry.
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
                ColumnName = nameof(MKeyword.RptDate),
                Order = ESqlOrder.ASC,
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
                          ColumnName  = nameof(MKeyword.Name),
                          TableName= MKeyword.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MKeyword.Cost),
                          TableName= MKeyword.TableName
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MKeyword.Click),
                          TableName= MKeyword.TableName
                      },
                       new SqlColumn
                      {
                          ColumnName  =nameof(MKeyword.Inviwes),
                          TableName= MKeyword.TableName
                      }
          };
            /// <summary>
            /// 索引列
            /// </summary>
            public static SqlColumn IndexColumn = new SqlColumn
            {
                ColumnName = nameof(MKeyword.RptDate),
                TableName= MKeyword.TableName
            };
            /// <summary>
            /// 报表所有列
            /// </summary>
            public static List<string> ReportColumns = new List<string>
          {
                 MKeyword.__Name,
                 MKeyword.__Cost,
                 MKeyword.__Click,
                 MKeyword.__Cpc,
                 MKeyword.__Inviwes,
                 MKeyword.__Class
          };
        }
      /// <summary>
      /// Search-term setup. It shows the most grid columns of any report here: the base four,
      /// Conversions, and the Bid, Pv and Ip query counts with their rates. ReportColumns still
      /// lists only six entries.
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
                ColumnName = nameof(MQueryword.RptDate),
                Order = ESqlOrder.ASC,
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
                          // index column below set no TableName, so they carry only the property
                          // name. Any code that qualifies columns by table gets no table from this
                          // class.
                          ColumnName  = nameof(MQueryword.Name)
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MQueryword.Cost)
                      },
                      new SqlColumn
                      {
                          ColumnName  =nameof(MQueryword.Click)
                      },
                       new SqlColumn
                      {
                          ColumnName  =nameof(MQueryword.Inviwes)
                      },
                       new SqlColumn
                      {
                          ColumnName  =nameof(MQueryword.Conversions)
                      },
                       new SqlColumn
                       {
                           ColumnName  =nameof(MQueryword.BidQuery)
                       },
                       new SqlColumn
                       {
                           ColumnName  =nameof(MQueryword.PvQuery)
                       },
                       new SqlColumn
                       {
                           ColumnName  =nameof(MQueryword.IpQuery)
                       },
                       new SqlColumn
                       {
                           ColumnName  =nameof(MQueryword.BidQueryrate)
                       },
                       new SqlColumn
                       {
                           ColumnName  =nameof(MQueryword.PvQueryRate)
                       },
                       new SqlColumn
                       {
                           ColumnName  =nameof(MQueryword.IpQueryRate)
                       }
          };
          /// <summary>
          /// 索引列
          /// </summary>
          public static SqlColumn IndexColumn = new SqlColumn
          {
              ColumnName = nameof(MQueryword.RptDate)
          };
          /// <summary>
          /// 报表所有列
          /// </summary>
          public static List<string> ReportColumns = new List<string>
          {
                 MQueryword.__Name,
                 MQueryword.__Cost,
                 MQueryword.__Click,
                 MQueryword.__Cpc,
                 MQueryword.__Inviwes,
                 MQueryword.__Class
          };
      }
  }
}
