using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>The profile segments of a frame's right part, in order from the frame's right end.</summary>
    public class RightProfileSegmentGroup<T>
    {
        private List<T> _segments = new List<T>();

        public RightProfileSegmentGroup()
        {
        }

        public List<T> Segments
        {
            get => _segments;
            set => _segments = value;
        }
    }
}
