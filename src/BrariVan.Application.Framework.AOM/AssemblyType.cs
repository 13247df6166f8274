namespace BrariVan.Application.Framework.AOM
{
    /// <summary>
    /// An assembly type, listed by <see cref="AssemblyTypeList"/>.
    /// </summary>
    public class AssemblyType
    {
    }
}
