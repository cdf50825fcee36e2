using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// How far a frame's top and bottom plates reach, as their blocks (the plate settings of a
    /// segment, level or sloped) lay them: the height of all plates, how many plates a stud runs
    /// into and how far, and the depth of a plate across the wall.
    /// </summary>
    public static class PlateFrameExtensionUtils
    {
        public static double GetBottomPlateTotalHeight(TotalFrame frame, Document doc, ProfileSegment segment = null)
        {
            return BottomProfileInsertLineCalculator.GetBlockHeight(frame, doc, segment);
        }

        public static double GetTopPlateTotalHeight(TotalFrame frame, Document doc, ProfileSegment segment = null)
        {
            return TopProfileInsertLineCalculator.GetBlockHeight(frame, doc, segment);
        }

        /// <summary>
        /// The depth of a bottom plate across the wall: the layer's width for a plate as deep as
        /// its layer, else its type's depth.
        /// </summary>
        public static double GetBottom_Plate_h(TotalFrame frame)
        {
            return GetPlateDepth(frame, StudType.BottomStud);
        }

        public static double GetTop_Plate_h(this TotalFrame frame)
        {
            return GetPlateDepth(frame, StudType.TopStud);
        }

        /// <summary>
        /// How many bottom plates a stud standing on the segment runs into: up to the one that stops
        /// it (none without plates).
        /// </summary>
        public static int GetBottomPlateCount(TotalFrame frame, ProfileSegment segment)
        {
            return GetPassThroughCount(frame, GetBlock(frame, segment, StudType.BottomStud));
        }

        public static int GetTopPlateCount(TotalFrame frame, ProfileSegment segment)
        {
            return GetPassThroughCount(frame, GetBlock(frame, segment, StudType.TopStud));
        }

        /// <summary>
        /// How far a stud reaches down into the bottom plates: to the middle of the last plate
        /// that it joins.
        /// </summary>
        public static double GetBottomPlateExtendDistanceFromLastConnectableCenterToBottom(TotalFrame frame, ProfileSegment segment)
        {
            return ProfileInsertLineCalculator.GetToLastConnectableMidPoint(frame, GLOBAL_SETTINGS.DocumentStatic, GetBlock(frame, segment, StudType.BottomStud));
        }

        public static double GetTopPlateExtendDistanceFromLastConnectableCenterToTop(TotalFrame frame, ProfileSegment segment)
        {
            return ProfileInsertLineCalculator.GetToLastConnectableMidPoint(frame, GLOBAL_SETTINGS.DocumentStatic, GetBlock(frame, segment, StudType.TopStud));
        }

        /// <summary>
        /// The flange of the top plate at which a stud stops.
        /// </summary>
        public static double GetLastConnectableElementFlangeTopPlate(this TotalFrame frame, ProfileSegment segment, Document doc, bool takeRealSizeNotRecalculated)
        {
            return TopProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc, segment, takeRealSizeNotRecalculated);
        }

        /// <summary>
        /// The flange of the bottom plate at which a stud stops.
        /// </summary>
        public static double GetLastConnectableElementFlangeBottomPlate(this TotalFrame frame, Document doc, ProfileSegment segment, bool takeRealSizeNotRecalculated)
        {
            return BottomProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc, segment, takeRealSizeNotRecalculated);
        }

        private static CustomConnectionBase GetBlock(TotalFrame frame, ProfileSegment segment, StudType plateType)
        {
            return PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, frame, plateType)?.Block;
        }

        private static int GetPassThroughCount(TotalFrame frame, CustomConnectionBase block)
        {
            if (block == null) return 0;
            try
            {
                var analyzer = new CustomJoinDimensionAnalyzer(block, frame.GetCurrentLayerWidth(), GLOBAL_SETTINGS.DocumentStatic);
                analyzer.GetPassThroughFromJoinEnd(XYZ.BasisX, XYZ.BasisY, out double _, out int stoppingIndex);
                return stoppingIndex + 1;
            }
            catch
            {
                return 0;
            }
        }

        private static double GetPlateDepth(TotalFrame frame, StudType plateType)
        {
            var item = GetBlock(frame, null, plateType)?.Definition?.Items?.FirstOrDefault();
            if (item?.TypeDefinition == null || item.JoinItemDefinition?.DepthByLayer != false)
            {
                return frame.GetCurrentLayerWidth();
            }
            return item.TypeDefinition.Depth;
        }
    }
}
