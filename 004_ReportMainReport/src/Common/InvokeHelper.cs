using System;
using System.Windows.Threading;

namespace Report.Model.Common
{
    /// <summary>
    /// Runs an action on the thread of a WPF object.
    /// </summary>
    public static class InvokeHelper
    {
        /// <summary>
        /// Runs the action on the target's thread and waits for it.
        /// </summary>
        public static void Invoke(DispatcherObject target, Action action, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            target.Dispatcher.Invoke(action, priority);
        }

        /// <summary>
        /// Runs the action at once when the caller is on the target's thread, else as Invoke does.
        /// </summary>
        public static void InvokeOnCheck(DispatcherObject target, Action action, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            if (target.CheckAccess())
            {
                action();
            }
            else
            {
                Invoke(target, action, priority);
            }
        }
    }
}
