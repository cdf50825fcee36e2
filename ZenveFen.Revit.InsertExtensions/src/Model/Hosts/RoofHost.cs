/*
 * Treats a roof as a host. Facing follows the roof's start-to-end direction, the location line
 * direction follows its bottom-to-top vector, and the location line is the length curve. It also
 * supplies a validator chain and the roof outline. The outline is built from the outside loops of
 * the face whose normal matches the height direction, projected flat onto the plane through the
 * roof's center.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Common.ExtensionMethods;
using ZenveFen.Revit.InsertExtensions.Insertion.Inserters;
using ZenveFen.Revit.InsertExtensions.Insertion.Validators;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.Interfaces;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    public class RoofHost: ElementHost, IPerimeterMeasurable
    {
        public RoofHost(RoofBase element): base(element,false,false)
        {
        }

        public RoofBase Roof => (RoofBase) Element;

        public override XYZ FacingToLeft => - GetFacingOrientation();
        
        public override XYZ GetFacingOrientation()
        {
            return ZenveFen.ElementUtils.HostObjectUtilities.GetHostObjectStartToEndDirection(Roof);
        }

        public override Line GetLocationLine()
        {
            return LengthCurve;
        }


        public override XYZ GetLocationLineDirection()
        {
            return ZenveFen.ElementUtils.HostObjectUtilities.GetHostObjectBottomToTopVector(Roof);
        }


        public override IInsertionValidator GetInsertionValidator(ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.SDRule rule)
        {
            // Requires both the face-direction and on-side checks, wrapped so that rules matching
            // IsEndPointRule or IsHeightPointRule go through IgnoreByRuleValidator.
            return new IgnoreByRuleValidator(new CompositeAndValidator(
                                                    new FaceDirectionValidator(),
                                                    new OnSideValidator()),
                r=> r.IsEndPointRule() || r.IsHeightPointRule());
        }

        public IEnumerable<Line> GetPerimeterLines()
        {
            var heightNormal =  HeightCurve.Direction;
            var p = PlaneUtils.NewPlane(heightNormal, Center);
            // Uses the first face whose normal equals the height direction under
            // _pointEqualityComparer; when there is none, it returns null rather than an empty
            // sequence.
            var faceTransfom = AllFaces.FirstOrDefault(f => _pointEqualityComparer.Equals(f.GetNormal(), heightNormal));
            if (faceTransfom == null)
            {
                return null;
            }

            var outsideLoops = faceTransfom.Face.GetOutsideLoops();
            // The query is lazy, so the loops are read and projected only when the caller
            // enumerates it.
            var perLines = outsideLoops
                .SelectMany(c => c.Select(cl =>SelectAsLineOrCreate(cl)))
                .Select(l => ProjectionUtils.LineProjectationOnPlane(p, l));
            return perLines;
        }


        public Line SelectAsLineOrCreate(Curve curve)
        {
            if (curve is Line line)
            {
                return line;
            }

            // Edges that aren't straight, such as arcs, are replaced by the chord between their
            // end points.
            return Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1));
        }
    }
}
