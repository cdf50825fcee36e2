/*
 * Numbers a frame's openings from left to right along the frame's direction. The openings are
 * sorted once, when the object is built, and each lookup returns a one-based rank found by opening
 * UID. A tools setting decides whether single or joined openings are numbered.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public class FrameOpeningsNumberer
    {
        private readonly List<FrameOpening> _frameOpenings;
        private readonly XYZ _frameLeftToRightDirection;
        private readonly List<FrameOpeningInfo> _orderedOpeningInfos;
        public static FrameOpeningsNumberer Get(TotalFrame frame)
        {
            if (frame.CommonWallFrameInfo.ToolsSettings.SeparateJoinedOpeningsFmModules)
            {
                return new FrameOpeningsNumberer(frame.GetSingleFrameOpenings(), frame.CommonWallFrameInfo.FrameV.LeftToRight);
            }
            return new FrameOpeningsNumberer(frame.FrameOpenings, frame.CommonWallFrameInfo.FrameV.LeftToRight);
        }

        public FrameOpeningsNumberer(List<FrameOpening> frameOpenings, XYZ frameLeftToRightDirection)
        {
            _frameLeftToRightDirection = frameLeftToRightDirection;
            _frameOpenings = frameOpenings;
            // Ranks are computed once here, and GetOpeningNumber only searches this ordered list.
            _orderedOpeningInfos = GetOrderedOpeningInfos();
        }

        private List<FrameOpeningInfo> GetOrderedOpeningInfos()
        {
            var directionComparer = new XYZ_ByDirectionComparer(_frameLeftToRightDirection);

            return _frameOpenings
                .Select(x => x.OpeningInfo)
                .Where(x => x.LocationPoint != null)
                .OrderBy(x => x.LocationPoint.GetXYZ(), directionComparer).ToList();
        }

        public int GetOpeningNumber(FrameOpening fOpening)
        {
            if (fOpening != null)
            {
                try
                {
                    // The third opening from the left has index 2 and gets number 3; an unknown
                    // UID gives -1 and so returns 0.
                    return _orderedOpeningInfos.FindIndex(x => x.OpeningUID == fOpening.OpeningInfo.OpeningUID) + 1;
                }
                catch { }
            }
            // A null opening, or an exception during the lookup, falls back to number 1.
            return 1;
        }
    }
}
