using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// What the nogging updaters share: the frame and its host, the nogging settings, the boxes
    /// that noggings are moved out of or deleted in, the wall end boxes, and how the noggings'
    /// parameters are written (slope copied, left and right sides).
    /// </summary>
    public class NoggingUpdaterBase
    {
        protected readonly WallFramingManager FrameManager;
        protected readonly TotalFrame _frame;
        protected readonly FramingHost _frameHost;
        protected readonly Document _doc;
        protected readonly NoggingInfo _noggingInfo;
        protected readonly FamilySymbol _verticalSymbol;
        protected readonly bool _isCutOpenings;
        protected readonly bool _disallowJoins;
        protected readonly List<OrientedBoundingBoxFromElements> _protectionBoxesDeleteOrMove;
        protected readonly List<OrientedXYZBox> _frameHostSideBoxes;
        protected bool _copySlope = true;
        protected bool _setLeftRightParameters;
        protected bool _isLeft;
        protected bool _isRight;

        public NoggingUpdaterBase(WallFramingManager frameManager, NoggingInfo noggingInfo, FamilySymbol verticalSymbol,
            List<OrientedBoundingBoxFromElements> protectionBoxesDeleteOrMove, bool isCutOpenings)
        {
            FrameManager = frameManager;
            _frame = frameManager.Frame;
            _frameHost = frameManager.FrameHost;
            _doc = _frameHost.Document;
            _noggingInfo = noggingInfo;
            _verticalSymbol = verticalSymbol;
            _isCutOpenings = isCutOpenings;
            _disallowJoins = _frame.CommonWallFrameInfo?.ToolsSettings?.DissallowJoins ?? false;
            _protectionBoxesDeleteOrMove = protectionBoxesDeleteOrMove ?? new List<OrientedBoundingBoxFromElements>();
            _frameHostSideBoxes = GetFrameHostSideBoxes();
        }

        /// <summary>The boxes of the wall's ends (none for floors and roofs).</summary>
        private List<OrientedXYZBox> GetFrameHostSideBoxes()
        {
            try
            {
                if (_frameHost.DirectFrameHost is Wall wall)
                {
                    return OrientedXyzBoxUtils.GetWallEndBoxes(_doc, wall, _frame.SideSegments, _frame, FrameManager.FrameHostProfile) ?? new List<OrientedXYZBox>();
                }
            }
            catch
            {
                // a wall whose ends give no box keeps none
            }
            return new List<OrientedXYZBox>();
        }

        /// <summary>
        /// A nogging that stands where a stud of the frame was split: the stud's own element
        /// (the one on the nogging's line) is deleted, the nogging takes its place.
        /// </summary>
        protected void DeleteOriginalStudIfSplitInstanceIsUpdated(FamilyInstance instance)
        {
            Curve line = (instance?.Location as LocationCurve)?.Curve;
            if (line == null)
            {
                return;
            }
            foreach (FamilyInstance stud in _frame.GetStudBeams(_doc).Where(x => x != null && x.Id != instance.Id))
            {
                Curve studLine = (stud.Location as LocationCurve)?.Curve;
                if (studLine != null &&
                    ((studLine.GetEndPoint(0).IsAlmostEqualTo(line.GetEndPoint(0)) && studLine.GetEndPoint(1).IsAlmostEqualTo(line.GetEndPoint(1))) ||
                     (studLine.GetEndPoint(0).IsAlmostEqualTo(line.GetEndPoint(1)) && studLine.GetEndPoint(1).IsAlmostEqualTo(line.GetEndPoint(0)))))
                {
                    _doc.Delete(stud.Id);
                }
            }
        }
    }
}
