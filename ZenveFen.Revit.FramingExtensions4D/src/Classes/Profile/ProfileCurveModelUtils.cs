/*
 * Builds profile curve models by handing the layer profile to WallsProfileManager. It also
 * measures a set of frame curves along the frame's left-to-right and bottom-to-top directions.
 */
using System.Collections.Generic;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.ElementUtils.GeometryUtils;
using Autodesk.Revit.DB;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// Utility methods regarding profile curve model
    /// </summary>
    public static class ProfileCurveModelUtils
    {
        public static ProfileCurveModel GetProfileCurveModel(FramingHost frameHost, HostObjectProfileInLayer hostObjectProfileInLayer, XYZ frameLeftDirection)
        {
            return Profile.WallsProfileManager.GetProfileCurveModel(hostObjectProfileInLayer, frameLeftDirection);
        }
        static public void GetProfileLengthAndWidth(List<Curve> frameCurves, FrameVectors frameVectors, out double length, out double width, bool isFrontFaceNegate = false)
        {
            width = 0;
            length = 0;
            var points = frameCurves.GetPointsOfCurves();

            // Finds the extreme points of all curve points along the two frame vectors. Width
            // comes from the Bottom and Top extremes measured with BottomToTop, and length from
            // the Left and Right extremes measured with LeftToRight.
            var ends = ElementGeometryBoundaryUtils.GetMostDistantPoints(points, frameVectors.LeftToRight, frameVectors.BottomToTop);
            width = ends.Bottom.GetDistance(ends.Top, frameVectors.BottomToTop);
            length = ends.Left.GetDistance(ends.Right, frameVectors.LeftToRight);
        }

    }
}
