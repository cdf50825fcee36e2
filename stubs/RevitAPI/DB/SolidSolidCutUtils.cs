// Stand-in for Autodesk.Revit.DB.SolidSolidCutUtils (Revit API): one element's solid cutting another's. The
// cuts belong to the document and, as every change, need a transaction.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public static class SolidSolidCutUtils
    {
        /// <summary>The (cut, cutting) pairs of each document.</summary>
        private static readonly ConditionalWeakTable<Document, List<KeyValuePair<ElementId, ElementId>>> Cuts =
            new ConditionalWeakTable<Document, List<KeyValuePair<ElementId, ElementId>>>();

        private static List<KeyValuePair<ElementId, ElementId>> CutsOf(Document document) => Cuts.GetOrCreateValue(document);

        private static bool Cuts_(Element cutting, Element cut) =>
            cut.Document != null && CutsOf(cut.Document).Contains(new KeyValuePair<ElementId, ElementId>(cut.Id, cutting.Id));

        /// <summary>Stand-in: family instances with solid geometry take part in solid cuts.</summary>
        public static bool IsAllowedForSolidCut(Element element) =>
            element is FamilyInstance && ElementIntersectsSolidFilter.SolidsOf(element).Any();

        public static bool CanElementCutElement(Element cuttingElement, Element cutElement, out CutFailureReason reason)
        {
            reason = CutFailureReason.None;
            if (cuttingElement.Id == cutElement.Id || !IsAllowedForSolidCut(cuttingElement) || !IsAllowedForSolidCut(cutElement))
                reason = CutFailureReason.CutNotAllowed;
            else if (Cuts_(cuttingElement, cutElement))
                reason = CutFailureReason.CutAlreadyExists;
            else if (Cuts_(cutElement, cuttingElement))
                reason = CutFailureReason.CutWouldBeCircular;
            return reason == CutFailureReason.None;
        }

        public static void AddCutBetweenSolids(Document document, Element solidToBeCut, Element cuttingSolid) =>
            AddCutBetweenSolids(document, solidToBeCut, cuttingSolid, false);

        /// <summary>Throws, as Revit does, when the cutting element can't cut the other.</summary>
        public static void AddCutBetweenSolids(Document document, Element solidToBeCut, Element cuttingSolid, bool splitFacesOfCuttingSolid)
        {
            CutFailureReason reason;
            if (!CanElementCutElement(cuttingSolid, solidToBeCut, out reason))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element can't cut the other: " + reason + ".");
            var pair = new KeyValuePair<ElementId, ElementId>(solidToBeCut.Id, cuttingSolid.Id);
            List<KeyValuePair<ElementId, ElementId>> cuts = CutsOf(document);
            document.RecordChange(() => cuts.Remove(pair));
            cuts.Add(pair);
        }

        /// <summary>Takes away the cut between the two, whichever cuts the other.</summary>
        public static void RemoveCutBetweenSolids(Document document, Element first, Element second)
        {
            List<KeyValuePair<ElementId, ElementId>> cuts = CutsOf(document);
            List<KeyValuePair<ElementId, ElementId>> removed = cuts.Where(c =>
                (c.Key == first.Id && c.Value == second.Id) || (c.Key == second.Id && c.Value == first.Id)).ToList();
            if (removed.Count == 0) return;
            document.RecordChange(() => cuts.AddRange(removed));
            cuts.RemoveAll(removed.Contains);
        }

        public static bool CutExistsBetweenElements(Element first, Element second, out bool firstCutsSecond)
        {
            firstCutsSecond = Cuts_(first, second);
            return firstCutsSecond || Cuts_(second, first);
        }
        /// <summary>The ids of the elements whose solids cut the element.</summary>
        public static ICollection<ElementId> GetCuttingSolids(Element element) =>
            element.Document == null ? new List<ElementId>() : CutsOf(element.Document).Where(c => c.Key == element.Id).Select(c => c.Value).ToList();
    }
}
