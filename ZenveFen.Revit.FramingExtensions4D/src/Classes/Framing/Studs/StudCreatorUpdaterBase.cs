using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>What the stud creator and updater share: the frame manager, its document and the boxes that studs keep out of.</summary>
    public class StudCreatorUpdaterBase
    {
        protected readonly WallFramingManager _frameManager;
        protected readonly Document _doc;

        public StudCreatorUpdaterBase(WallFramingManager frameManager, FrameBoxes frameBoxes)
        {
            _frameManager = frameManager;
            _doc = frameManager.FrameHost.Document;
            FrameBoxes = frameBoxes ?? new FrameBoxes();
        }

        /// <summary>The boxes that studs keep out of (openings' members, gaps of T joins...).</summary>
        public FrameBoxes FrameBoxes { get; }
    }
}
