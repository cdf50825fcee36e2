using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// What the top cripples over one header of a joined opening are placed by: the header and
    /// the segment it spans, the widest opening under it, the top trimmers beside it, the members
    /// at its two ends, the line the cripples stand on and their settings.
    /// </summary>
    public class TopCripleCreationData
    {
        public SharedSegmentAndHeader Header { get; set; }

        public SharedOpeningSegmentWithInBetweens SharedSegment { get; set; }

        public FrameOpening BiggestOpeningInThisVirtualJoin { get; set; }

        public List<TopTrimmerStudManagerWithCustomBlock> TopTrimmerManagers { get; set; } = new List<TopTrimmerStudManagerWithCustomBlock>();

        public Line FinalLine { get; set; }

        public List<string> ContainedHeaderUids { get; set; } = new List<string>();

        public JoinedOpeningSideMembers LeftSide { get; set; }

        public JoinedOpeningSideMembers RightSide { get; set; }

        public JoinedCrippleSettings CrippleSettings { get; set; }
    }
}
