/*
 * Splits element hosts into host systems. Non-part hosts are grouped transitively: a host joins
 * every existing group that has a member within the maximal distance and with a parallel or
 * opposite real-length location line, and those groups are merged into the first one. Part hosts
 * go to a separate grouper. That grouper groups them by parent element and then by the layers of a
 * framing host built from that parent, giving one system per layer that holds any of the parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.InsertExtensions.Model.Hosts;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model.Base
{
    public class ElementHostSystemGrouper : IElementHostSystemGrouper
    {
        private IElementHostSystemGrouper _partGrouper = new PartHostSystemGrouper();

        public List<ElementHostSystem> GroupElementsIntoHostSystems(IEnumerable<ElementHost> elementHosts,
            double maximalDistance)
        {
            var ungroupedHosts = new List<List<ElementHost>>();
            // Example: hosts A and B are far apart and form two groups; a host C near both merges
            // B's group into A's group, and C is added there.
            foreach (var elementHost in elementHosts.Where(x=>!(x is PartHost)))
            {
                var hostsWithSamePropertyInRange =
                    ungroupedHosts.Where(s =>
                        s.Any(eh =>
                            DoubleUtilities.IsLessOrEqual(
                                DistanceBetweenLines(eh.RealLengthLocationLine, elementHost.RealLengthLocationLine),
                                maximalDistance) && 
                            VectorUtils.IsVectorsEqualAnySide(eh.RealLengthLocationLine.Direction,
                                elementHost.RealLengthLocationLine.Direction)
                                )
                        ).ToList();
                var hostForElementHost = hostsWithSamePropertyInRange.FirstOrDefault();

                if (hostForElementHost == null)
                {
                    hostForElementHost = new List<ElementHost>();
                    ungroupedHosts.Add(hostForElementHost);
                }
                else
                    foreach (var list in hostsWithSamePropertyInRange.Skip(1))
                    {
                        hostForElementHost.AddRange(list);
                        ungroupedHosts.Remove(list);
                    }

                hostForElementHost.Add(elementHost);
            }
            List<ElementHostSystem> groupedElements = new List<ElementHostSystem>();
            foreach (var regularHost in ungroupedHosts)
            {
                // Each group is non-empty, because it is created only when a host is added to it.
                groupedElements.Add(new ElementHostSystem(regularHost));
            }
            // The input is enumerated again here; the part grouper filters for PartHost once more,
            // so passing the subset twice is harmless.
            groupedElements.AddRange(_partGrouper.GroupElementsIntoHostSystems(elementHosts.Where(x=>x is PartHost), maximalDistance));
            return groupedElements;
        }

        /// <summary>
        /// The parallel case (cross product of zero length) measures from line1 to the point
        /// GetPointProjected returns for line2 and line1's start. Otherwise the four endpoint
        /// projections onto the other line are measured back to their source line, and the smallest
        /// of the four is returned.
        /// </summary>
        static double DistanceBetweenLines(Line line1, Line line2)
        {
            if (DoubleUtilities.IsDoublesEqual(line1.Direction.CrossProduct(line2.Direction).GetLength(), 0))
            {
                var projectedPoint = ProjectionUtils.GetPointProjected(line2, line1.GetEndPoint(0));
                return line1.Distance(projectedPoint);
            }

            var firstPoint = ProjectionUtils.GetPointProjected(line2, line1.GetEndPoint(0));
            var secondPoint = ProjectionUtils.GetPointProjected(line2, line1.GetEndPoint(1));

            var thirdPoint = ProjectionUtils.GetPointProjected(line1, line2.GetEndPoint(0));
            var fourthPoint = ProjectionUtils.GetPointProjected(line1, line2.GetEndPoint(1));


            var firstDistance = Math.Min(line1.Distance(firstPoint), line1.Distance(secondPoint));
            var secondDistance = Math.Min(line2.Distance(thirdPoint), line2.Distance(fourthPoint));

            return Math.Min(firstDistance, secondDistance);
        }
    }

    public class PartHostSystemGrouper : IElementHostSystemGrouper
    {
        public List<ElementHostSystem> GroupElementsIntoHostSystems(IEnumerable<ElementHost> elementHosts, double maximalDistance)
        {
            // Filters for PartHost itself, so a mixed collection can be passed directly.
            return GroupParts(elementHosts.Where(x=>x is PartHost), maximalDistance);
        }

        List<ElementHostSystem> GroupParts(IEnumerable<ElementHost> elementHosts, double maximalDistance)
        {
            var groupedElements = new List<ElementHostSystem>();
            // Parts that PartUtilities reports as excluded, and parts with no parent host element,
            // are dropped before grouping.
            var partsMostParentElements = from part in elementHosts.Where(x => !PartUtilities.IsPartExcluded(x.Element as Part))
                                          let parentPart = PartUtilities.GetPartsHost(part.Element as Part)
                                          where parentPart != null
                                          select new
                                          {
                                              part,
                                              partsMostParentElement = parentPart
                                          };
            // Groups the part hosts by their parent element's id, so each group shares one parent.
            var elemByParents = partsMostParentElements.GroupBy(x => x.partsMostParentElement.Id, x => x.part);

            foreach (var groupedByPartsHost in elemByParents)
            {
                // GroupBy never yields an empty group, so the first part's document is available
                // to look up the parent element.
                var host = new FramingHost(CollectorUtils.GetElement(groupedByPartsHost.FirstOrDefault().Element.Document, groupedByPartsHost.Key));
                // Item2 of each layer binding lists the elements matched by id against the parts.
                // A layer with no matching part is skipped, and a part matching several layers
                // appears in several systems.
                foreach (var frameHostsLayersWithPart in AssemblyPartsByConfigUtilities.GetLayersWithPartsBinding(host))
                {
                    var hostsForEntity =
                        groupedByPartsHost.Where(
                            x => frameHostsLayersWithPart.Item2.Any(y=>y.Id ==  x.Element.Id));
                    if (!hostsForEntity.Any()) continue;
                    var hostSystem = new ElementHostSystem(hostsForEntity);
                    groupedElements.Add(hostSystem);
                }
            }

            return groupedElements;
        }
    }

}
