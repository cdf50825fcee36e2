using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    /// <summary>
    /// Family instances nested in others: the components below an instance, the lowest of them,
    /// and the top-most instances that the given ones are nested in.
    /// </summary>
    public static class SubComponentsUtils
    {
        /// <summary>
        /// Adds to subComponents every instance nested in the element, at any depth, each once;
        /// the element itself is not added.
        /// </summary>
        public static void GetAllSubcomonents(Element element, ref List<Element> subComponents)
        {
            if (!(element is FamilyInstance instance) || instance.Document == null)
            {
                return;
            }
            foreach (ElementId id in instance.GetSubComponentIds())
            {
                Element sub = instance.Document.GetElement(id);
                if (sub == null || subComponents.Any(x => x.Id == sub.Id))
                {
                    continue;
                }
                subComponents.Add(sub);
                GetAllSubcomonents(sub, ref subComponents);
            }
        }

        /// <summary>
        /// Each element replaced by the lowest instances nested in it (those that nest nothing);
        /// an element that nests nothing stays. Each comes once.
        /// </summary>
        public static List<Element> GetAllLowestLevelSubcomonents(this List<Element> elements)
        {
            var result = new List<Element>();
            foreach (Element element in elements ?? new List<Element>())
            {
                var subComponents = new List<Element>();
                GetAllSubcomonents(element, ref subComponents);
                IEnumerable<Element> lowest = subComponents.Count == 0
                    ? new[] { element }
                    : subComponents.Where(x => !(x is FamilyInstance fi) || fi.GetSubComponentIds().Count == 0);
                result.AddRange(lowest.Where(x => x != null && result.All(r => r.Id != x.Id)));
            }
            return result;
        }

        /// <summary>
        /// For each element the top-most instance it is nested in (itself when it is nested in
        /// nothing), each once.
        /// </summary>
        public static List<T> GetSuperComponents<T>(IEnumerable<T> elements) where T : Element
        {
            var result = new List<T>();
            foreach (T element in elements ?? Enumerable.Empty<T>())
            {
                Element top = element;
                while (top is FamilyInstance fi && fi.SuperComponent != null)
                {
                    top = fi.SuperComponent;
                }
                if (top is T super && result.All(x => x.Id != super.Id))
                {
                    result.Add(super);
                }
            }
            return result;
        }

        /// <summary>The cells of the curtain grid.</summary>
        public static List<CurtainCell> GetCurtainGridCell(CurtainGrid curtainGrid)
        {
            return curtainGrid.GetCurtainCells().ToList();
        }

        /// <summary>The U grid lines of the curtain grid (those that run along the wall).</summary>
        public static List<Element> GetCurtainGridUGridLines(Document doc, CurtainGrid curtainGrid)
        {
            return curtainGrid.GetUGridLineIds().Select(doc.GetElement).Where(x => x != null).ToList();
        }

        /// <summary>The V grid lines of the curtain grid (those that run up the wall).</summary>
        public static List<Element> GetCurtainGridVGridLines(Document doc, CurtainGrid curtainGrid)
        {
            return curtainGrid.GetVGridLineIds().Select(doc.GetElement).Where(x => x != null).ToList();
        }

        /// <summary>The mullions on the curtain grid.</summary>
        public static List<Mullion> GetCurtainGridMullions(Document doc, CurtainGrid curtainGrid)
        {
            return curtainGrid.GetMullionIds().Select(doc.GetElement).OfType<Mullion>().ToList();
        }

        /// <summary>The panels in the cells of the curtain grid (walls used as panels are left out).</summary>
        public static List<FamilyInstance> GetCurtainGridPanels(Document doc, CurtainGrid curtainGrid)
        {
            return curtainGrid.GetPanelIds().Select(doc.GetElement).OfType<FamilyInstance>().ToList();
        }

        /// <summary>The line styles that the model line can take.</summary>
        public static List<Element> GetLineStyles(ModelLine modelLine)
        {
            return modelLine.GetLineStyleIds().Select(modelLine.Document.GetElement).Where(x => x != null).ToList();
        }
    }
}
