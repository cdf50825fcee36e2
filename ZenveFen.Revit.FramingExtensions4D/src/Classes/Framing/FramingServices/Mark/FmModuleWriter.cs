using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    /// <summary>
    /// Writes which module (a pre-made part of the frame: an end, an opening) a member is made
    /// in: the module's kind and its mark.
    /// </summary>
    public static class FmModuleWriter
    {
        public const string FmModuleTypeParameter = "FM Module Type";
        public const string FmModuleMarkParameter = "FM Module Mark";

        public static void SetFmModuleParameters<T>(List<T> elements, string fmModuleType, string fmModuleMark) where T : Element
        {
            foreach (T element in elements ?? new List<T>())
            {
                if (element == null)
                {
                    continue;
                }
                FramingParameterUtils.SetParameterValue(element, FmModuleTypeParameter, fmModuleType ?? string.Empty);
                FramingParameterUtils.SetParameterValue(element, FmModuleMarkParameter, fmModuleMark ?? string.Empty);
            }
        }

        /// <summary>The mark of a frame end's module: its custom join's name, the host's mark and the end (start or end of the frame).</summary>
        public static string GetFrameEndSegmentFmModuleMark(EndFrameSegment endSegment, string wallMark)
        {
            string type = endSegment?.ConnectionConfig?.CustomConnection != null
                ? CustomJoinFmModuleManager.GetCustomJoinFmModuleType(endSegment.ConnectionConfig.CustomConnection)
                : endSegment?.JoinType.ToString();
            string end = endSegment?.Side == FrameSide.Right ? "End" : "Start";
            return string.Join(" ", new[] { type, wallMark, end }).Trim();
        }
    }
}
