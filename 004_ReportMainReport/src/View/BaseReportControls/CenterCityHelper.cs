using System.Collections.Generic;
using System.Data.Common;
using Report.Bll;
using Report.Bll.BLLManager;
using Report.MainReport.Config;
using Report.Model.Common;
using Report.Model.ReportDB;
using Report.Model.SQL.Model;
using Report.Model;

namespace Report.MainReport.View.BaseReportControls
{
    /// <summary>
    /// 区域（城市）: the city report (rows per plan and city) on CenterCity.
    /// </summary>
    public class CenterCityHelper : CenterHelper<MCityReport, VCity>
    {
        public CenterCityHelper(CenterCity aControl)
            : base(aControl, BLLFactory.CityReport, DataGridConfig.CityReport.DefaultSort, DataGridConfig.CityReport.IndexColumn)
        {
        }

        protected override long Key(MCityReport aRow)
        {
            return aRow.ID;
        }

        protected override void SetSelected(VCity aRow, bool aCheck)
        {
            aRow.ProSelected = aCheck;
        }

        protected override List<object> GridLoadData(DBKey aKey, List<long> aUUIDs, SqlColumn[] aColumns)
        {
            return BTable.GridLoadData<MCityReport>(BLLFactory.CityReport, BLLFactory.CityReport.GetSelectSingleCommand, aKey, aUUIDs, ByCity(mRecordReportFilter), aColumns, Key, m =>
            {
                VCity row = new VCity();
                row.CopyNew(m);
                return row;
            });
        }

        /// <summary>
        /// Over a range a plan's city is one row: its first row stands for its rows, which all carry its totals.
        /// </summary>
        protected override DbCommand GridSelectIndexCommand(DBKey aKey, List<SqlWhere> aWheres, List<SqlSort> aSorts, SqlColumn aIndexColumn)
        {
            return BLLFactory.CityReport.GetSelectSingleCommand(BLLFactory.DBManager.DbCon.GetConn(aKey), ByCity(mRecordReportFilter), null, aWheres, aSorts, null, new SqlColumn
            {
                ColumnName = mRecordReportFilter.IsSingleDay ? "ID" : "MIN(" + MCityReport.TableName + ".ID) OVER (PARTITION BY " + MCityReport.TableName + ".Plan_ID, " + MCityReport.TableName + ".City_ID)"
            }, aIndexColumn);
        }

        /// <summary>
        /// The filter as the city report query takes it: at the city level, so that each row carries its
        /// own city's totals (of its plan).
        /// </summary>
        public static BaseReportFileFilter ByCity(BaseReportFileFilter aFilter)
        {
            return new BaseReportFileFilter { AccountId = aFilter.AccountId, StartDate = aFilter.StartDate, EndDate = aFilter.EndDate, IsSingleDay = aFilter.IsSingleDay, ReportMold = aFilter.ReportMold, ReportLevel = BaseReportLevel.City };
        }

        /// <summary>
        /// The plan's column only at plan level, as in GetContentData.
        /// </summary>
        protected override List<string> ExportTitles(BaseReportFileFilter aFilter)
        {
            List<string> lstTitle = new List<string> { "日期范围", "账户名称", "计划名称", "省份", "城市", "展现次数", "点击次数", "点击率", "花费", "平均点击价格" };
            if (aFilter.ReportLevel != BaseReportLevel.BaseReport_Plan)
            {
                lstTitle.Remove("计划名称");
            }
            return lstTitle;
        }

        /// <summary>
        /// 日期范围, 账户名称, 计划名称 (plan level only), 省份, 城市, 展现次数, 点击次数, 点击率, 花费, 平均点击价格
        /// </summary>
        public static List<string> GetContentData(VCity cityRpt, BaseReportFileFilter fileFilter)
        {
            List<string> lstContent = new List<string> { cityRpt.VDateRange, cityRpt.VAccountName, cityRpt.PlanName, cityRpt.ProvinceName, cityRpt.CityName,
                cityRpt.RImpression.ToString(), cityRpt.RClick.ToString(), cityRpt.VRCtr, cityRpt.RCost.ToString(), cityRpt.VRCpc };
            if (fileFilter.ReportLevel != BaseReportLevel.BaseReport_Plan)
            {
                lstContent.RemoveAt(2);
            }
            return lstContent;
        }
    }
}
