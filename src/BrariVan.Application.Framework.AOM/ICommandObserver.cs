namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Represents an object that reacts to changes in a command, such as the command's state.
    /// </summary>
    public interface ICommandObserver
    {
        /// <summary>
        /// Whether the observed command can currently be invoked.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Whether the observed command is currently shown.
        /// </summary>
        bool Visible { get; set; }

    }
}
