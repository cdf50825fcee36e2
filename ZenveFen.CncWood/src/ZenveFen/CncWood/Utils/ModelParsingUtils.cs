using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.Utils;
using ZenveFen.GeometryAnalyzer.ValueObjects;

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

        /// <summary>
        /// The bounding planes of a frame's main members: Left, Right, Bottom and Top square to the
        /// frame's LeftToRight and BottomToTop round the corners of the members' solids; Front and
        /// Back the given planes, with correctFrontAndBackDirections each turned to face away from
        /// the other. Null without members, planes or vectors.
        /// </summary>
        public static BoundingPlanes DefineBoundingPlanesByMainFrame(List<Element> elements, Plane front, Plane back,
            FrameVectorBase frameVectors, bool correctFrontAndBackDirections)
        {
            BoundingPlanes bp = ElementsBoundaryByFrameVectorsUtils.DefineBoundingPlanesByMainFrame(elements, frameVectors);
            if (bp == null || front == null || back == null)
            {
                return null;
            }
            if (correctFrontAndBackDirections)
            {
                XYZ frontOutwards = (front.Origin - back.Origin).DotProduct(front.Normal) >= 0 ? front.Normal : front.Normal.Negate();
                front = Plane.CreateByNormalAndOrigin(frontOutwards, front.Origin);
                back = Plane.CreateByNormalAndOrigin(frontOutwards.Negate(), back.Origin);
            }
            bp.Front = front;
            bp.Back = back;
            return bp;
        }

        /// <summary>
        /// The bounding planes of a planar face square to the frame's vectors, as BoundingPlanes.Create
        /// gives them round the face's edge points (Front and Back both in the face's plane).
        /// </summary>
        public static BoundingPlanes DefineBoundingPlanesForFace(Face face, FrameVectorBase frameVectors) =>
            face == null ? null : BoundingPlanes.Create(face.GetPointsOfFaceEadges(), frameVectors);
    
        /// <summary>
        /// Turns the frame a quarter clockwise (seen against its normal), in place: what ran up now
        /// runs to the right, and what ran to the right now runs down.
        /// </summary>
        public static void SwapTopWithSideAndNegate(FrameVectorBase frameVectors)
        {
            XYZ leftToRight = frameVectors.LeftToRight;
            frameVectors.LeftToRight = frameVectors.BottomToTop;
            frameVectors.BottomToTop = leftToRight.Negate();
        }

        /// <summary>Turns the frame half round about its normal, in place: right and up both reverse.</summary>
        public static void NegateTopAndSide(FrameVectorBase frameVectors)
        {
            frameVectors.LeftToRight = frameVectors.LeftToRight.Negate();
            frameVectors.BottomToTop = frameVectors.BottomToTop.Negate();
        }
    }
}
