using System;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// The join angles that the members at a frame end carry where the wall meets another at an
    /// angle (V and F joins): the start or end angle parameter, by the side of the frame.
    /// </summary>
    public static class VJoinUpdaterUtils
    {
        /// <summary>
        /// How far the plates' end cut turns from square so that the plates of both walls meet on
        /// the bisector of the angle between the walls.
        /// </summary>
        public static double GetAngleForTopBottomBeams(EndFrameSegment sideSegment)
        {
            return (Math.PI - sideSegment.AngleBetweenConnectingWalls) / 2;
        }

        /// <summary>
        /// Writes the miter angle into the start angle for the left end and into the end angle for
        /// the right end.
        /// </summary>
        public static void SetVConnectionParameters(EndFrameSegment sideSegment, TotalFrame frame, Element plate,
            double rotAngle, double miterAngle, Document doc)
        {
            var startToEnd = frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            if (sideSegment.Side == FrameSide.Left)
            {
                SetVJoinAngleForTopBotomBeamsJoiningSide(frame, plate, miterAngle, doc, startToEnd, GLOBAL_PARAMETERS.V_JOIN_ANGLE_START);
            }
            else
            {
                SetVJoinAngleForTopBotomBeamsJoiningSide(frame, plate, miterAngle, doc, startToEnd.Negate(), GLOBAL_PARAMETERS.V_JOIN_ANGLE_END);
            }
        }

        /// <summary>
        /// Writes the angle into the named parameter; a member that runs against the direction
        /// from its joining side has that side at its other end, so the other end's parameter
        /// takes it.
        /// </summary>
        public static void SetVJoinAngleForTopBotomBeamsJoiningSide(TotalFrame frame, Element plate, double angle,
            Document doc, XYZ directionFromJoiningSide, string parameterName)
        {
            var plateDirection = (plate.Location as LocationCurve)?.Curve is Line line ? line.Direction : null;
            if (plateDirection != null && plateDirection.DotProduct(directionFromJoiningSide) < -1e-9)
            {
                parameterName = parameterName == GLOBAL_PARAMETERS.V_JOIN_ANGLE_START
                    ? GLOBAL_PARAMETERS.V_JOIN_ANGLE_END
                    : GLOBAL_PARAMETERS.V_JOIN_ANGLE_START;
            }

            FramingParameterUtils.SetParameterValue(plate, parameterName, angle);
        }
    }
}
