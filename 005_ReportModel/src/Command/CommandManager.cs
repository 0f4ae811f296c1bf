using System;
using Report.Model.CommEnum;
using Report.Model.Common;

namespace Report.Model.Command
{
    /// <summary>
    /// Makes the program's task commands.
    /// </summary>
    public static class CommandManager
    {
        /// <summary>
        /// A command that runs aWork for the key; every task type and show flag makes the same
        /// command.
        /// </summary>
        public static TaskCommand CreateCommand(DBKey aKey, string aTitle, Action<TaskCommand, object[]> aWork, ETaskType aType, bool aShow)
        {
            return new TaskCommand(aKey, aTitle, aWork);
        }
    }
}
