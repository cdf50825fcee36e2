using System;
using System.Collections.Generic;

namespace ZenveFen.Common.Excecutors.AppDomainBasedStatic
{
    /// <summary>
    /// Runs a window's tasks: a modeless window registers, under its domain name, the queue that
    /// the host empties when it may be called (its idle time); a task of a domain with no queue
    /// (a modal window) runs at once.
    /// </summary>
    public static class TaskExecutor
    {
        private static readonly Dictionary<string, Action<Action>> _modelessExecutors = new Dictionary<string, Action<Action>>();

        public static void SetModellesTaskExecutor(Action<Action> enqueueTask, string domainName)
        {
            lock (_modelessExecutors)
            {
                _modelessExecutors[domainName ?? string.Empty] = enqueueTask;
            }
        }

        public static void ExecuteTaskModalOrModless(Action task, string domainName)
        {
            if (task == null)
            {
                return;
            }
            Action<Action> enqueue;
            lock (_modelessExecutors)
            {
                _modelessExecutors.TryGetValue(domainName ?? string.Empty, out enqueue);
            }
            if (enqueue != null)
            {
                enqueue(task);
            }
            else
            {
                task();
            }
        }

        /// <summary>
        /// As ExecuteTaskModalOrModless; the queue of a modeless window is emptied on the host's
        /// next idle time, which stands for the external event here.
        /// </summary>
        public static void ExecuteTaskModalOrModlessWithExternalEvent(Action task, string domainName)
        {
            ExecuteTaskModalOrModless(task, domainName);
        }
    }
}
