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
    /// <summary>
    /// Host for a floor (and, through WallFoundationHost, a wall foundation); like a roof, its facing
    /// is the start-to-end direction and its location line the length line.
    /// </summary>
    public class FloorHost : ElementHost, IPerimeterMeasurable
    {
        public FloorHost(Floor floor) : this(floor, false)
        {
        }

        protected FloorHost(Element element, bool topByProject) : base(element, topByProject, false)
        {
        }

        public override XYZ FacingToLeft => -GetFacingOrientation();

        public override XYZ GetFacingOrientation()
        {
            return HostObjectUtilities.GetHostObjectStartToEndDirection(Element);
        }

        /// <summary>
        /// The location line is the length line, so it depends on the dimension lines being set first.
        /// </summary>
        public override Line GetLocationLine()
        {
            return LengthCurve;
        }

        public override XYZ GetLocationLineDirection()
        {
            return HostObjectUtilities.GetHostObjectBottomToTopVector(Element);
        }

        /// <summary>
        /// The face-direction and on-side checks are skipped for end-point and height-point rules.
        /// </summary>
        public override IInsertionValidator GetInsertionValidator(FramingExtensions4D.Forms.SmartDetails.VM.Rules.SDRule rule)
        {
            return new IgnoreByRuleValidator(new CompositeAndValidator(new FaceDirectionValidator(), new OnSideValidator()),
                r => r.IsEndPointRule() || r.IsHeightPointRule());
        }

        /// <summary>
        /// The outer loop edges of the top face (normal along the height line), projected onto the plane
        /// through Center; null when there is no such face.
        /// </summary>
        public IEnumerable<Line> GetPerimeterLines()
        {
            var heightNormal = HeightCurve.Direction;
            var plane = PlaneUtils.NewPlane(heightNormal, Center);
            var top = AllFaces.FirstOrDefault(f => _pointEqualityComparer.Equals(f.GetNormal(), heightNormal));
            return top?.Face.GetOutsideLoops()
                .SelectMany(loop => loop.Select(c => Line.CreateBound(c.GetEndPoint(0), c.GetEndPoint(1))))
                .Select(l => ProjectionUtils.LineProjectationOnPlane(plane, l));
        }
    }
}
