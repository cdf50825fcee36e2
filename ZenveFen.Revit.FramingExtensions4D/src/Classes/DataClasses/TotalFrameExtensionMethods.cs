/*
 * Extension methods on TotalFrame that read its configuration type and decide whether top and
 * bottom plates rotate to follow the slope. The slope answer has two tiers. A segment-based check
 * is used when the plate updater says the plate follows that segment's face. Otherwise the
 * frame-wide DoNotRotateBySlope setting for the top or bottom stud type decides. IsRotateBySlope
 * picks the tier by segment type and is the entry point when only a segment or its uid is known.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class TotalFrameExtensionMethods
    {
        #region Full Info Methods
        /// <summary>
        /// Returns ConfigurationType.NONE when the frame or its DefaultFrameInfo is null, or when
        /// reading the settings throws.
        /// </summary>
        public static ConfigurationType GetConfigurationType(this TotalFrame frame)
        {
            try
            {
                if (frame?.DefaultFrameInfo != null)
                    return frame.DefaultFrameInfo.DefaultCommonFramingSettings.ConfigType;
            }
            catch
            {
            }

            return ConfigurationType.NONE;
        }
        #endregion


        #region Revise Config/Slope Methods

        /// <summary>
        /// Frame-wide answer: the inverse of DoNotRotateBySlope on the plate settings looked up for
        /// StudType.TopStud. The segment overload falls back to this.
        /// </summary>
        public static bool IsTopRotateBySlope(this TotalFrame frame)
        {
            bool rotate = !PlateSegmentSeparateBlock.GetTopPlateRotateBySlope(frame, StudType.TopStud)
                .Settings.DoNotRotateBySlope;

            return rotate;
        }

        /// <summary>
        /// Bottom counterpart of the frame-wide check, reading the settings looked up for
        /// StudType.BottomStud.
        /// </summary>
        public static bool IsBottomRotateBySlope(this TotalFrame frame)
        {
            bool rotate = !PlateSegmentSeparateBlock.GetTopPlateRotateBySlope(frame, StudType.BottomStud)
                .Settings.DoNotRotateBySlope;

            return rotate;
        }

        /// <summary>
        /// When the segment's face governs, the plate rotates exactly when the face plane's normal
        /// has a non-zero Z component: (0, 0.6, 0.8) gives true and (1, 0, 0) gives false. A null
        /// segment, a face that does not govern, or any exception falls through to the frame-wide
        /// setting.
        /// </summary>
        public static bool IsTopRotateBySlope(this TotalFrame frame, ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileSegment topSegment)
        {
            try
            {
                if (topSegment != null)
                {
                    if (TopPlateUpdater.PlateShouldRotateBySegmentsFace(topSegment, frame))
                    {
                        bool topRotateBySlope = !DoubleUtilities.IsZero(topSegment.CurveFacePlane.Plane.Normal.Z);

                        return topRotateBySlope;
                    }
                }
            }
            catch
            {

            }

            return IsTopRotateBySlope(frame);
        }

        /// <summary>
        /// Mirrors the top overload, but asks BottomPlateUpdater whether the face governs.
        /// </summary>
        public static bool IsBottomRotateBySlope(this TotalFrame frame, ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileSegment bottomSegment)
        {
            try
            {
                if (bottomSegment != null)
                {
                    if (BottomPlateUpdater.PlateShouldRotateBySegmentsFace(bottomSegment, frame))
                    {
                        bool topRotateBySlope = !DoubleUtilities.IsZero(bottomSegment.CurveFacePlane.Plane.Normal.Z);

                        return topRotateBySlope;
                    }
                }
            }
            catch
            {

            }

            return IsBottomRotateBySlope(frame);
        }

        /// <summary>
        /// fallBackValue is returned only when no segment matches the uid; a found segment always
        /// gets a computed answer.
        /// </summary>
        public static bool IsRotateBySlope(this TotalFrame frame, string segmentUid, bool fallBackValue)
        {
            var segment = frame.SearchTopBottomSegment(segmentUid);

            if (segment != null)
            {
                return IsRotateBySlope(frame, segment);
            }


            return fallBackValue;
        }

        public static bool IsRotateBySlope(this TotalFrame frame, ProfileSegment segment,
            bool falbackValue = false)
        {
            // BottomProfileSegment instances go to the bottom check; every other segment,
            // including null, is treated as top.
            if (segment is BottomProfileSegment)
            {
                return IsBottomRotateBySlope(frame, segment);
            }
            else
                return IsTopRotateBySlope(frame, segment);
        }

        #endregion

        /// <summary>
        /// The frame's top plates that are placed separately from the panel: those marked "Build in
        /// Place" (built on site, not with the frame).
        /// </summary>
        public static List<Element> GetAllSeparatelyPlacedElementsForCnc(this TotalFrame frame, Document doc)
        {
            return frame.GetAllTopPlateBeams(doc, true).Where(BeamCreator.IsBuildInPlace).Cast<Element>().ToList();
        }
    }
}
