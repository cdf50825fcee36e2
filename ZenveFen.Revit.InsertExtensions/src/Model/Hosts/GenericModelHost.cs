/*
 * Adapts a generic-model family instance as a host, taking facing straight from the instance and
 * holding its location line in a fixed orientation. After the base builds the measure curves, this
 * class flattens them onto the plane through the model curve's center, with the facing as normal.
 * It then rebuilds height and width from the instance's parameters, so the length curve ends up at
 * mid-height and the width is centered on the height curve.
 */
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.Geometry;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    public class GenericModelHost : FamilyInstanceHost
    {
        public GenericModelHost(FamilyInstance element) : base(element)
        {
            
        }

        public override XYZ FacingToLeft => base.FacingToLeft;

        public override bool IsFacingFlipped()
        {
            return base.IsFacingFlipped();
        }

        public override XYZ GetFacingOrientation()
        {
            return ((FamilyInstance) _element).FacingOrientation;
        }

        public override XYZ GetLocationLineDirection()
        {
            return GetLocationLine().Direction;
        }

        public override Line GetLocationLine()
        {
            Line lcLocationLine = base.GetLocationLine();
            // Keeps the base line when fp crossed with its direction is almost BasisZ; otherwise
            // it returns the line reversed.
            if (XYZ.BasisZ.IsAlmostEqualTo(fp.CrossProduct(lcLocationLine.Direction)))
            {
                return lcLocationLine;
            }

            return lcLocationLine.ReverseLine();
        }

        protected override void SetDimensionLines()
        {
            base.SetDimensionLines();

            if (!HasMeasures)
            {
                return;
            }


            Line modelCurve = _element.GetLocationCurveCurveRecalculated() as Line;

            double originalHeight = GetHeightParameterValue();
            double originalWidth = GetWidthParameterValue();

            Line locationLine = ProjectToCenterPlane(_lengthCurve, modelCurve.GetCenter());
            _heightCurve = ProjectToCenterPlane(_heightCurve, modelCurve.GetCenter());

            XYZ projectedPoint = _heightCurve.GetEndPoint(0);
            // Shifts the projected location line by the offset from the height curve's center to
            // its start; for example, a height curve from z 0 to z 4 moves it down 2.
            Line locationMoved = locationLine.MoveLine(projectedPoint - _heightCurve.GetCenter());
            XYZ locationMovedCenter = locationMoved.GetCenter();
            // A zero parameter keeps the measured curve; otherwise the height starts at the moved
            // line's center and runs along its direction by the parameter value.
            if (originalHeight != 0)
            {
                _heightCurve = Line.CreateBound(locationMovedCenter, locationMovedCenter + _heightCurve.Direction * originalHeight);
            }
            
            // Must come after the height rebuild, because the length curve is raised by half the
            // final height; for example, a height of 3 raises it by 1.5.
            _lengthCurve = locationMoved.MoveLine(_heightCurve.Direction * (_heightCurve.Length / 2));
            XYZ heightCenter = _heightCurve.GetCenter();
            if (originalWidth != 0)
            {
                _widthCurve =
                    Line.CreateBound(
                        heightCenter - _widthCurve.Direction * (originalWidth / 2),
                        heightCenter + _widthCurve.Direction * (originalWidth / 2));    
            }
        }


        private Line ProjectToCenterPlane(Line line, XYZ center)
        {
            return ProjectionUtils.LineProjectationOnPlane(
                PlaneUtils.NewPlane(
                    GetFacingOrientation(),
                    center),
                line);
        }

        private XYZ GetDownCenterPoint(XYZ center, Line locationLine)
        {
            return ProjectionUtils.PointProjectionOnPlane(
                PlaneUtils.NewPlane(locationLine.Direction, center),
                locationLine.GetEndPoint(0));
        }
    }
}
