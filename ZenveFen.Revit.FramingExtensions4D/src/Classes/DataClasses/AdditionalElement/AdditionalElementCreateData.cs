using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    /// <summary>
    /// A horizontal element added to a frame between two of its members: the members it starts
    /// and ends at, the noggings it is laid as, its offset from the picked member, its place in
    /// its group, and the segment made for it.
    /// </summary>
    public class AdditionalElementCreateData
    {
        public AdditionalElementCreateData()
        {
        }

        public string GroupUid { get; set; } = System.Guid.NewGuid().ToString();

        /// <summary>How many elements the group holds, and this one's place in it (from 1).</summary>
        public int Number { get; set; } = 1;

        public int NumberInGroup { get; set; } = 1;

        public LineBeamAndSegmentUID StartSegment { get; set; }

        public LineBeamAndSegmentUID EndSegment { get; set; }

        public NoggingSettings NoggingSettings { get; set; } = new NoggingSettings(new NoggingInfo());

        public double OffsetFromSelectedElement { get; set; }

        public bool SplitCrossedStuds { get; set; }

        public bool SplitCrossedStudsVertically { get; set; }

        public bool Rotate180 { get; set; }

        public bool DeleteGroup { get; set; }

        public AdditionalHorizontalElementType HorizontalAdditionalElementType { get; set; }

        public HorizontalFrameSegment CreatedSegment { get; set; }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return CreatedSegment?.ProfileCurve?.GetAllBeams(doc, true) ?? new List<FamilyInstance>();
        }

        /// <summary>Elements turned by 90 degrees and laid in rows stand in rows one over another.</summary>
        public static bool IsRowSituation(bool rotate90, bool arrayInRows)
        {
            return rotate90 && arrayInRows;
        }
    }
}
