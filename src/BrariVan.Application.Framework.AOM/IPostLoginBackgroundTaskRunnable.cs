namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Represents an instance of an object capable of executing tasks that happen after login.
    /// </summary>
    public interface IPostLoginBackgroundTaskRunnable : IBackgroundTaskRunnable
    {
        /// <summary>
        /// Executes actions that should happen post-login.
        /// </summary>
        void ExecutePostLoginBackgroundTasks();

        /// <summary>
        /// Executes actions that should be run after the <see cref="ExecutePostLoginBackgroundTasks"/> method and after all other system tasks have completed.
        /// </summary>
        void PostLoginBackgroundTaskCompleted();
    }
}
