/*
 * Builds a before/after optimization comparison workbook for one task. It copies an .xls template
 * into a working file named after the task, then loads report data for the task's account through
 * OptimizeReportHelper.GetReportData using a SQLite-typed key. It writes account totals, budget
 * usage, daily PC and mobile cost, daily PC click rate, and plan, keyword and search-term rows
 * into named sheets through BExcelHelper. Account-level totals are summed from four row lists into
 * MAccountRpt accumulators, and later cells and ratios read those accumulators. The task's cancel
 * flag is checked at three points, and each early exit returns a failed ActionResult. Only a run
 * that reaches SaveData sets aSavePath; every other path leaves it empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;

using Pro.Common;
using Report.Model.Common;
using Report.Bll.BReportFactory.OptimizeReport;
using Report.Model;
using Report.Model.ReportDB;
using Report.Bll.BCommons;


namespace Report.Bll.BReportFactory.OptimizeReport
{
    /// <summary>
    /// 优化前后对比excel
    /// </summary>
    public class OptimizeReportExcel
    {
        /// <summary>
        /// NoInlining keeps this method out of JIT inlining, so it stays a separate frame in stack
        /// traces. It returns Success with the saved file path in aSavePath, or Fail with
        /// "*Cancel*", a template or data-load message, or an exception message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ActionResult CreateReportWork(TaskMate aTaskMate, OptimizeReportConfig aReportInfo, out string aSavePath, TaskCommand aComm)
        {
            // Set first so every return path, including the very first cancel exit, leaves the out
            // parameter assigned and empty.
            aSavePath = string.Empty;
            OptimizeReportData aData = null;
            BExcelHelper aBExcelHelper = null;
            // The data key names the account by its TaskAccountID string and marks the store as
            // SQLite; together with the report config and the command, it is what GetReportData
            // receives.
            DBKey aDBKey = new DBKey();
            aDBKey.Key = aTaskMate.TaskAccountID.ToString();
            aDBKey.DBType = Report.Model.CommEnum.EDBType.SQLite;
            //任务取消？
            if (aTaskMate.TaskCancel)
            {
                // First cancel check runs before any template file is prepared.
                return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "*Cancel*" };
            }
            // This outer try covers template setup and the data query; the sheet-writing stage
            // below has its own catch, and both log the exception and return Fail with its
            // message.
            try
            {
                TimeSpan aSpan = aReportInfo.CurrentEndDate - aReportInfo.CurrentStartDate;
                // Inclusive day count: a start and end six whole days apart give a span of 6 days
                // and iDays 7. TimeSpan.Days drops partial days, so an end time-of-day earlier
                // than the start time-of-day lowers the count by one.
                int iDays = aSpan.Days + 1;

                //模板
                string aTempPath = BGlobalConfig.OptimizeNoCompeteSuggestReportExcel;
                // Filled by InitReportFile with the working-copy path that every later write and
                // the final save use.
                string aTempFile = "";

                // The task UUID becomes the working file name, so each task gets its own file.
                string aFileName = aTaskMate.TaskUuid;

                //执行结果
                if (!BCommon.InitReportFile(aTempPath, aFileName, Report.Model.FileExtension.xls.GetAttachBinderData(), out aTempFile))
                {
                    // A false result from InitReportFile stops the run before any data is loaded.
                    return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "初始化模糊否定建议pdf报告模板出错" };
                }
             
                // Guards the BExcelHelper constructor below against a path that InitReportFile
                // reported but that does not exist on disk.
                if (!File.Exists(aTempFile))
                {
                    return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "*模糊否定建议测检测模板文件为空*" };
                }

                //任务取消？
                if (aTaskMate.TaskCancel)
                {
                    // Second cancel check, placed just before the data query.
                    return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "*Cancel*" };
                }
                //取数据
                aData = new OptimizeReportData();
                // GetReportData fills aData through its out parameter, replacing the instance
                // created on the line above. Its bool result is tested only after the workbook
                // helper has been opened on the working file.
                bool bDataGet = OptimizeReportHelper.GetReportData(aDBKey, aReportInfo, out aData,aComm);
                //设置excel工作簿。

                aBExcelHelper = new BExcelHelper(aTempFile);

                if (!bDataGet)
                {
                    // Returned without saving, so aSavePath stays empty and the working file keeps
                    // only the template contents.
                    return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "*取数失败*" };
                }
                //任务取消？
                if (aTaskMate.TaskCancel)
                {
                    // Third cancel check, after the data load and before any cell is written.
                    return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = "*Cancel*" };
                }

                // These labels feed the two date rows shared by the account table and the budget
                // table. The "before" label uses the start date of the current range and the
                // "after" label uses its end date.
                string sDateOld = "优化前时间：" + aReportInfo.CurrentStartDate.ToString("yyyy年MM月dd日");
                string sDateNow = "优化后时间：" + aReportInfo.CurrentEndDate.ToString("yyyy年MM月dd日");

                //填充账户的投放数据
                MAccountRpt aValueAccount = new MAccountRpt();
                // Four accumulators: aValueAccount holds all current rows, aValueAccount_PC the
                // current PC rows, and the two _Ref objects the reference-period lists. Each keeps
                // its default values when its source list is null or empty.
                MAccountRpt aValueAccount_Ref = new MAccountRpt();
                MAccountRpt aValueAccount_PC = new MAccountRpt();
                MAccountRpt aValueAccount_PC_Ref = new MAccountRpt();

                double iCtrPC, iCtrRef, iCtrAll;
                double iBudget1, iBudSum1, iPercent1, iOther1, iBudget2, iBudSum2, iPercent2, iOther2;

                // Sums cost, impressions and clicks over the current rows, then derives CTR =
                // clicks / impressions and CPC = cost / clicks. For example, 30 clicks over 1000
                // impressions at cost 60 give CTR 0.03 and CPC 2. A zero denominator yields 0
                // through SafeDivide.
                if (aData.List_AccountRpt != null && aData.List_AccountRpt.Count > 0)
                {
                    double iCost = aData.List_AccountRpt.Select(acc => acc.RCost).Sum();
                    aValueAccount.RCost = iCost;
                    long iImc = aData.List_AccountRpt.Select(acc => acc.RImpression).Sum();
                    aValueAccount.RImpression = iImc;
                    long iClick = aData.List_AccountRpt.Select(acc => acc.RClick).Sum();
                    aValueAccount.RClick = iClick;
                    aValueAccount.RCtr = SafeDivide(aValueAccount.RClick, aValueAccount.RImpression);
                    aValueAccount.RCpc = SafeDivide(aValueAccount.RCost, aValueAccount.RClick);
                }
                // Same totals for the current PC rows; these feed the PC figures in the account
                // comparison table.
                if (aData.List_AccountRpt_PC != null && aData.List_AccountRpt_PC.Count > 0)
                {
                    double iCost = aData.List_AccountRpt_PC.Select(acc => acc.RCost).Sum();
                    aValueAccount_PC.RCost = iCost;
                    long iImc = aData.List_AccountRpt_PC.Select(acc => acc.RImpression).Sum();
                    aValueAccount_PC.RImpression = iImc;
                    long iClick = aData.List_AccountRpt_PC.Select(acc => acc.RClick).Sum();
                    aValueAccount_PC.RClick = iClick;
                    aValueAccount_PC.RCtr = SafeDivide(aValueAccount_PC.RClick, aValueAccount_PC.RImpression);
                    aValueAccount_PC.RCpc = SafeDivide(aValueAccount_PC.RCost, aValueAccount_PC.RClick);
                }
                // Reference-period totals; they are the baseline for the relative changes written
                // when IsCircleDate is set.
                if (aData.RefList_AccountRpt != null && aData.RefList_AccountRpt.Count > 0)
                {
                    double iCost = aData.RefList_AccountRpt.Select(acc => acc.RCost).Sum();
                    aValueAccount_Ref.RCost = iCost;
                    long iImc = aData.RefList_AccountRpt.Select(acc => acc.RImpression).Sum();
                    aValueAccount_Ref.RImpression = iImc;
                    long iClick = aData.RefList_AccountRpt.Select(acc => acc.RClick).Sum();
                    aValueAccount_Ref.RClick = iClick;
                    aValueAccount_Ref.RCtr = SafeDivide(aValueAccount_Ref.RClick, aValueAccount_Ref.RImpression);
                    aValueAccount_Ref.RCpc = SafeDivide(aValueAccount_Ref.RCost, aValueAccount_Ref.RClick);
                }
                // Same totals for the reference PC rows.
                if (aData.RefList_AccountRpt_PC != null && aData.RefList_AccountRpt_PC.Count > 0)
                {
                    double iCost = aData.RefList_AccountRpt_PC.Select(acc => acc.RCost).Sum();
                    aValueAccount_PC_Ref.RCost = iCost;
                    long iImc = aData.RefList_AccountRpt_PC.Select(acc => acc.RImpression).Sum();
                    aValueAccount_PC_Ref.RImpression = iImc;
                    long iClick = aData.RefList_AccountRpt_PC.Select(acc => acc.RClick).Sum();
                    aValueAccount_PC_Ref.RClick = iClick;
                    aValueAccount_PC_Ref.RCtr = SafeDivide(aValueAccount_PC_Ref.RClick, aValueAccount_PC_Ref.RImpression);
                    aValueAccount_PC_Ref.RCpc = SafeDivide(aValueAccount_PC_Ref.RCost, aValueAccount_PC_Ref.RClick);
                }

                // Each CTR goes through GetDoubleValue with digit argument 4 before use. iCtrPC is
                // written to the table, while iCtrAll and iCtrRef feed the CTR change.
                iCtrPC = BCommon.GetDoubleValue(aValueAccount_PC.RCtr, 4);
                iCtrAll = BCommon.GetDoubleValue(aValueAccount.RCtr, 4);
                iCtrRef = BCommon.GetDoubleValue(aValueAccount_Ref.RCtr, 4);

                iBudget1 = 0d;
                iBudSum1 = 0d;
                iPercent1 = 0d;
                iOther1 = 0d;
                iBudget2 = 0d;
                iBudSum2 = 0d;
                iPercent2 = 0d;
                iOther2 = 0d;

                // Budget usage is computed as the daily budget times iDays, giving the period
                // budget, and then cost divided by that period budget. A budget of 500 over 7 days
                // gives 3500, and a cost of 1400 then gives 0.4. iPercent1 uses current cost and
                // iPercent2 uses reference cost, both against the same AccountSevenRpt budget.
                iBudget1 = BCommon.GetDoubleValue(aData.AccountSevenRpt.Budget, 2);
                iBudSum1 = iDays * aData.AccountSevenRpt.Budget;
                iPercent1 = BCommon.GetDoubleValue(SafeDivide(aValueAccount.RCost, iBudSum1), 4);

                iBudget2 = BCommon.GetDoubleValue(aData.AccountSevenRpt.Budget, 2);
                iBudSum2 = iDays * aData.AccountSevenRpt.Budget;
                iPercent2 = BCommon.GetDoubleValue(SafeDivide(aValueAccount_Ref.RCost, iBudSum2), 4);


                //填充PC和mobile端的表
                Dictionary<DateTime, MAccountRpt> ValueDicPCCostInfo = new Dictionary<DateTime, MAccountRpt>();
                // Per-day lookups keyed by each row's RDate. When two rows share a date, the later
                // row overwrites the earlier one in the lambdas below.
                Dictionary<DateTime, MAccountRpt> ValueDicMobileCostInfo = new Dictionary<DateTime, MAccountRpt>();

                // ForEach is called directly on the PC and mobile lists, so both must be non-null
                // at this point, unlike the guarded sums above.
                aData.List_AccountRpt_PC.ForEach(
                    acc =>
                    {
                        ValueDicPCCostInfo[acc.RDate] = acc;
                    }
                );
                aData.List_AccountRpt_Mobile.ForEach(
                    acc =>
                    {
                        ValueDicMobileCostInfo[acc.RDate] = acc;
                    }
                );

                //添加数据
                try
                {
                    //每个工作表标识
                    string suggestSheet = "优化建议对比表";
                    // The account name in the header block defaults to empty when AccountSevenRpt
                    // is null.
                    string headAccountName = "";
                    //sheet 2
                    if (aData.AccountSevenRpt != null)
                    {
                        headAccountName = aData.AccountSevenRpt.AccName;
                    }
                    // The literal "A1" is the text for header box 0; box 1 gets the two-line
                    // period and account-name text built below.
                    string firstBoxText = "A1";
                    StringBuilder aSbSecondBox = new StringBuilder();
                    aSbSecondBox.AppendLine("统计时段：" + aReportInfo.CurrentStartDate.ToString("yyyy年MM月dd日") + "  至  " + aReportInfo.CurrentEndDate.ToString("yyyy年MM月dd日"));
                    aSbSecondBox.AppendLine("账户名称：" + headAccountName);
                    string secondBoxText = aSbSecondBox.ToString();
                    // Writes the two header texts into text boxes 0 and 1 of the suggestion sheet.
                    aBExcelHelper.SetTextValue(suggestSheet, 0, firstBoxText);
                    aBExcelHelper.SetTextValue(suggestSheet, 1, secondBoxText);

                    // Most table writes below pass this anchor, a base row, a column letter, and a
                    // row offset and column offset.
                    string anchorCell = "T12";
                    string accountCol = "A";
                    int accountRow = 0;
                    Object accountValue;
                    // These reads require AccountSevenRpt to be non-null for the account summary.
                    string accountName = aData.AccountSevenRpt.AccName;
                    string accountStatus = aData.AccountSevenRpt.AccStatus;
                    string budgetText = "";
                    // Budget is formatted with 0 decimals plus a yuan suffix; balance and
                    // seven-day average cost use 2 decimals.
                    budgetText = BCommon.GetDoubleString(aData.AccountSevenRpt.Budget, 0) + "(元)";
                    string balanceText = BCommon.GetDoubleString(aData.AccountSevenRpt.Blance, 2);
                    string costAvgText = BCommon.GetDoubleString(aData.AccountSevenRpt.SevenCostAvg, 2);
                    string leftDaysText = aData.AccountSevenRpt.LeftDaysString;

                    accountCol = "S";
                    accountRow = 13;
                    accountValue = "";
                    // Label for the seven days ending yesterday by the machine clock, shaped as
                    // "[M.d-M.d]". It comes from DateTime.Now, not from the report range.
                    string unit = "[" + DateTime.Now.Date.AddDays(-7).ToString("M.d") + "-" + DateTime.Now.Date.AddDays(-1).ToString("M.d") + "]";
                    // Written at base row 11, row offset 1, column offset 4, above the summary
                    // values at base row 13.
                    aBExcelHelper.SetTableValue(anchorCell, 11, accountCol, 1, 4, unit);
                    // Account summary: name, status, budget, balance, seven-day average cost and
                    // days left go to row offset 1, column offsets 0 to 5 in that order.
                    aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 1, 0, accountName);
                    aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 1, 1, accountStatus);
                    aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 1, 2, budgetText);
                    aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 1, 3, balanceText);
                    aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 1, 4, costAvgText);
                    aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 1, 5, leftDaysText);

                    //账户整体优化前后数值
                    accountCol = "X";
                    // Account comparison table at column X, base row 16. Row offsets 0 and 1 hold
                    // the date labels, and row offset 2 holds current PC cost, impressions,
                    // clicks, CPC and CTR in column offsets 1 to 5.
                    accountRow = 16;
                    accountValue = sDateOld;
                    aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 0, 0, accountValue);
                    accountValue = sDateNow;
                    aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 1, 0, accountValue);
                    accountValue = BCommon.GetDoubleString(aValueAccount_PC.RCost, 2);
                    aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 2, 1, accountValue);
                    accountValue = aValueAccount_PC.RImpression.ToString();
                    aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 2, 2, accountValue);
                    accountValue = aValueAccount_PC.RClick.ToString();
                    aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 2, 3, accountValue);
                    accountValue = BCommon.GetDoubleString(aValueAccount_PC.RCpc, 2);
                    aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 2, 4, accountValue);
                    accountValue = BCommon.GetRatioString(iCtrPC);
                    aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 2, 5, accountValue);

                    // With IsCircleDate, row offset 3 gets relative changes (current − reference)
                    // / reference from the all-device totals. A cost of 1200 against 1000 gives
                    // 0.2, and a zero reference gives 0. Otherwise only an empty string is written
                    // to column offset 0 of that row.
                    if (aReportInfo.IsCircleDate)
                    {
                        accountValue = BCommon.GetRelativeCircleString(SafeDivide(aValueAccount.RCost - aValueAccount_Ref.RCost, aValueAccount_Ref.RCost));
                        aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 3, 1, accountValue);
                        accountValue = BCommon.GetRelativeCircleString(SafeDivide(aValueAccount.RImpression - aValueAccount_Ref.RImpression, aValueAccount_Ref.RImpression));
                        aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 3, 2, accountValue);
                        accountValue = BCommon.GetRelativeCircleString(SafeDivide(aValueAccount.RClick - aValueAccount_Ref.RClick, aValueAccount_Ref.RClick));
                        aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 3, 3, accountValue);
                        accountValue = BCommon.GetRelativeCircleString(SafeDivide(aValueAccount.RCpc - aValueAccount_Ref.RCpc, aValueAccount_Ref.RCpc));
                        aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 3, 4, accountValue);
                        // This change uses the CTR of the full account list against the Ref list.
                        // Row 2, column 5, above it shows iCtrPC, which comes from the PC list.
                        accountValue = BCommon.GetRelativeCircleString(SafeDivide(iCtrAll - iCtrRef, iCtrRef));
                        aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 3, 5, accountValue);
                    }
                    else
                    {
                        aBExcelHelper.SetTableValue(anchorCell, accountRow, accountCol, 3, 0, "");
                    }

                    //预算维护表
                    string budgetCol = "D";
                    // The D/25 values set here are overwritten before any write; the budget table
                    // is written at column V, base row 26.
                    int budgetRow = 25;
                    Object budgetValue = null;
                    budgetCol = "V";
                    budgetRow = 26;
                    budgetValue = "";
                    budgetValue = sDateOld;
                    aBExcelHelper.SetTableValue(anchorCell, budgetRow, budgetCol, 0, 0, budgetValue);
                    budgetValue = sDateNow;
                    aBExcelHelper.SetTableValue(anchorCell, budgetRow, budgetCol, 1, 0, budgetValue);

                    // Row offset 2 holds the daily budget (0 decimals), the current budget share
                    // as a ratio string, and iOther1.
                    budgetValue = BCommon.GetDoubleString(iBudget1, 0);
                    aBExcelHelper.SetTableValue(anchorCell, budgetRow, budgetCol, 2, 1, budgetValue);
                    budgetValue = BCommon.GetRatioString(iPercent1);
                    aBExcelHelper.SetTableValue(anchorCell, budgetRow, budgetCol, 2, 2, budgetValue);
                    budgetValue = iOther1.ToString();
                    aBExcelHelper.SetTableValue(anchorCell, budgetRow, budgetCol, 2, 3, budgetValue);

                    if (aReportInfo.IsCircleDate)
                    {
                        // These changes divide inline with the same zero guard as SafeDivide: a
                        // zero baseline writes 0 instead of dividing.
                        double _temp = iBudget1 - iBudget2;
                        budgetValue = BCommon.GetRelativeCircleString(iBudget2 == 0 ? 0 : _temp / iBudget2);
                        aBExcelHelper.SetTableValue(anchorCell, budgetRow, budgetCol, 3, 1, budgetValue);
                        _temp = iPercent1 - iPercent2;
                        budgetValue = BCommon.GetRelativeCircleString(iPercent2 == 0 ? 0 : _temp / iPercent2);
                        aBExcelHelper.SetTableValue(anchorCell, budgetRow, budgetCol, 3, 2, budgetValue);
                        _temp = iOther1 - iOther2;
                        budgetValue = BCommon.GetRelativeCircleString(iOther2 == 0 ? 0 : _temp / iOther2);
                        aBExcelHelper.SetTableValue(anchorCell, budgetRow, budgetCol, 3, 3, budgetValue);
                    }
                    else
                    {
                        aBExcelHelper.SetTableValue(anchorCell, budgetRow, budgetCol, 3, 0, "");
                    }

                    //客户优化前后预算费比例

                    budgetValue = BCommon.GetDoubleValue(iPercent1, 4);
                    // Chart data on sheet 图表4, written at row 2 with cell names B11 and B13. It
                    // holds the spent share and its remainder, so an iPercent1 of 0.35 writes 0.35
                    // and 0.65.
                    aBExcelHelper.SetTableValue("图表4", 2, "B11", budgetValue);
                    budgetValue = BCommon.GetDoubleValue(1 - iPercent1, 4);
                    aBExcelHelper.SetTableValue("图表4", 2, "B13", budgetValue);

                    //消费趋势
                    int iRow = 2;
                    // Cost trend: one row per calendar day from the start date to the end date
                    // inclusive, beginning at row 2, so the row count equals the number of dates
                    // covered.
                    DateTime aDateTime = aReportInfo.CurrentStartDate.Date;
                    while (aDateTime <= aReportInfo.CurrentEndDate.Date)
                    {
                        double iCost_PC = 0;
                        double iCost_Mobile = 0;
                        double iCost_Total = 0;
                        DateTime aDate = aDateTime.Date;

                        if (ValueDicPCCostInfo.ContainsKey(aDate))
                        {
                            iCost_PC = ValueDicPCCostInfo[aDate].RCost;
                        }
                        if (ValueDicMobileCostInfo.ContainsKey(aDate))
                        {
                            iCost_Mobile = ValueDicMobileCostInfo[aDate].RCost;
                        }
                        // A day missing from either lookup counts as 0; for example, PC cost 80
                        // and no mobile row give a total of 80.
                        iCost_Total = iCost_PC + iCost_Mobile;

                        double i_PC = BCommon.GetDoubleValue(iCost_PC, 2);
                        double i_Total = BCommon.GetDoubleValue(iCost_Total, 2);

                        aBExcelHelper.SetTableValue("PC&移动端消费趋势", iRow, "A", aDate);
                        aBExcelHelper.SetTableValue("PC&移动端消费趋势", iRow, "B", i_PC);
                        aBExcelHelper.SetTableValue("PC&移动端消费趋势", iRow, "C", i_Total);

                        aDateTime = aDateTime.AddDays(1);
                        iRow++;
                    }

                    //点击率趋势
                    int iRow1 = 2;
                    // PC click-rate trend over the same inclusive day range, beginning again at
                    // row 2. Each row holds the day's PC cost and clicks / impressions; a day
                    // absent from the PC lookup writes 0 for both.
                    DateTime aDateTime1 = aReportInfo.CurrentStartDate.Date;
                    while (aDateTime1 <= aReportInfo.CurrentEndDate.Date)
                    {
                        double iCost_PC = 0;
                        long iClick_PC = 0;
                        long iImp_PC = 0;
                        double iCtr_PC = 0;
                        DateTime aDate = aDateTime1.Date;

                        if (ValueDicPCCostInfo.ContainsKey(aDate))
                        {
                            iCost_PC = ValueDicPCCostInfo[aDate].RCost;
                            iClick_PC = ValueDicPCCostInfo[aDate].RClick;
                            iImp_PC = ValueDicPCCostInfo[aDate].RImpression;
                        }

                        // Zero clicks or zero impressions write a CTR of 0 without dividing.
                        if (iClick_PC == 0 || iImp_PC == 0)
                        {
                            iCtr_PC = 0;
                        }
                        else
                        {
                            iCtr_PC = BCommon.GetDoubleValue(SafeDivide(iClick_PC, iImp_PC), 4);
                        }

                        double iRoundCost = BCommon.GetDoubleValue(iCost_PC, 2);
                        // The CTR passes through GetDoubleValue with 4 a second time here.
                        double iRoundCtr = BCommon.GetDoubleValue(iCtr_PC, 4);

                        aBExcelHelper.SetTableValue("点击花费趋势", iRow1, "A", aDate);
                        aBExcelHelper.SetTableValue("点击花费趋势", iRow1, "B", iRoundCost);
                        aBExcelHelper.SetTableValue("点击花费趋势", iRow1, "C", iRoundCtr);

                        aDateTime1 = aDateTime1.AddDays(1);
                        iRow1++;
                    }

                    //填充计划
                    if (aData.List_PlanRpt != null && aData.List_PlanRpt.Count > 0)
                    {
                        // Plans are written twice: to the chart sheet 计划优化前后对比 from row 2, and to
                        // the comparison table at base row 93 with row offsets starting at 1.
                        int iRowCount = 2;

                        foreach (MPlan item in aData.List_PlanRpt)
                        {
                            // Each plan's share of current total account cost: a plan cost of 250
                            // out of 1000 gives 0.25, and a zero account cost gives 0.
                            double iShare = BCommon.GetDoubleValue(BCommon.GetDoubleValue(SafeDivide(item.RCost, aValueAccount.RCost), 4), 4);
                            aBExcelHelper.SetTableValue("计划优化前后对比", iRowCount, "A", item.PlanName);
                            aBExcelHelper.SetTableValue("计划优化前后对比", iRowCount, "B", iShare);
                            iRowCount++;
                        }

                        //优化前后对比
                        string Sheet = "优化建议对标";
                        int iOffsetRow = 93;
                        int nIndex = 0;
                        foreach (MPlan item in aData.List_PlanRpt)
                        {
                            string costText = BCommon.GetDoubleString(item.RCost, 2);
                            string clickText = item.RClick.ToString();
                            string impressionText = item.RImpression.ToString();
                            string shareText = BCommon.GetRatioString(BCommon.GetDoubleValue(SafeDivide(item.RCost, aValueAccount.RCost), 4));

                            int row = nIndex + 1;
                            // In these calls the Sheet string fills the column-letter argument of
                            // the anchored overload. The column offsets 1 to 5 hold name, cost,
                            // share, clicks and impressions.
                            aBExcelHelper.SetTableValue(anchorCell, iOffsetRow, Sheet, row, 1, item.PlanName);
                            aBExcelHelper.SetTableValue(anchorCell, iOffsetRow, Sheet, row, 2, costText);

                            aBExcelHelper.SetTableValue(anchorCell, iOffsetRow, Sheet, row, 3, shareText);
                            aBExcelHelper.SetTableValue(anchorCell, iOffsetRow, Sheet, row, 4, clickText);
                            aBExcelHelper.SetTableValue(anchorCell, iOffsetRow, Sheet, row, 5, impressionText);
                            nIndex++;
                        }
                    }

                    //填充关键词
                    if (aData.List_KeywordRpt != null && aData.List_KeywordRpt.Count > 0)
                    {
                        //优化前后对比
                        string Sheet = "优化建议对标";
                        // Keyword chart rows and table rows advance together: nRow starts at 2 for
                        // the chart sheet, and the table row offset is nIndex + 1 at base row 130.
                        int iOffsetRow = 130;
                        int nIndex = 0;
                        int nRow = 2;
                        foreach (MKeyword item in aData.List_KeywordRpt)
                        {
                            // Cost goes through GetDoubleValue twice, first with 2 and then with
                            // 4.
                            double iCost_ = BCommon.GetDoubleValue(BCommon.GetDoubleValue(item.RCost, 2), 4);
                            aBExcelHelper.SetTableValue("关键词优化前后对比", nRow, "A", item.KeywordName);
                            aBExcelHelper.SetTableValue("关键词优化前后对比", nRow, "B", iCost_);
                            nRow++;

                            string costText = BCommon.GetDoubleString(item.RCost, 2);
                            string clickText = item.RClick.ToString();
                            string impressionText = item.RImpression.ToString();
                            // Share uses the same all-device account cost denominator as the plan
                            // rows, with a zero total giving 0.
                            string shareText = BCommon.GetRatioString(BCommon.GetDoubleValue(SafeDivide(item.RCost, aValueAccount.RCost), 4));

                            int row = nIndex + 1;
                            aBExcelHelper.SetTableValue(anchorCell, iOffsetRow, Sheet, row, 1, item.KeywordName);
                            aBExcelHelper.SetTableValue(anchorCell, iOffsetRow, Sheet, row, 2, costText);
                            aBExcelHelper.SetTableValue(anchorCell, iOffsetRow, Sheet, row, 3, shareText);
                            aBExcelHelper.SetTableValue(anchorCell, iOffsetRow, Sheet, row, 4, clickText);
                            aBExcelHelper.SetTableValue(anchorCell, iOffsetRow, Sheet, row, 5, impressionText);
                            nIndex++;
                        }
                    }

                    //搜索词
                    if (aData.List_QuerywordRpt != null && aData.List_QuerywordRpt.Count > 0)
                    {
                        // Search terms: one row per term from row 2, with the term in column A and
                        // its click count in column B.
                        int iRowCount = 2;

                        foreach (MSumQueryword item in aData.List_QuerywordRpt)
                        {
                            aBExcelHelper.SetTableValue("搜索词", iRowCount, "A", item.Queryword);
                            aBExcelHelper.SetTableValue("搜索词", iRowCount, "B", item.RClick);
                            iRowCount++;
                        }
                    }

                    // Saves before aSavePath is set, so an exception while saving leaves the path
                    // empty and goes to the catch below.
                    aBExcelHelper.SaveData();
                    aSavePath = aTempFile;
                    return new ActionResult { Status = ResultStatus.Success, ErrorMessage = "" };
                }
                catch (Exception ex)
                {
                    // Logs the exception and returns its message; the partly written working file
                    // is not removed here.
                    Report.Bll.Log.BllLog.Bll.Print.Error(ex);
                    return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = ex.Message };
                }
            }
            catch (Exception ex)
            {
                // Same handling for failures before the sheet-writing stage, such as template
                // setup or the data query.
                Report.Bll.Log.BllLog.Bll.Print.Error(ex);
                return new ActionResult { Status = ResultStatus.Fail, ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Returns a / c, or 0 when c is exactly 0. Long arguments widen to double, so 30 and 1000
        /// give 0.03. The catch also returns 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double SafeDivide(double a, double c)
        {
            try
            {
                if (c == 0)
                {
                    return 0;
                }
                else
                {
                    return a / c;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
