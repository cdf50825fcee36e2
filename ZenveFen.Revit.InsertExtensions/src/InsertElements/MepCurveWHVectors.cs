using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.InsertElements
{
    /// <summary>
    /// The width and height directions of a rectangular MEP curve's cross-section.
    /// </summary>
    public class MepCurveWHVectors
    {
        public MepCurveWHVectors(XYZ widthVector, XYZ heigthVector)
        {
            WidthVector = widthVector;
            HeigthVector = heigthVector;
        }

        public XYZ WidthVector { get; }

        public XYZ HeigthVector { get; }
    }
}
