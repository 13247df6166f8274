namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Represents an object that runs periodic background tasks
    /// </summary>
    public interface IBackgroundTaskRunnable
    {
        /// <summary>
        /// Returns the name of the background process.
        /// </summary>
        string Name { get; }
    }
}
