using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.TopSupportHeader
{
    /// <summary>
    /// Where an opening's top support header lies: along the top line of the opening (that of its
    /// header), so that the top support follows a sloped header too.
    /// </summary>
    public class TopSupportHeaderManager
    {
        private readonly WallFramingManager _frameManager;
        private readonly bool _isTopValid;
        private readonly Line _topLine;

        public TopSupportHeaderManager(WallFramingManager frameManager, bool isTopValid, Line topLine)
        {
            _frameManager = frameManager;
            _isTopValid = isTopValid;
            _topLine = topLine;
        }

        /// <summary>The top support header's segment laid along the top line (made the first time); nothing for an opening without a valid top.</summary>
        public void CalaculateHeaderPosition(SharedSegmentAndHeaderSimple topSupport)
        {
            if (!_isTopValid || _topLine == null || topSupport?.Header == null)
            {
                return;
            }
            if (topSupport.Header.TopSegment?.ProfileCurve == null)
            {
                topSupport.Header.TopSegment = new TopFrameOpeningSegment(_topLine);
            }
            else
            {
                topSupport.Header.TopSegment.ProfileCurve.SetCurve(_topLine);
            }
        }
    }
}
