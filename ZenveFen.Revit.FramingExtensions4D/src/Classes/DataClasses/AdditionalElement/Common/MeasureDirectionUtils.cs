/*
 * Turns measure and insert direction values into interface captions and into the vector along
 * which an element is measured or inserted. Each PickDirection reverses the vector it is given for
 * one value and returns it unchanged for every other.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    public static class MeasureDirectionUtils
    {
        public static string GetCaption(this MeasureDirection enu)
        {
            switch (enu)
            {
                case MeasureDirection.FromSelected: return FramingLocalizationUtils.GetString("globalCaptionFromSelectedStud", "");
                case MeasureDirection.FromStart: return FramingLocalizationUtils.GetString("globalCaptionFromWallStart", "");
                case MeasureDirection.FromEnd: return FramingLocalizationUtils.GetString("globalCaptionFromWallEnd", "");
                case MeasureDirection.FromSelectedExternal: return FramingLocalizationUtils.GetString("globalCaptionFromSelectedExternalStud", "");
                // Any value without a case gets an empty caption.
                default:
                    return "";
            }
        }


        public static bool IsFromStartOrEnd(this MeasureDirection enu)
        {
            // Both FromSelected kinds give false.
            return enu == MeasureDirection.FromEnd || enu == MeasureDirection.FromStart;
        }


        public static XYZ PickDirection(this MeasureDirection enu, XYZ directionFromStartToEnd)
        {
            // Only FromEnd reverses the vector; FromSelected and FromSelectedExternal keep
            // start-to-end.
            if (enu == MeasureDirection.FromEnd) return directionFromStartToEnd.Negate();
            return directionFromStartToEnd;
        }
    }


    public static class InsertDirectionExtensions
    {
        public static XYZ PickDirection(this InsertDirection enu, XYZ leftToRightDirection)
        {
            // For example, (1,0,0) with Left gives (-1,0,0); any other value keeps (1,0,0).
            if (enu == InsertDirection.Left) return leftToRightDirection.Negate();
            return leftToRightDirection;
        }
    }
}
