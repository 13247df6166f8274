// Stands in for BrariVan.Utility.Threading: runs a unit of work on a pooled thread or on the UI thread.
using System;
using System.Threading;
using BrariVan.Utility.Common.Logging;

namespace BrariVan.Utility.Threading
{
    /// <summary>
    /// A unit of work run by a <see cref="ThreadWorker"/>.
    /// </summary>
    public interface IThreadable
    {
        /// <summary>
        /// Runs the work.
        /// </summary>
        void Run(ThreadWorker worker);
    }

    /// <summary>
    /// Arguments of <see cref="ThreadWorker.WorkerThreadFinishedEvent"/>.
    /// </summary>
    public class ThreadFinishedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Named worker running an <see cref="IThreadable"/>.
    /// </summary>
    public class ThreadWorker
    {
        #region Private Fields

        private readonly string _name;
        private readonly IThreadable _threadable;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the work has returned or thrown.
        /// </summary>
        public event EventHandler<ThreadFinishedEventArgs> WorkerThreadFinishedEvent;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public ThreadWorker(string name, IThreadable threadable)
        {
            _name = name;
            _threadable = threadable;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs the work on a thread-pool thread.
        /// </summary>
        public void StartPooledThread()
        {
            ThreadPool.QueueUserWorkItem(delegate { Execute(); });
        }

        /// <summary>
        /// Runs the work on the UI thread through a one-shot windows timer.
        /// </summary>
        public void StartWindowsTimerThread()
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 1;
            timer.Tick += delegate
            {
                timer.Stop();
                timer.Dispose();
                Execute();
            };
            timer.Start();
        }

        #endregion

        #region Private Methods

        private void Execute()
        {
            try
            {
                _threadable.Run(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Worker {0} failed.", _name);
            }
            finally
            {
                EventHandler<ThreadFinishedEventArgs> handler = WorkerThreadFinishedEvent;
                if (handler != null)
                {
                    handler(this, new ThreadFinishedEventArgs());
                }
            }
        }

        #endregion
    }
}
