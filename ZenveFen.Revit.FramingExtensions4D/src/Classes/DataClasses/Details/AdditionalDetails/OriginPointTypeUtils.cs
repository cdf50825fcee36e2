/*
 * Maps each insertion-point option to a localized caption and groups the options into start, end
 * and on-face kinds. Each caption comes from its own resource key, and any value without a case
 * falls back to a fixed placeholder. The three checks cover only the four single-end options.
 * StartEndPointCloserToPickedPoint and StartAndEndPoint return false from every check, so callers
 * must handle them on their own.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// Точка вставки блока кручёнки
    /// </summary>
    public static class OriginPointTypeUtils
    {
        /// <summary>
        /// Получить Текст заголовка
        /// </summary>
        public static string GetCaption(this OriginPointType enu)
        {
            switch (enu)
            {
                case OriginPointType.StartPoint:
                    return FramingLocalizationUtils.GetString("globalCaptionStartPoint", "");

                case OriginPointType.EndPoint:
                    return FramingLocalizationUtils.GetString("globalCaptionEndPoint", "");

                case OriginPointType.StartPointOnFace:
                    return FramingLocalizationUtils.GetString("globalCaptionStartPointOnFace", "");

                case OriginPointType.EndPointOnFace:
                    return FramingLocalizationUtils.GetString("globalCaptionEndPointOnFace", "");

                case OriginPointType.StartEndPointCloserToPickedPoint:
                    return FramingLocalizationUtils.GetString("globalCaptionStartEndPointCloserToPickedPoint", "");

                case OriginPointType.StartAndEndPoint:
                    return FramingLocalizationUtils.GetString("globalCaptionStartAndEndPoint", "");

                default:
                    // This is reached for any value outside the six handled members, such as an
                    // integer cast to the enum.
                    return "-- No Transaltion --";
            }
        }


        #region OnStart and OnEnd 

        /// <summary>
        /// Вставлять в точку начала линии хоста
        /// </summary>
        public static bool IsOnStart(this OriginPointType enu)
        {
            // StartPointOnFace counts as a start option too, so IsOnStart and IsOnPointOnFace are
            // both true for that value.
            return enu == OriginPointType.StartPoint || enu == OriginPointType.StartPointOnFace;
        }

        /// <summary>
        /// Вставлять в точку конца линии хоста
        /// </summary>
        public static bool IsOnEnd(this OriginPointType enu)
        {
            return enu == OriginPointType.EndPoint || enu == OriginPointType.EndPointOnFace;
        }

        #endregion

        #region OnFace

        /// <summary>
        /// Вставлять в Грани хоста без перпендикуляра
        /// </summary>
        public static bool IsOnPointOnFace(this OriginPointType enu)
        {
            // Only the two single-end face variants match here, and StartAndEndPoint gives false
            // even though it uses both ends.
            return enu == OriginPointType.StartPointOnFace || enu == OriginPointType.EndPointOnFace;
        }

        #endregion
    }
}
