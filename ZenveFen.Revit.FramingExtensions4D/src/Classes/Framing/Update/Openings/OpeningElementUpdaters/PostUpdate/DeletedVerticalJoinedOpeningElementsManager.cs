/*
 * Follows up on a joined opening after vertical framing members are deleted. When a king stud is
 * among the deleted elements and some horizontal beam types need reconnecting, each affected side
 * is handed to a joined-opening reconnector. That reconnector re-attaches header and sill beams to
 * the remaining vertical members.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
    public class DeletedVerticalJoinedOpeningElementsManager : DeletedVerticalOpeningElementsManager
    {
        private JoinedFrameOpening _jOpening;

        /// <summary>
        /// The base gets null as its single opening. The trimmer flag is computed from the joined
        /// opening instead, so it covers both the left and right trimmer managers.
        /// </summary>
        public DeletedVerticalJoinedOpeningElementsManager(WallFramingManager frameManager, JoinedFrameOpening jOpening)
            : base(frameManager, null)
        {
            _jOpening = jOpening;

            _trimmersWithConnectToTopSupportExists = TrimmersWithConnectToTopSupportExists(_jOpening);
        }

        public override bool FixHorizontalElements()
        {
            var horizontalBeamTypesToReconnect = GetHorizontalBeamTypesToReconnect();
            if (horizontalBeamTypesToReconnect.Any())
            {
                // Reconnection runs only when a king stud was deleted. Otherwise nothing is moved
                // and false is returned.
                if (_deletedElements.Any(x => x.FrameElementType == StudType.KingStud))
                {
                    var reconnectObj = new KingDeletedJoinedOpeningReconnectSillHeaders(
                        _jOpening,
                        _frameManager.FrameHost.Document,
                        _frameManager.FrameHost.Fv);
                    // All deleted elements are grouped by side, not only the king studs. Each side
                    // that lost any element is reconnected once, however many elements were
                    // removed there.
                    foreach (var gr in _deletedElements.GroupBy(x => x.FrameSide))
                    {
                        reconnectObj.Reconnect(gr.Key, horizontalBeamTypesToReconnect);
                    }
                    return true;
                }
            }
            return false;
        }

        private static bool TrimmersWithConnectToTopSupportExists(JoinedFrameOpening jOpening)
        {
            try
            {
                // A missing trimmer manager or custom trimmer type makes that side count as false
                // through the null-conditional chain. Any exception also yields false.
                return (jOpening.LeftTrimmerManager?.CustomTrimmerType?.ContainsTrimmerPosition(Frame.FrameElements.Opening.TrimmerType.BottomFrameToTopSupportHeader) == true)
                    || (jOpening.RightTrimmerManager?.CustomTrimmerType?.ContainsTrimmerPosition(Frame.FrameElements.Opening.TrimmerType.BottomFrameToTopSupportHeader) == true);
            }
            catch
            {
            }
            return false;
        }
    }
}
