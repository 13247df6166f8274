/*
 * Runs a caller-supplied IBackgroundTaskRunnable once on a pooled thread, either before login or
 * after login with credentials. A static factory builds the instance with its task type and calls
 * Start. Start creates the stopwatch, hands the instance to a ThreadWorker as the IThreadable, and
 * subscribes TaskComplete to the worker's finished event. The worker then calls Run, which casts
 * the runnable to the pre-login or post-login interface chosen by the task type and logs any
 * exception instead of letting it leave the thread. TaskComplete stops the stopwatch and writes a
 * timing log line.
 */
using System;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Utility.Threading;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// BackgroundTaskRunner is a thread that performs a sequence of specific background operations.
    /// The pseudo thread is used during Pre or Post login to the application.
    /// </summary>
    internal sealed class ApplicationBackgroundTask :  IThreadable
    {      
        /// <summary>
        /// The member names appear as written in the timing log through ToString, so a runner named
        /// X produces "X completed prelogin background tasks."
        /// </summary>
        private enum BackgroundTaskType
        {
            prelogin,
            postlogin
        }

        #region Private Data Members
        private IBackgroundTaskRunnable _backgroundTaskRunnable;
        private SecurityCredentials _credentials;
        private BackgroundTaskType _taskType;
        private Stopwatch _timingWatch;

        #endregion

        #region Properties

        private IBackgroundTaskRunnable BackgroundTaskRunnable
        {
            get { return _backgroundTaskRunnable; }
            set { _backgroundTaskRunnable = value; }
        }

        private SecurityCredentials Credentials
        {
            get { return _credentials; }
            set { _credentials = value; }
        }

        private BackgroundTaskType TaskType
        {
            get { return _taskType; }
            set { _taskType = value; }
        }

        private Stopwatch TimingWatch
        {
            get { return _timingWatch; }
            set { _timingWatch = value; }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// Instances come only from the two static factories, which also start them.
        /// </summary>
        private ApplicationBackgroundTask(IBackgroundTaskRunnable backgroundTaskRunnable, BackgroundTaskType type)
        {
            TaskType = type;
            BackgroundTaskRunnable = backgroundTaskRunnable;            
        }

        #endregion

        #region Public Methods
        public static void CreatePreLoginTask(IBackgroundTaskRunnable backgroundTaskRunnable)
        {
            ApplicationBackgroundTask bgTask = new ApplicationBackgroundTask(backgroundTaskRunnable, BackgroundTaskType.prelogin);
            bgTask.Start();
        }

        public static void CreatePostLoginTask(IBackgroundTaskRunnable backgroundTaskRunnable, SecurityCredentials credentials)
        {
            // A null credential ends the call with an error log, so no thread is started and the
            // caller gets neither a return value nor an exception.
            if (credentials == null)
            {
                // invalid creds, do not start a post login background task
                Log.Error("Could not start post-login background tasks. Security Credentials were not provided.");               
                return;
            }
            ApplicationBackgroundTask bgTask = new ApplicationBackgroundTask(backgroundTaskRunnable, BackgroundTaskType.postlogin);
            bgTask.Credentials = credentials;
            bgTask.Start();
        }

        public void Start()
        {
            TimingWatch = new Stopwatch();
            ThreadWorker worker = new ThreadWorker(BackgroundTaskRunnable.Name, this);
            worker.WorkerThreadFinishedEvent += TaskComplete;

            // start using a pooled thread.
            worker.StartPooledThread();
        }
        #endregion

        #region Private Methods
        private void TaskComplete(object sender, ThreadFinishedEventArgs e)
        {
            Stopwatch endWatch = TimingWatch.Stop();
            Log.Timing(endWatch, "{0} completed {1} background tasks.", BackgroundTaskRunnable.Name, TaskType.ToString());
        }
        #endregion

        #region IThreadable Members
        public void Run(ThreadWorker worker)
        {            
            try
            {
                if (TaskType == BackgroundTaskType.prelogin)
                {
                    // The cast requires that the runnable passed to CreatePreLoginTask implements
                    // IPreLoginBackgroundTaskRunnable. Otherwise an InvalidCastException is
                    // raised, caught below and logged like any task failure.
                    IPreLoginBackgroundTaskRunnable runnable = (IPreLoginBackgroundTaskRunnable)BackgroundTaskRunnable;
                    runnable.ExecutePreLoginBackgroundTasks();
                }
                else if (TaskType == BackgroundTaskType.postlogin)
                {
                    IPostLoginBackgroundTaskRunnable runnable = (IPostLoginBackgroundTaskRunnable)BackgroundTaskRunnable;
                    runnable.ExecutePostLoginBackgroundTasks();
                }
            }
            catch(Exception exception)
            {
                // Failures are logged and swallowed here, so callers of the factories never see
                // them.
                Log.Error(exception);       
            }            
        }
        #endregion
    }
}
