/*
 * Queues actions from any thread and runs them later on Revit's Idling event, passing the event
 * sender as the UIApplication. Either constructor subscribes OnIdling to the application it
 * receives, and Dispose removes that subscription. Each idle event dequeues at most one task and
 * runs it under a static lock that all instances share. The task's callback then reports true, or
 * false if the action threw.
 */
using System;
using System.Collections.Concurrent;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace ZenveFen.Revit.FramingDimensioning.Common.Executors
{
    public class AsyncExecutor : IExecutor, IDisposable
    {
        /// <summary>
        /// Filled by Execute and drained one item per idle event by OnIdling.
        /// </summary>
        public ConcurrentQueue<TaskItem> _tasks;
        public UIControlledApplication _uiControlledApp;
        public UIApplication _uiApp;
        /// <summary>
        /// Static, so tasks from every executor instance run one at a time, never overlapping.
        /// </summary>
        public static readonly object _lockObject = new object();

        /// <summary>
        /// Both public constructors chain here so the queue exists before OnIdling can fire.
        /// </summary>
        private AsyncExecutor()
        {
            _tasks = new ConcurrentQueue<TaskItem>();
        }

        public AsyncExecutor(UIControlledApplication uiControlledApp) : this()
        {
            _uiControlledApp = uiControlledApp;
            _uiControlledApp.Idling += OnIdling;
        }

        public AsyncExecutor(UIApplication uiApp) : this()
        {
            _uiApp = uiApp;
            uiApp.Idling += OnIdling;
        }

        public void Execute(Action<UIApplication> action)
        {
            // A no-op callback is supplied, so the caller never learns whether the action failed.
            Execute(action, s => { });
        }
        public void Execute(Action<UIApplication> action, Action<bool> callback)
        {
            // Only enqueues and returns at once; the action runs on a later idle event.
            _tasks.Enqueue(new TaskItem(action, callback));
        }

        /// <summary>
        /// After unsubscribing, any tasks still queued are not run by this instance.
        /// </summary>
        public void Dispose()
        {
            if (_uiApp != null)
            {
                _uiApp.Idling -= OnIdling;
                _uiApp = null;
            }
            if (_uiControlledApp != null)
            {
                _uiControlledApp.Idling -= OnIdling;
                _uiControlledApp = null;
            }
        }

        private void OnIdling(object sender, IdlingEventArgs e)
        {
            TaskItem task = null;
            var result = true;
            try
            {
                lock (_lockObject)
                {
                    if (_tasks.Count == 0)
                    {
                        return;
                    }
                    if (!_tasks.TryDequeue(out task))
                    {
                        return;
                    }
                    // The action runs inside the lock, so a long action blocks other executors'
                    // tasks.
                    task.Action((UIApplication)sender);
                }
            }
            catch (Exception)
            {
                // Any exception is swallowed here and reported only as false through the callback.
                result = false;
            }
            // Runs outside the lock and is reached only when a task was dequeued, since the
            // empty-queue paths return first.
            task.Callback(result);

        }
    }

    public class TaskItem
    {
        public TaskItem(Action<UIApplication> action, Action<bool> callback)
        {
            Action = action;
            Callback = callback;
        }

        public Action<UIApplication> Action { get; set; }

        public Action<bool> Callback { get; set; }
    }
}
