using System.Globalization;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    /// <summary>A member that the user moved along the frame keeps that move when the frame is framed again.</summary>
    public static class MoveStudService
    {
        /// <summary>The setting of a member's place that holds how far it was moved along the frame (left to right).</summary>
        public const string MoveStudDistanceSetting = "MoveStudDistance";

        /// <summary>The line moved along the frame by the distance the member was moved; the line as it is without a move.</summary>
        public static Line MoveStudLineIfHasSettings(Line line, FramingBeam framingBeam, XYZ leftToRight)
        {
            string value = framingBeam?.GetSetting(MoveStudDistanceSetting);
            if (line == null || leftToRight == null || string.IsNullOrEmpty(value) ||
                !double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double distance) || distance == 0)
            {
                return line;
            }
            return line.CreateTransformed(Transform.CreateTranslation(leftToRight.Normalize() * distance)) as Line;
        }
    }
}
