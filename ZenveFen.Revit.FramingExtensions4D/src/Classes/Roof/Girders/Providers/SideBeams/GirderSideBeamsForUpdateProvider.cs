/*
 * Finds the side beams of a placed girder from geometry alone. It collects the structural framing
 * instances that pass the same selection filter used for new girders, leaving out the girder
 * itself. For each end of the girder's LC curve it takes the first beam whose search outline
 * contains that point, then widens each hit to the beams in line with it. Both ends must find a
 * beam, or the result is null.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams
{
    /// <summary>
    /// The side beams of a placed girder: at each end of its line, the beam (of those a girder can
    /// be set between) whose search box holds that end, with the beams in line with it. Null when
    /// an end meets none.
    /// </summary>
    public class GirderSideBeamsForUpdateProvider : IValueProvider<GirderInsertionData, GirderSideBeams>
    {
        /// <summary>
        /// Passed to Outline.Contains, so an end point up to 0.001 internal length units outside a
        /// beam's box still counts as inside it.
        /// </summary>
        private const double Tolerance = 0.001;

        private readonly DocumentContainer _docH;
        private readonly IValueProvider<Element, Outline> _searchBoxProvider;
        private readonly IValueProvider<Element, List<Element>> _inlineBeamsProvider;

        public GirderSideBeamsForUpdateProvider(DocumentContainer docH)
        {
            _docH = docH;
            _searchBoxProvider = new SearchBoundigBoxOutlineProvider(docH);
            _inlineBeamsProvider = new InlineBeamsProvider(docH);
        }

        public GirderSideBeams Provide(GirderInsertionData item)
        {
            // A null item or a null LC gives null before any elements are collected.
            Curve girderLine = item?.LC;
            if (girderLine == null)
            {
                return null;
            }
            IFilter<Element> filter = GirderSideBeamsProvider.ConstructSelectionFilter(_docH);
            // Only framing instances are gathered, not their types; the filter is built once per
            // call and shared by both ends.
            List<Element> beams = new FilteredElementCollector(_docH.Doc).OfCategory(BuiltInCategory.OST_StructuralFraming)
                .WhereElementIsNotElementType()
                .Where(x => x.Id != item.GirderInstance?.Id && filter.Belongs(x))
                .ToList();
            // Both ends search the same list, so one beam whose box holds both end points can be
            // returned for both sides.
            Element from = BeamAt(beams, girderLine.GetEndPoint(0));
            Element to = BeamAt(beams, girderLine.GetEndPoint(1));
            if (from == null || to == null)
            {
                return null;
            }
            return new GirderSideBeams
            {
                FromBeam = new GirderSideBeam { Beams = _inlineBeamsProvider.Provide(from) },
                ToBeam = new GirderSideBeam { Beams = _inlineBeamsProvider.Provide(to) }
            };
        }

        private Element BeamAt(List<Element> beams, XYZ point)
        {
            // The search box is rebuilt for each beam on every call, and a null box counts as no
            // match; the first match in collector order wins.
            return beams.FirstOrDefault(x => _searchBoxProvider.Provide(x)?.Contains(point, Tolerance) == true);
        }
    }
}
