// Stand-in for Autodesk.Revit.DB.InstanceVoidCutUtils (Revit API): the voids of a family instance cutting an
// element. Stand-in: an element can be cut with voids when its family's "Cut with Voids When Loaded" is
// set, and an instance cuts with voids when its family's "Unattached Voids Cut" is set.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB
{
    public static class InstanceVoidCutUtils
    {
        /// <summary>The (cut, cutting instance) pairs of each document.</summary>
        private static readonly ConditionalWeakTable<Document, List<KeyValuePair<ElementId, ElementId>>> Cuts =
            new ConditionalWeakTable<Document, List<KeyValuePair<ElementId, ElementId>>>();

        private static bool FamilyFlag(Element element, string name) =>
            (element as FamilyInstance)?.Symbol?.Family?.LookupParameter(name)?.AsInteger() == 1;

        public static bool CanBeCutWithVoid(Element element) => FamilyFlag(element, "Cut with Voids When Loaded");

        public static bool IsVoidInstanceCuttingElement(Element element) => FamilyFlag(element, "Unattached Voids Cut");

        public static bool InstanceVoidCutExists(Element element, Element cuttingInstance) =>
            element.Document != null && Cuts.GetOrCreateValue(element.Document).Contains(new KeyValuePair<ElementId, ElementId>(element.Id, cuttingInstance.Id));

        /// <summary>Throws, as Revit does, when the element can't be cut or the instance does not cut with voids.</summary>
        public static void AddInstanceVoidCut(Document document, Element element, Element cuttingInstance)
        {
            if (!CanBeCutWithVoid(element) || !IsVoidInstanceCuttingElement(cuttingInstance) || InstanceVoidCutExists(element, cuttingInstance))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The instance's voids can't cut the element.");
            var pair = new KeyValuePair<ElementId, ElementId>(element.Id, cuttingInstance.Id);
            List<KeyValuePair<ElementId, ElementId>> cuts = Cuts.GetOrCreateValue(document);
            document.RecordChange(() => cuts.Remove(pair));
            cuts.Add(pair);
        }

        public static void RemoveInstanceVoidCut(Document document, Element element, Element cuttingInstance)
        {
            var pair = new KeyValuePair<ElementId, ElementId>(element.Id, cuttingInstance.Id);
            List<KeyValuePair<ElementId, ElementId>> cuts = Cuts.GetOrCreateValue(document);
            if (!cuts.Contains(pair))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The instance's voids do not cut the element.");
            document.RecordChange(() => cuts.Add(pair));
            cuts.Remove(pair);
        }
        /// <summary>The ids of the instances whose voids cut the element.</summary>
        public static ICollection<ElementId> GetCuttingVoidInstances(Element element) =>
            element.Document == null ? new List<ElementId>() : Cuts.GetOrCreateValue(element.Document).Where(c => c.Key == element.Id).Select(c => c.Value).ToList();
    }
}
