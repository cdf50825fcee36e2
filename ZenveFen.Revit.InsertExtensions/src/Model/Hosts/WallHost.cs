/*
 * Adapts a Revit Wall as a host. Facing is the wall's Orientation, and the location line is
 * oriented so a fixed vector crossed with its direction gives +Z. After the base dimension lines
 * are built, the length and height curves are moved onto the wall's centre plane and dropped to
 * the base offset. The height curve is rebuilt to the wall height, the length curve is lifted to
 * mid-height and turned toward the exterior, and the width curve is rebuilt from the width
 * parameter. Side offsets use the opposite sign rule to structural framing.
 */
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.InsertExtensions.Intersections.Validators;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    public class WallHost : ElementHost
    {
        public WallHost(Wall wall) : base(wall, false, false)
        { }

        public override XYZ FacingToLeft => -fp;

        public override bool IsFacingFlipped() => FacingUtils.IsFacingFliped(_element);

        public override bool IsHandFlipped() => FacingUtils.IsHandFliped(_element);

        public override XYZ GetFacingOrientation()
        {
            return (_element as Wall).Orientation;
        }

        public override Line GetLocationLine()
        {
            // The as-cast yields null for a curved wall's location curve.
            var lineLocationLine = (_element.Location as LocationCurve).Curve as Line;
            // The cross-product test fixes the direction of the line regardless of how the wall
            // was drawn.
            if (XYZ.BasisZ.IsAlmostEqualTo(fp.CrossProduct(lineLocationLine.Direction)))
                return lineLocationLine;
            return LineUtils.ReverseLine(lineLocationLine);
        }

        protected override void SetDimensionLines()
        {
            base.SetDimensionLines();

            if (!HasMeasures)
                return;

            var hostLocationLine = _element.GetLocationCurveCurveRecalculated() as Line;

            // The wall height parameter is taken to be stored as a double; a different value type
            // would make this cast throw.
            double wallHeight = (double)_element.GetParameterValue(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
            var widthValue = GetWidthParameterValue();
            // Both curves are projected onto the plane through the wall centre normal to the
            // facing, so they sit mid-thickness.
            var lengthLine = ProjectToCenterPlane(_lengthCurve, hostLocationLine.GetCenter());
            var heightLine = ProjectToCenterPlane(_heightCurve, hostLocationLine.GetCenter());

            // The bottom point is the location start projected into the height line's
            // cross-section plane and raised by the base offset.
            var downCenterPoint = GetDownCenterPoint(heightLine.GetCenter(), hostLocationLine);
            var moveLengthLine = LineUtils.MoveLine(lengthLine, downCenterPoint - heightLine.GetCenter());

            var downCenter = moveLengthLine.GetCenter();

            // The height curve starts at the dropped centre and spans the full wall height, so an
            // offset of 1 and a height of 10 give a 10-long curve beginning 1 above the projected
            // start.
            _heightCurve = Line.CreateBound(downCenter, downCenter + _heightCurve.Direction * wallHeight);

            // Moving up by half the height, 5 in that example, puts the length curve at
            // mid-height.
            _lengthCurve = LineUtils.MoveLine(moveLengthLine, _heightCurve.Direction * (_heightCurve.Length / 2));
            _lengthCurve = GetElementCurveByExteriorSide(_lengthCurve);

            var center = _heightCurve.GetCenter();

            // A known width builds a centred segment: width 0.5 at centre c runs from c minus 0.25
            // to c plus 0.25 along the existing width direction.
            if (widthValue != 0)
            {
                _widthCurve = Line.CreateBound(center - _widthCurve.Direction * (widthValue / 2), center + _widthCurve.Direction * (widthValue / 2));
            }
            else
            {
                // Without a width value, the existing width curve is projected onto the horizontal
                // plane through the height centre.
                var widthPlane = PlaneUtils.NewPlane(_heightCurve.Direction, _heightCurve.GetCenter());
                _widthCurve = ProjectionUtils.LineProjectationOnPlane(widthPlane, _widthCurve);
            }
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

        public override XYZ GetLocationLineDirection()
        {
            return GetLocationLine().Direction;
        }

        /// <summary>
        /// Reverses the line when it runs along facing × Z; with facing (0,-1,0) that vector is
        /// (-1,0,0), so a line running toward -X is turned to run toward +X.
        /// </summary>
        Line GetElementCurveByExteriorSide(Line originalLine)
        {
            if (GetFacingOrientation().CrossProduct(XYZ.BasisZ).IsAlmostEqualTo(originalLine.Direction))
                return LineUtils.ReverseLine(originalLine);
            return originalLine;
        }

        /// <summary>
        /// Projecting onto the plane normal to the location line through the centre keeps the point
        /// on the wall's cross-section; WALL_BASE_OFFSET then shifts it along the height direction.
        /// </summary>
        XYZ GetDownCenterPoint(XYZ center, Line locationLine)
        {
            var locationLinePlane = PlaneUtils.NewPlane(locationLine.Direction, center);

            double elementWallDnwOffset = (double)_element.GetParameterValue(BuiltInParameter.WALL_BASE_OFFSET);
            var downCenterPoint = ProjectionUtils.PointProjectionOnPlane(locationLinePlane, locationLine.GetEndPoint(0)) + _heightCurve.Direction * elementWallDnwOffset;

            return downCenterPoint;
        }

        Line ProjectToCenterPlane(Line line, XYZ center)
        {
            var plane = PlaneUtils.NewPlane(GetFacingOrientation(), center);
            return ProjectionUtils.LineProjectationOnPlane(plane, line);
        }

        /// <summary>
        /// Only Left, Right and Up keep the offset's sign; Front, Back and Bottom negate it, the
        /// reverse of StructuralFramingHost, e.g. Front with 0.2 gives -0.2.
        /// </summary>
        public override double GetOldSideOffset(FramingExtensions4D.Forms.SmartDetails.WorkShop.Location insertDirection, double offset)
        {
            return (insertDirection != FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Left &&
                insertDirection != FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Right &&
                insertDirection != FramingExtensions4D.Forms.SmartDetails.WorkShop.Location.Up)
                ? -offset : offset;
        }
    }
}
