/*
 * Holds a split frame's center point, its start and end points, and the distances from the center
 * to the closest points on each side, and derives those two closest points. Callers set
 * CenterOfSplitFramme and both distances, then call CalculateClosestToCenter with the frame
 * direction to fill ClosestToCenterOnLeft and ClosestToCenterOnRight.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split
{
    public class FrameCenterData
    {
        private XYZ centerOfSplitFramme;
        private double distanceFromCenterToClosestOnLeft;
        private double distanceFromCenterToClosestOnRight;
        private XYZ endPoint;
        private XYZ startPoint;
        private XYZ closestToCenterOnLeft;
        private XYZ closestToCenterOnRight;

        public XYZ ClosestToCenterOnLeft
        {
            get { return closestToCenterOnLeft; }
            set { closestToCenterOnLeft = value; }
        }

        public XYZ ClosestToCenterOnRight
        {
            get { return closestToCenterOnRight; }
            set { closestToCenterOnRight = value; }
        }

        public FrameCenterData() { }

        public XYZ CenterOfSplitFramme
        {
            get { return centerOfSplitFramme; }
            set { centerOfSplitFramme = value; }
        }

        public double DistanceFromCenterToClosestOnLeft
        {
            get { return distanceFromCenterToClosestOnLeft; }
            set { distanceFromCenterToClosestOnLeft = value; }
        }

        public double DistanceFromCenterToClosestOnRight
        {
            get { return distanceFromCenterToClosestOnRight; }
            set { distanceFromCenterToClosestOnRight = value; }
        }

        public XYZ EndPoint
        {
            get { return endPoint; }
            set { endPoint = value; }
        }

        public XYZ StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; }
        }

        /// <summary>
        /// Left lies against direction and right along it, each offset scaled by its own distance:
        /// center (0,0,0), direction (1,0,0), left 2 and right 3 give (-2,0,0) and (3,0,0). A
        /// non-unit direction scales both offsets. The results stay as computed if the center or
        /// distances change later.
        /// </summary>
        internal void CalculateClosestToCenter(XYZ direction)
        {
            try
            {
                ClosestToCenterOnLeft = centerOfSplitFramme + direction.Negate() * distanceFromCenterToClosestOnLeft;
                ClosestToCenterOnRight = centerOfSplitFramme + direction * distanceFromCenterToClosestOnRight;
            }
            catch { }
        }
    }
}
