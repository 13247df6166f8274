/*
 * Maps string keys to CustomCommandArgumentBinding objects, adding no members to the Dictionary
 * base.
 */
using System.Collections.Generic;
using BrariVan.Utility.Common;

namespace BrariVan.Application.Framework.AOM
{
    public class ArgumentBindingDictionary: Dictionary<string, CustomCommandArgumentBinding>
    {
        public ArgumentBindingDictionary() : base() { }
    }
}
