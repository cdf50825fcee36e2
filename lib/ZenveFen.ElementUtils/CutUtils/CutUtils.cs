using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.CutUtils
{
    /// <summary>
    /// How the add-ins cut one solid with another.
    /// </summary>
    public static class CutUtils
    {
        /// <summary>
        /// Passed to SolidSolidCutUtils.AddCutBetweenSolids: the faces of the cutting solid are split
        /// where the cut meets them. The tool settings set it.
        /// </summary>
        public static bool CUT_SPLIT_FACES = true;

        /// <summary>Cuts the element with the voids of the family instance, when it is not cut by them yet.</summary>
        public static void CutWithVoid(Element element, FamilyInstance cuttingInstance)
        {
            if (!InstanceVoidCutUtils.InstanceVoidCutExists(element, cuttingInstance))
            {
                InstanceVoidCutUtils.AddInstanceVoidCut(element.Document, element, cuttingInstance);
            }
        }

        /// <summary>
        /// Takes away every solid cut between a member of the first list and a member of the second
        /// (either way round); a member is never paired with itself.
        /// </summary>
        public static void UnCutBeamsWithEachOtherList(IEnumerable<Element> first, IEnumerable<Element> second)
        {
            var others = (second ?? Enumerable.Empty<Element>()).Where(x => x != null && x.IsValidObject).ToList();
            foreach (var element in (first ?? Enumerable.Empty<Element>()).Where(x => x != null && x.IsValidObject).ToList())
            {
                foreach (var other in others)
                {
                    if (other.Id != element.Id && SolidSolidCutUtils.CutExistsBetweenElements(element, other, out _))
                    {
                        SolidSolidCutUtils.RemoveCutBetweenSolids(element.Document, element, other);
                    }
                }
            }
        }
    }
}
