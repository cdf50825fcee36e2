using System;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.Utils
{
    /// <summary>
    /// Points of the model re-expressed against a frame's or a beam's bounding planes.
    /// </summary>
    public static class ModelParsingUtils
    {
        /// <summary>
        /// The point's distances from the three planes, in the document's internal units, as its X,
        /// Y and Z: each measured inwards, against the plane's outward normal, so that points inside
        /// the bounding planes have positive coordinates. With absolute, points outside a plane are
        /// measured as positive too.
        /// </summary>
        public static XYZ RecalculatePointByPlanes(Document doc, XYZ point, Plane xPlane, Plane yPlane, Plane zPlane, bool absolute = false) =>
            RecalculatePointByPlanes(doc, point, xPlane, yPlane, zPlane, -1, -1, -1, absolute);

        /// <summary>
        /// The point's distances inwards from the two planes as its X and Y, with Z 0.
        /// </summary>
        public static XYZ RecalculatePointByPlanes(Document doc, XYZ point, Plane xPlane, Plane yPlane) =>
            RecalculatePointByPlanesXY(doc, point, xPlane, yPlane);

        /// <summary>
        /// The point's distances inwards from the two planes as its X and Y, with Z 0.
        /// </summary>
        public static XYZ RecalculatePointByPlanesXY(Document doc, XYZ point, Plane xPlane, Plane yPlane)
        {
            XYZ inPlanes = RecalculatePointByPlanes(doc, point, xPlane, yPlane, xPlane);
            return inPlanes == null ? null : new XYZ(inPlanes.X, inPlanes.Y, 0);
        }

        /// <summary>
        /// As above, with each distance set at the coordinate of the index given for its plane (0 X,
        /// 1 Y, 2 Z); -1 keeps it at its own (X for the first plane, Y for the second, Z for the
        /// third).
        /// </summary>
        public static XYZ RecalculatePointByPlanes(Document doc, XYZ point, Plane xPlane, Plane yPlane, Plane zPlane,
            int xIndex, int yIndex, int zIndex, bool absolute)
        {
            if (point == null || xPlane == null || yPlane == null || zPlane == null)
            {
                return null;
            }
            var coordinates = new double[3];
            Plane[] planes = { xPlane, yPlane, zPlane };
            int[] indexes = { xIndex, yIndex, zIndex };
            for (int i = 0; i < 3; i++)
            {
                double inwards = -(point - planes[i].Origin).DotProduct(planes[i].Normal);
                coordinates[indexes[i] < 0 ? i : indexes[i]] = absolute ? Math.Abs(inwards) : inwards;
            }
            return new XYZ(coordinates[0], coordinates[1], coordinates[2]);
        }
    }
}
