using System.Windows.Forms;

namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// Dispose is declared here without inheriting IDisposable, so a using block cannot release a
    /// command bar; call Dispose directly.
    /// </summary>
    public interface ICommandBar
    {
        /// <summary>
        /// Gets the name of the command bar, that was used to register the command bar in the <see cref="T:CommandBarCollection"/>.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Disposes all resources created by this instance.
        /// </summary>
        void Dispose();
    }
}
