using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class ElementTypeUtils
    {
        /// <summary>
        /// The element's type, as an element of its document; null when it has none.
        /// </summary>
        public static Element GetObjectTypeAsElement(this Element element)
        {
            return element.Document?.GetElement(element.GetTypeId());
        }

        /// <summary>The types of the family.</summary>
        public static List<FamilySymbol> Symbols(this Family family)
        {
            return family.GetFamilySymbolIds().Select(id => family.Document.GetElement(id)).OfType<FamilySymbol>().ToList();
        }

        /// <summary>True when the name is not empty and no type of the family has it yet.</summary>
        public static bool IsFamilyTypeNameValid(this string name, Family family)
        {
            return !string.IsNullOrWhiteSpace(name) && family.Symbols().All(x => x.Name != name);
        }
    }
}
