using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Keys for SegmentSplitInfo.Settings. The fields are static but not readonly, so they can be
    /// reassigned. Changing a key string breaks settings that were already saved.
    /// </summary>
    public static class SettingsConstants
    {
        ///<summary>
        /// A splited beam is represented by its Plate Number e.g. 3, type Int32
        ///</summary>
        public static string PlateNumber = "PlateNumber";

        public static string PlateRowNumber = "PlateRowNumber";

        /// <summary>
        /// The field name and the stored value are spelled differently; the value is what ends up
        /// in saved data.
        /// </summary>
        public static string TJoinnerUID = "TJoinerUID";

        public static string SplitBottom = "SplitBottom";

        public static string SplitTop = "SplitTop";

        /// <summary>
        /// Holds the UniqueId of the stud that triggered the split; it is used for symmetrical
        /// splits.
        /// </summary>
        public static string SplitingStudUID = "SplitingStudUID";

        public static string SplitReasonIsAutoPlateSplitWithFreeDistance = "SplitReasonIsAutoPlateSplitWithFreeDistance";

        public static string AutoPlateSplitWithFreeDistanceSplitPoint = "AutoPlateSplitWithFreeDistanceSplitPoint";

        public static string IsSplitOnSlopedFrameByVerticallElement = "IsSplitOnSlopedFrameByVerticallElement";

        public static string StartSplitInfo = "StartSplitInfo";

        public static string EndSplitInfo = "EndSplitInfo";

        public static string SimpleTSplitEndInfo = "SimpleTSplitEndInfo";

        public static string SimpleTSplitStartInfo = "SimpleTSplitStartInfo";

        public static string StartGapInLayerSplitInfo = "StartGapInLayerSplitInfo";

        public static string EndGapInLayerSplitInfo = "EndGapInLayerSplitInfo";

        public static string SettingsFromTJoinInstance = "SettingsFromTJoinInstance";

        /// <summary>
        /// The field name and the stored value differ; the value is what ends up in saved data.
        /// </summary>
        public static string HeaderBracesInfo = "DiagonalBracesHeader";

        /// <summary>
        /// Sets index of nogging in NoggingManager for NoggingSplit from nogging (Being set in FrameNoggingUpdater.AddSplitsForMirroringOrDiagonalBracingNoggings and FrameNoggingUpdater.ExecuteNoggingSplitAction )
        /// </summary>
        public static string IndexOfNoggingsInNoggingManager = "IndexOfNoggingsInNoggingManager";

        /// <summary>
        /// Number of nogging which can help to know if there is splits based on it (OneNogginWithNumber) Double
        /// </summary>
        public static string NoggingNumber = "NoggingNumber";

        /// <summary>
        /// Whether simpleTSplit have been done because of a gap i tthe layer walls (True, False) bool
        /// </summary>
        public static string SplitReasonIsTJoinWithGap = "SplitReasonIsTJoinWithGap";

        /// <summary>
        /// This settings tells whether the split is from left wall end or right wall end. If true split is from left wall end, if false its from right wall end
        /// </summary>
        public static string SplitIsFromLeftWallEnd = "SplitIsFromLeftWallEnd";

        public static string SplitFromFrameEndSettings = "SplitFromFrameEndSettings";

        public static string SplitFromAutoSplitPlateSettings = "SplitFromAutoSplitPlateSettings";

        /// <summary>
        /// Set to true on user plate splits so they are handled by the auto plate split logic.
        /// </summary>
        public static string SplitReasonIsAutoPlateSplit = "SplitReasonIsAutoPlateSplit";
    }
}
