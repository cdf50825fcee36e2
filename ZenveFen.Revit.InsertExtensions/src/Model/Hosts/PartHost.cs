/*
 * Treats a Revit Part as a host by borrowing facing, flip and length direction from the element
 * the part was made from, wrapped once and cached. Its location line starts as that element's
 * line; for a wall it is replaced by the centre curve of the layer that owns this part. The line
 * is then cut to the part's own extent along that direction. Lookup or clipping failures fall back
 * to the unclipped line, and the bottom-side reversal follows the same shared static switch as
 * FamilyInstanceHost.
 */
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.Revit.InsertExtensions.Intersections.Validators;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;
using System.Linq;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    public class PartHost : ElementHost
    {
        public PartHost(Part part) : base(part, false, false)
        { }

        /// <summary>
        /// Filled lazily by GetElementHost; read through PartElementHost so the lookup runs before
        /// first use.
        /// </summary>
        ElementHost _partElementHost;
        public ElementHost PartElementHost => GetElementHost();

        public override bool IsFacingFlipped() => PartElementHost.IsFacingFlipped();

        public override XYZ GetFacingOrientation()
        {
            return PartElementHost.GetFacingOrientation();
        }

        public override Line GetLocationLine()
        {
            return GetPartLocationLine();
        }

        public override XYZ GetLocationLineDirection()
        {
            return PartElementHost.GetLocationLineDirection();
        }

        protected override void SetDimensionLines()
        {
            base.SetDimensionLines();
        }

        protected override XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve, FramingExtensions4D.Forms.SmartDetails.WorkShop.Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
        {
            var result = base.GetReferenceDirection(faceSearchingDirection, lengthCurve, heightCurve, location, placeOnHostSideValidator, topByProject);
            if (!FamilyInstanceHost.PlaceOnBottomSameRotatedAsOnTop)
            {
                if (faceSearchingDirection.IsAlmostEqualTo(-heightCurve.Direction))
                    return -result;
            }
            return result;
        }

        public override XYZ FacingToLeft => _partElementHost.FacingToLeft;

        /// <summary>
        /// Resolves the part's source element through PartUtilities and wraps it with
        /// GetObjectHost, once per PartHost.
        /// </summary>
        ElementHost GetElementHost()
        {
            if (_partElementHost == null)
            {
                var hostElement = PartUtilities.GetPartsHost((Part)_element);
                _partElementHost = ElementHost.GetObjectHost(hostElement, false);
            }
            return _partElementHost;
        }

        Line GetPartLocationLine()
        {
            // Reading PartElementHost here fills the cache that the Wall check below reads as a
            // field.
            Line partHostLocLine = PartElementHost.GetLocationLine();
            try
            {
                try
                {
                    // Only wall parts use layer data: the layer list is built for this part's
                    // host, and the layer whose parts contain this part's id supplies its
                    // CenterCurve when that curve is a Line.
                    if (_partElementHost.Element is Wall)
                    {
                        //получаем точки слоя
                        var layerData = FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts.AssemblyPartsByConfigUtilities.GetLayersWithPartsBinding(new FramingExtensions4D.Classes.Framing.FramingServices.FramingHost(Element))
                            .Find(x => x.Item2.Any(y => y.Id == Element.Id));
                        if (layerData?.Item1?.CenterCurve is Line line)
                            partHostLocLine = line;
                    }
                }
                catch { }
                return GetPartLocationLineClippedToPartDimensions(partHostLocLine);
            }
            catch { }
            return partHostLocLine;
        }

        Line GetPartLocationLineClippedToPartDimensions(Line partHostLocLine)
        {
            // Finds the two points of the part's geometry that lie farthest apart along the host
            // direction; if either is missing the line is returned unchanged.
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(Element, GetLocationLineDirection(), out XYZ mostLeftPoint, out XYZ mostRightPoint);
            if (mostLeftPoint != null && mostRightPoint != null)
            {
                // Both points are projected onto the unbounded host line, so an offset layer or
                // part still yields a segment on that line: for a host line from (0,0,0) to
                // (10,0,0) and a part spanning x 2 to 5, the result runs from (2,0,0) to (5,0,0).
                mostLeftPoint = ProjectionUtils.GetPointProjected(CurveUtils.MakeUnbound(partHostLocLine), mostLeftPoint);
                mostRightPoint = ProjectionUtils.GetPointProjected(CurveUtils.MakeUnbound(partHostLocLine), mostRightPoint);
                return LineUtils.NewLineBound(mostLeftPoint, mostRightPoint);
            }
            return partHostLocLine;
        }
    }
}
