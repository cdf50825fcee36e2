using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.FamilyUtils
{
    /// <summary>
    /// Families of elements, and families loaded from one document into another.
    /// </summary>
    public static class FamilyUtilities
    {
        /// <summary>
        /// The families of the elements that are family types (or families), in their order; the
        /// other elements are given back apart.
        /// </summary>
        public static List<Family> ExtractFamilies<T>(List<T> elements, out List<Element> otherElements) where T : Element
        {
            var families = new List<Family>();
            otherElements = new List<Element>();
            foreach (var element in elements.Where(e => e != null))
            {
                var family = (element as FamilySymbol)?.Family ?? element as Family;
                if (family != null)
                {
                    families.Add(family);
                }
                else
                {
                    otherElements.Add(element);
                }
            }
            return families;
        }

        /// <summary>The families of the family types among the elements, each once.</summary>
        public static List<Family> ExtractUniqueFamilies<T>(List<T> types) where T : Element
        {
            return ExtractFamilies(types, out _).GroupBy(f => f.Id).Select(g => g.First()).ToList();
        }

        /// <summary>Loads the family, with its types, into the other document; the family there.</summary>
        public static Family LoadFamilyToOtherDocument(this Family family, Document targetDocument)
        {
            var familyDocument = family.Document.EditFamily(family);
            try
            {
                return familyDocument.LoadFamily(targetDocument);
            }
            finally
            {
                familyDocument.Close(false);
            }
        }
    }
}
