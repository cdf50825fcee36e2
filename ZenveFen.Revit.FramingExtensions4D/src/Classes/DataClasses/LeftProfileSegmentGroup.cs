using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>The profile segments of a frame's left part, in order from the frame's left end.</summary>
    public class LeftProfileSegmentGroup<T>
    {
        private List<T> _segments = new List<T>();

        public LeftProfileSegmentGroup()
        {
        }

        public List<T> Segments
        {
            get => _segments;
            set => _segments = value;
        }
    }
}
