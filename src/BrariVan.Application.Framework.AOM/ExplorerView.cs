/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
namespace BrariVan.Application.Framework.AOM
{
    public class ExplorerView
    {
        public ExplorerView()
        {
        }
    }
}
