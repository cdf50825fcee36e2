/*
 * Holds a segment's two end points and moves it rigidly; Center is their midpoint, and MoveTo
 * shifts both points by one vector so the midpoint lands on the target.
 */
namespace ZenveFen.Revit.FramingDimensioning.Common.Model.DTOs
{
    public class DimensionPointPair
    {
        public DimensionPointPair()
        { }

        public DimensionPointPair(Autodesk.Revit.DB.XYZ startPoint, Autodesk.Revit.DB.XYZ endPoint)
        {
            EndPoint = endPoint;
            StartPoint = startPoint;
        }

        public Autodesk.Revit.DB.XYZ EndPoint { get; set; }

        public Autodesk.Revit.DB.XYZ StartPoint { get; set; }

        public Autodesk.Revit.DB.XYZ Center
        {
            get
            {
                return (EndPoint + StartPoint) / 2;
            }
        }

        public void MoveTo(Autodesk.Revit.DB.XYZ point)
        {
            // For start (0,0,0) and end (2,0,0) the center is (1,0,0), so MoveTo((5,1,0)) moves
            // both points by (4,1,0) and keeps the length.
            var movingVector = point - Center;
            MoveBy(movingVector);
        }

        public void MoveBy(Autodesk.Revit.DB.XYZ vector)
        {
            StartPoint += vector;
            EndPoint += vector;
        }
    }
}
