using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// One set of noggings of a frame: its settings and the pieces of its two arrays, with the
    /// splits made in them.
    /// </summary>
    public class NoggingsManager
    {
        public NoggingsManager()
        {
        }

        public NoggingsManager(NoggingSettings settings)
        {
            Settings = settings;
        }

        public NoggingSettings Settings { get; set; }

        /// <summary>The settings as frames stored them before the nogging settings carried a block.</summary>
        public NoggingInfo NoggingSettings { get; set; }

        /// <summary>The pieces of the first and the second array.</summary>
        public List<HorizontalFrameSegment> Noggings { get; set; } = new List<HorizontalFrameSegment>();

        public List<HorizontalFrameSegment> Noggings2 { get; set; } = new List<HorizontalFrameSegment>();

        public SegmentSplits Splits { get; set; } = new SegmentSplits();

        /// <summary>The noggings come from elements placed by other means (added elements), not from the arrays' spacing.</summary>
        public bool IsNoggingsFromExternalSource { get; set; }

        public List<HorizontalFrameSegment> GetAllSegments()
        {
            var result = new List<HorizontalFrameSegment>();
            result.AddRange((Noggings ?? new List<HorizontalFrameSegment>()).Where(x => x != null));
            result.AddRange((Noggings2 ?? new List<HorizontalFrameSegment>()).Where(x => x != null));
            return result;
        }

        public List<FamilyInstance> GetAllArray1Beams(Document doc) => GetBeams(Noggings, doc);

        public List<FamilyInstance> GetAllArray2Beams(Document doc) => GetBeams(Noggings2, doc);

        public List<FamilyInstance> GetAllBeams(Document doc) => GetBeams(GetAllSegments(), doc);

        private static List<FamilyInstance> GetBeams(List<HorizontalFrameSegment> segments, Document doc)
        {
            return (segments ?? new List<HorizontalFrameSegment>()).Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }
    }
}
