using System.Collections.Generic;
using Report.Model.Common;

namespace Report.MainReport.Manage
{
    /// <summary>
    /// The program's running background tasks and its selected account.
    /// </summary>
    public static class MainManager
    {
        private static readonly List<TaskCommand> mBackTasks = new List<TaskCommand>();

        public static void AddBackTask(TaskCommand aCommand)
        {
            lock (mBackTasks)
            {
                mBackTasks.Add(aCommand);
            }
        }

        public static void RemoveBackTask(TaskCommand aCommand)
        {
            lock (mBackTasks)
            {
                mBackTasks.Remove(aCommand);
            }
        }

        /// <summary>
        /// Makes the account the selected one; it is remembered for the next start.
        /// </summary>
        public static void ToSelectAccount(long aAccountID, object aSender)
        {
            ReportSettingManager.SaveIsSelectSetting(aAccountID);
        }
    }
}
