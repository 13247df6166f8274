/*
 * Kinds of change made to an editable object; Unknown is the default zero value.
 */
namespace BrariVan.Application.Framework.AOM
{
    public enum EditableObjectChangeType
    {
        Unknown,
        Create,
        Update,
        Delete
    }
}
