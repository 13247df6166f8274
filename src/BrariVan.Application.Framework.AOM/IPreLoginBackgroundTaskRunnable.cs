/*
 * Background task contract with a pre-login run method and a separate completion callback.
 */
namespace BrariVan.Application.Framework.AOM
{
    public interface IPreLoginBackgroundTaskRunnable : IBackgroundTaskRunnable
    {
        void ExecutePreLoginBackgroundTasks();

        void PreLoginBackgroundTaskCompleted();
    }
}
