using System;
using System.Threading.Tasks;

namespace Report.MainReport.CustomControls.CenterGrid
{
    /// <summary>
    /// Runs tasks one at a time on a pool thread, newest first: a task still waiting when a newer one
    /// is added is cancelled and dropped, so only the latest request is worked on after the running one.
    /// </summary>
    public class LIFOTaskTimer
    {
        private readonly Action<LIFOTaskState> mWork;
        private LIFOTaskState mWaiting;
        private bool mRunning;

        public LIFOTaskTimer(Action<LIFOTaskState> aWork)
        {
            mWork = aWork;
        }

        public void AddTask(LIFOTaskState aState)
        {
            lock (this)
            {
                if (mWaiting != null)
                {
                    mWaiting.TaskCancel = true;
                }
                mWaiting = aState;
                if (mRunning)
                {
                    return;
                }
                mRunning = true;
            }
            Task.Run(() =>
            {
                while (true)
                {
                    LIFOTaskState state;
                    lock (this)
                    {
                        state = mWaiting;
                        mWaiting = null;
                        if (state == null)
                        {
                            mRunning = false;
                            return;
                        }
                    }
                    mWork(state);
                }
            });
        }
    }
}
