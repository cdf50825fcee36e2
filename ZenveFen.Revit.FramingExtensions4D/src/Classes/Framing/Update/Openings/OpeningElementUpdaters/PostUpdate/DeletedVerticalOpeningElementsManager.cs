using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
    /// <summary>
    /// Keeps the vertical members deleted while an opening is updated, and afterwards brings the
    /// horizontal members that ran into a deleted king back to the outermost member left on that
    /// side.
    /// </summary>
    public class DeletedVerticalOpeningElementsManager : IDeletedVerticalOpeningElementsManager
    {
        protected readonly WallFramingManager _frameManager;
        protected readonly FrameOpening _fOpening;
        protected readonly List<DeletedVerticalOpeningElementInfo> _deletedElements = new List<DeletedVerticalOpeningElementInfo>();
        protected bool _trimmersWithConnectToTopSupportExists;

        public DeletedVerticalOpeningElementsManager(WallFramingManager frameManager, FrameOpening fOpening)
        {
            _frameManager = frameManager;
            _fOpening = fOpening;
            try
            {
                _trimmersWithConnectToTopSupportExists = fOpening?.TrimmerStudsManager?.CustomTrimmerType?
                    .ContainsTrimmerPosition(TrimmerType.BottomFrameToTopSupportHeader) == true;
            }
            catch
            {
                _trimmersWithConnectToTopSupportExists = false;
            }
        }

        public void Add(DeletedVerticalOpeningElementInfo item)
        {
            if (item != null)
            {
                _deletedElements.Add(item);
            }
        }

        public virtual bool FixHorizontalElements()
        {
            var horizontalBeamTypesToReconnect = GetHorizontalBeamTypesToReconnect();
            if (horizontalBeamTypesToReconnect.Any() && _deletedElements.Any(x => x.FrameElementType == StudType.KingStud))
            {
                var reconnectObj = new KingDeletedReconnectSillHeaders(_fOpening, _frameManager.FrameHost.Document, _frameManager.FrameHost.Fv);
                foreach (var gr in _deletedElements.GroupBy(x => x.FrameSide))
                {
                    reconnectObj.Reconnect(gr.Key, horizontalBeamTypesToReconnect);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Nothing while no member was deleted. Else the headers when they run into the internal
        /// kings, and the top support headers when they run into them or when trimmers run up to
        /// the top support header.
        /// </summary>
        protected List<StudType> GetHorizontalBeamTypesToReconnect()
        {
            var result = new List<StudType>();
            if (!_deletedElements.Any())
            {
                return result;
            }
            var toolsSettings = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings;
            if (GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(toolsSettings, StudType.HeaderStud))
            {
                result.Add(StudType.HeaderStud);
            }
            if (_trimmersWithConnectToTopSupportExists || GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(toolsSettings, StudType.TopSupportHeaderStud))
            {
                result.Add(StudType.TopSupportHeaderStud);
            }
            return result;
        }
    }
}
