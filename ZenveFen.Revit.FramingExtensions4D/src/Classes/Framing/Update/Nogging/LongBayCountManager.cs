using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// Bays for long noggings: the pieces of neighbouring kept bays are joined into one nogging
    /// that runs from the first one's start to the last one's end.
    /// </summary>
    public class LongBayCountManager : BayCountManager
    {
        /// <summary>Whether long noggings may be laid by bays at all.</summary>
        public static bool UseLongNoggingBays = true;

        public LongBayCountManager(TotalFrame frame, NoggingInfo noggingInfo, int intersectionCount)
            : base(frame, noggingInfo, intersectionCount)
        {
        }

        /// <summary>Long noggings (not short ones) that go only to some bays.</summary>
        public static bool UseBaysForLongNoggings(NoggingInfo noggingInfo)
        {
            return UseLongNoggingBays && noggingInfo != null && !noggingInfo.UseShortNoggings && noggingInfo.BaySettingsAreActive();
        }

        public override List<HorizontalFrameSegment> OnOneRowOfIntersectionsProcessed(List<HorizontalFrameSegment> neededNoggings)
        {
            List<HorizontalFrameSegment> kept = TakeRowPieces(out List<HorizontalFrameSegment> dropped);
            neededNoggings.RemoveAll(x => dropped.Contains(x));
            for (int i = kept.Count - 1; i > 0; i--)
            {
                HorizontalFrameSegment previous = kept[i - 1];
                HorizontalFrameSegment piece = kept[i];
                // Neighbouring bays share the member between them.
                if (previous.RightUID == null || previous.RightUID != piece.LeftUID)
                {
                    continue;
                }
                previous.ProfileCurve.SetCurve(LineUtils.NewLineBound(previous.ProfileCurve.GetStartPoint(), piece.ProfileCurve.GetEndPoint()));
                previous.RightUID = piece.RightUID;
                previous.EndAngleTop = piece.EndAngleTop;
                previous.EndAngleBottom = piece.EndAngleBottom;
                previous.cutEndHeight = piece.cutEndHeight;
                neededNoggings.Remove(piece);
            }
            return neededNoggings;
        }
    }
}
