using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public static class FrameOpeningLimitSettingsUtils
    {
        /// <summary>
        /// The openings that are framed: those whose width and height both reach the smallest size
        /// of their kind (windows, doors, openings cut in the host, other openings).
        /// </summary>
        public static List<FrameOpening> Filter(this FrameOpeningLimitSettings limits, List<FrameOpening> openings)
        {
            return openings?.Where(x => x?.OpeningInfo == null
                || Math.Min(x.OpeningInfo.Width, x.OpeningInfo.Height) >= limits.GetMinimumSize(x.OpeningInfo.CategoryOfOpening)).ToList();
        }

        private static double GetMinimumSize(this FrameOpeningLimitSettings limits, BuiltInCategory category)
        {
            switch (category)
            {
                case BuiltInCategory.OST_Windows:
                    return limits.MinimumWindowSize;
                case BuiltInCategory.OST_Doors:
                    return limits.MinimumDoorSize;
                case BuiltInCategory.OST_SWallRectOpening:
                case BuiltInCategory.OST_ShaftOpening:
                case BuiltInCategory.OST_RoofOpening:
                    return limits.MinimumSystemOpeningSize;
                default:
                    return limits.MinimumGenericOpeningSize;
            }
        }
    }
}
