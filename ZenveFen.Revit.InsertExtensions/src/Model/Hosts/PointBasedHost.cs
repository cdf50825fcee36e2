/*
 * Treats a point-placed family instance as a host. After the base builds its measure curves, the
 * curves swap roles, each resized from parameters around one shared center. The old height curve
 * becomes the length, pinned to the axis where the facing and hand planes through the insertion
 * point meet. The old width becomes the height, and the old length becomes the width. Reference
 * directions and face-searching lines then pick among these swapped curves by location, so
 * changing the swap changes both.
 */
using System.Collections.Generic;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Intersections.Validators;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;
using Location = ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace ZenveFen.Revit.InsertExtensions.Model.Hosts
{
    public class PointBasedHost : FamilyInstanceHost
    {
        public PointBasedHost(FamilyInstance element) : base(element)
        {
        }

        protected override XYZ GetReferenceDirection(
            XYZ faceSearchingDirection,
            Line lengthCurve,
            Line heightCurve,
            Location location,
            IPlaceOnHostSideValidator placeOnHostSideValidator, 
            bool topOnProject)
        {
            // Side locations use length × search direction, and end locations use length × height;
            // any location not listed leaves the zero vector.
            XYZ vector = new XYZ();
            switch (location)
            {
                case Location.Left:
                case Location.LeftInMiddle:
                case Location.Right:
                case Location.RightInMiddle:
                case Location.LeftRightStretch:
                case Location.LeftRightStretchInMiddle:
                    vector = lengthCurve.Direction.CrossProduct(faceSearchingDirection);
                    break;
                case Location.LeftEnd:
                case Location.RightEnd:
                case Location.LeftRightEnd:
                    vector = lengthCurve.Direction.CrossProduct(heightCurve.Direction);
                    break;
            }

            return vector;
        }
        

        protected override void SetDimensionLines()
        {
            base.SetDimensionLines();

            if (!HasMeasures)
            {
                return;
            }

            
            XYZ point = (_element.Location as LocationPoint).Point;

            double elementHeight = GetHeight();
            double elementWidth = GetWidth();

            // The old length is set aside because the width takes it after the swap.
            Line lengthCurve = _lengthCurve;
            _lengthCurve = ProjectLengthToCenter(_heightCurve);
            XYZ center = _lengthCurve.GetCenter();
            _heightCurve = _widthCurve;
            _widthCurve = lengthCurve;

            // The sizes come from GetHeight and GetWidth, which fall back on each other; when both
            // parameters are zero, the swapped curves keep their measured lengths.
            if (elementHeight != 0)
            {
                _heightCurve = Line.CreateBound(
                    center - _heightCurve.Direction * (elementHeight / 2),
                    center + _heightCurve.Direction * (elementHeight / 2));
            }

            if (elementWidth != 0)
            {
                _widthCurve = Line.CreateBound(
                    center - _widthCurve.Direction * (elementWidth / 2),
                    center + _widthCurve.Direction * (elementWidth / 2));
            }
        }


        public override IEnumerable<Line> GetFaceSearchingLines(XYZ point, Location location, SDRule rule)
        {
            // Middle locations search along the width, side locations along the height, and end
            // locations along the length. Each Left/Right pair uses the two opposite directions of
            // one curve, and the stretch and both-end locations add both directions. Unlisted
            // locations yield an empty list.
            List<Line> lines = new List<Line>();
            switch (location)
            {
                case Location.LeftInMiddle:
                    lines.Add(_widthCurve.ReverseLine());
                    break;
                case Location.RightInMiddle:

                    lines.Add(WidthCurve);
                    break;
                case Location.Left:
                    lines.Add(_heightCurve);
                    break;
                case Location.Right:
                    lines.Add(_heightCurve.ReverseLine());
                    break;
                case Location.LeftEnd:
                    lines.Add(_lengthCurve.ReverseLine());
                    break;
                case Location.RightEnd:
                    lines.Add(_lengthCurve);
                    break;
                case Location.LeftRightStretchInMiddle:
                    lines.Add(_widthCurve.ReverseLine());
                    lines.Add(WidthCurve);
                    break;
                case Location.LeftRightStretch:
                    lines.Add(_heightCurve);
                    lines.Add(_heightCurve.ReverseLine());
                    break;
                case Location.LeftRightEnd:
                    lines.Add(_lengthCurve.ReverseLine());
                    lines.Add(_lengthCurve);
                    break;
            }

            for (int i = 0; i < lines.Count; i++)
            {
                // Each line is moved so its center lands on the given point.
                var movingVector = point - lines[i].GetCenter();
                lines[i] = lines[i].MoveLine(movingVector);
            }

            return lines;
        }

        private Line ProjectLengthToCenter(Line lengthLine)
        {
            FamilyInstance fi = (FamilyInstance) _element;
            XYZ point = (fi.Location as LocationPoint).Point;
            // Projecting onto the facing plane and then the hand plane through the insertion point
            // leaves the line on the axis where those planes meet, passing through that point.
            Plane p1 = PlaneUtils.NewPlane(fi.FacingOrientation, point);
            Plane p2 = PlaneUtils.NewPlane(fi.HandOrientation, point);

            Line ln1 = ProjectionUtils.LineProjectationOnPlane(p1, lengthLine);
            return ProjectionUtils.LineProjectationOnPlane(p2, ln1);
        }
        
        private double GetHeight()
        {
            // A zero height parameter borrows the width value; for example, height 0 and width 0.5
            // give 0.5.
            double elementHeight = GetHeightParameterValue();
            if (elementHeight == 0)
            {
                elementHeight = GetWidthParameterValue();
            }

            return elementHeight;
        }
        
        private double GetWidth()
        {
            // Mirrors GetHeight: a zero width borrows the height.
            double elementWidth = GetWidthParameterValue();
            if (elementWidth == 0)
            {
                elementWidth = GetHeightParameterValue();
            }

            return elementWidth;
        }
    }
}
