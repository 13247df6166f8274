/*
 * Names a plain list of AssemblyType values and adds no behaviour to List.
 */
using System.Collections.Generic;

namespace BrariVan.Application.Framework.AOM
{
    public class AssemblyTypeList: List<AssemblyType>
    {
    }
}
