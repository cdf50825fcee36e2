// Stand-in for Autodesk.Revit.DB.BoundingBoxUV (Revit API): a box in two dimensions between two corners.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxUV
    {
        public BoundingBoxUV() : this(0, 0, 0, 0) { }

        public BoundingBoxUV(double minU, double minV, double maxU, double maxV)
        {
            Min = new UV(minU, minV);
            Max = new UV(maxU, maxV);
        }

        public UV Min { get; set; }

        public UV Max { get; set; }
    }
}
