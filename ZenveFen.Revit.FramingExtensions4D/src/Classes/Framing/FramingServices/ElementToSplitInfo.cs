using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// A frame member that another member splits: its line, the segment it stands on, its
    /// element and kind, and the item of the segment's custom join that the element stands for.
    /// </summary>
    public class ElementToSplitInfo
    {
        public ElementToSplitInfo(Line segmentLine, string segmentUid, FamilyInstance segmentBeam, StudType typeOfStud,
            ItemInJoinVm customItemRepresentingBeam)
        {
            SegmentLine = segmentLine;
            SegmentUID = segmentUid;
            SegmentBeam = segmentBeam;
            TypeOfStud = typeOfStud;
            CustomItemRepresentingBeam = customItemRepresentingBeam;
        }

        public Line SegmentLine { get; set; }

        public string SegmentUID { get; set; }

        public FamilyInstance SegmentBeam { get; set; }

        /// <summary>The unique id of the element (null when there is none).</summary>
        public string SegmentBeamUID => SegmentBeam?.UniqueId;

        public StudType TypeOfStud { get; set; }

        public ItemInJoinVm CustomItemRepresentingBeam { get; set; }
    }
}
