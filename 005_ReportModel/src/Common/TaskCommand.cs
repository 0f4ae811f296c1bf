using System;
using System.Threading.Tasks;

namespace Report.Model.Common
{
    /// <summary>
    /// One piece of work for a database key. AsynExcute runs the work with its parameters on a
    /// background thread; the work reports progress through ReportValue and ends with Complate, and a
    /// caller stops it with Cancel (the work polls IsCancel). Each event is raised on the thread that
    /// calls the matching method.
    /// </summary>
    public class TaskCommand
    {
        public delegate void CompleteEventHandler(TaskCommand sender, bool? result, string message, object data);

        public event CompleteEventHandler CompleteEvent;

        public event Action<TaskCommand> CancelEvent;

        public event Action<TaskCommand> HiddenEvent;

        public event Action<TaskCommand, double, double, object> ReportValueEvent;

        public event Action<TaskCommand, object> ReportMessageEvent;

        private readonly string mTitle;

        private readonly Action<TaskCommand, object[]> mWork;

        /// <summary>
        /// The work may be null for a command that only carries the key and the cancel flag.
        /// </summary>
        public TaskCommand(DBKey aKey, string aTitle, Action<TaskCommand, object[]> aWork)
        {
            Key = aKey;
            mTitle = aTitle;
            mWork = aWork;
        }

        public DBKey Key { get; private set; }

        /// <summary>
        /// The parameters given to AsynExcute.
        /// </summary>
        public object[] Params { get; private set; }

        public object Data { get; set; }

        public bool IsCancel { get; set; }

        public bool IsComplate { get; private set; }

        public void AsynExcute(params object[] args)
        {
            Params = args;
            Task.Run(() => mWork(this, args));
        }

        public void ReportValue(double value, double max, object data)
        {
            ReportValueEvent?.Invoke(this, value, max, data);
        }

        /// <summary>
        /// Marks the command complete and passes the result and data (and the command's title as
        /// the message) to CompleteEvent.
        /// </summary>
        public void Complate(bool? result, object data)
        {
            IsComplate = true;
            CompleteEvent?.Invoke(this, result, mTitle, data);
        }

        public void Cancel()
        {
            IsCancel = true;
            CancelEvent?.Invoke(this);
        }
    }
}
