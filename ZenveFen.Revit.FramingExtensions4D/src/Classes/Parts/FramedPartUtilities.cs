/*
 * Detects frames on a Revit part and on the parts derived from it. Each part is tested with a
 * FramedPartSelectionFilter constructed with false. One method answers yes or no and stops at the
 * first framed part it finds. The other collects every framed part: the given part first when it
 * qualifies, then its child parts in the order PartUtilities.GetAllParts returns them.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters;
using ZenveFen.ElementUtils.PartUtilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts
{
    public static class FramedPartUtilities
    {
        public static bool PartOrItsChildsHasFrame(Part part)
        {
            var framedPartFilter = new FramedPartSelectionFilter(false);

            var hasFrame = framedPartFilter.AllowElement(part);

            // Children are looked up only when the part itself is unframed, so a framed part
            // returns true without that query.
            if (!hasFrame)
            {
                var childParts = PartUtilities.GetAllParts(part);

                foreach (Part childPart in childParts)
                {
                    hasFrame = framedPartFilter.AllowElement(childPart);

                    if (hasFrame)
                        return true;
                }
            }

            return hasFrame;
        }

        public static List<Part> GetFramedPartsFromPartOrItsChilds(Part part)
        {
            var framedParts = new List<Part>();
            var framedPartFilter = new FramedPartSelectionFilter(false);

            var hasFrame = framedPartFilter.AllowElement(part);

            if (hasFrame)
            {
                framedParts.Add(part);
            }

            var childParts = PartUtilities.GetAllParts(part);

            foreach (Part childPart in childParts)
            {
                hasFrame = framedPartFilter.AllowElement(childPart);

                if (hasFrame)
                {
                    framedParts.Add(childPart);
                }
            }

            return framedParts;
        }
    }
}
