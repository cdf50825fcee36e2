/*
 * Holds a height pair and a width pair of bounding planes, and lengthens one end of a curve to
 * whichever pair lies along the curve.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;

namespace ZenveFen.WorkshopDrawings.Model
{
    public class HeightAndWidthBoundingPlanes
    {
        public TwoBoundingPlanes Height;
        public TwoBoundingPlanes Width;
        public HeightAndWidthBoundingPlanes(TwoBoundingPlanes height, TwoBoundingPlanes width)
        {
            Height = height;
            Width = width;
        }
        
        /// <summary>
        /// The height pair is tried first, matching on its Plane1 normal in either sense; if
        /// neither pair's normal is parallel to the curve, or anything throws, the curve is
        /// returned unchanged.
        /// </summary>
        public Curve LengthenCurveEndPointToBound(Curve curve, int endPoint)
        {
            try
            {
                var curveVector = curve.GetVectorOfCurve();
                if (curveVector.IsVectorsEqualAnySide(Height.Plane1.Normal))
                    return Height.LengthenCurveEndPointToBound(curve, endPoint);

                if (curveVector.IsVectorsEqualAnySide(Width.Plane1.Normal))
                    return Width.LengthenCurveEndPointToBound(curve, endPoint);
            }
            catch
            {
                // ignored
            }
            
            return curve;
        }
    }
}
