using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class HostUtils
    {
        /// <summary>The elements whose solids cut the element's solid.</summary>
        public static List<Element> GetSolidCuttingElements(this Element element)
        {
            return SolidSolidCutUtils.GetCuttingSolids(element).Select(id => element.Document.GetElement(id)).Where(e => e != null).ToList();
        }

        /// <summary>The void instances that cut the element.</summary>
        public static List<Element> GetInstanceVoidCuttingElements(this Element element)
        {
            return InstanceVoidCutUtils.GetCuttingVoidInstances(element).Select(id => element.Document.GetElement(id)).Where(e => e != null).ToList();
        }

        /// <summary>
        /// The element that hosts a family instance; null for any other element and for an
        /// instance without a host.
        /// </summary>
        public static Element GetHost(this Element element)
        {
            return (element as FamilyInstance)?.Host;
        }

        /// <summary>
        /// The element that hosts a family instance or that an opening is cut in; null for any
        /// other element.
        /// </summary>
        public static Element GetHostElement(this Element element)
        {
            return (element as FamilyInstance)?.Host ?? (element as Opening)?.Host;
        }

        /// <summary>
        /// The elements of the host's document that the host holds, as getHost tells each element's
        /// host; with recursive, also those that these hold, at any depth.
        /// </summary>
        public static List<Element> GetHostedElements(this Element host, System.Func<Element, Element> getHost, bool recursive)
        {
            var all = new FilteredElementCollector(host.Document).WhereElementIsNotElementType().ToElements();
            var hosted = new List<Element>();
            var hosts = new Queue<ElementId>(new[] { host.Id });
            while (hosts.Count > 0)
            {
                var hostId = hosts.Dequeue();
                foreach (var element in all.Where(e => getHost(e)?.Id == hostId && hosted.All(h => h.Id != e.Id)))
                {
                    hosted.Add(element);
                    if (recursive)
                    {
                        hosts.Enqueue(element.Id);
                    }
                }
            }
            return hosted;
        }

        /// <summary>
        /// What the family of the type is hosted by, as the family says; None when it does not say.
        /// </summary>
        public static FamilyHostingBehavior GetFamilyHostingBehavior(this FamilySymbol symbol)
        {
            return symbol.Family.GetFamilyHostingBehavior();
        }

        /// <summary>
        /// What the family is hosted by, as it says; None when it does not say.
        /// </summary>
        public static FamilyHostingBehavior GetFamilyHostingBehavior(this Family family)
        {
            Parameter parameter = family.get_Parameter(BuiltInParameter.FAMILY_HOSTING_BEHAVIOR);
            return parameter == null ? FamilyHostingBehavior.None : (FamilyHostingBehavior)parameter.AsInteger();
        }

        /// <summary>
        /// The elements inserted in the host (doors, windows, openings...), with the shadow inserts
        /// when asked; none when the element is no host.
        /// </summary>
        public static List<Element> GetInserts(Element host, bool includeShadows)
        {
            if (!(host is HostObject hostObject))
            {
                return new List<Element>();
            }

            return hostObject.FindInserts(true, includeShadows, true, true)
                .Select(x => hostObject.Document.GetElement(x)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// The inserts that the host reports only as shadows (those that lie in it without cutting
        /// it where they stand, as openings of a joined host do).
        /// </summary>
        public static List<Element> GetShadowInserts(HostObject host)
        {
            if (host == null)
            {
                return new List<Element>();
            }

            var cutting = new HashSet<ElementId>(host.FindInserts(true, false, true, true));
            return host.FindInserts(true, true, true, true).Where(x => !cutting.Contains(x))
                .Select(x => host.Document.GetElement(x)).Where(x => x != null).ToList();
        }
    }
}
