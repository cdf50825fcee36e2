/*
 * Groups vertical frame segments under a frame side and a number, and collects the Revit beam
 * instances of all its segments. The parameterless constructor leaves the segment list null, and
 * only the side-taking constructor creates an empty list.
 */
#region Namespaces

using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

#endregion

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class VerticalFrameSegmentGroup
    {
        private Frame.FrameSide _side;
        /// <summary>
        /// Defaults to 0 when the constructor is called without a number.
        /// </summary>
        private int _number;
        private double _DG;
        /// <summary>
        /// Null after the parameterless constructor until Segments is assigned.
        /// </summary>
        private List<VerticalFrameSegment> _segments;
        public VerticalFrameSegmentGroup()
        {
        }

        public VerticalFrameSegmentGroup(Frame.FrameSide side, int number = 0)
        {
            _side = side;
            _number = number;
            _segments = new List<VerticalFrameSegment>();
        }

        public Frame.FrameSide Side { get => _side; set => _side = value; }
        public int Number { get => _number; set => _number = value; }
        public List<VerticalFrameSegment> Segments { get => _segments; set => _segments = value; }
        public double DG { get => _DG; set => _DG = value; }
        /// <summary>
        /// Concatenates each segment's beams in list order, skipping a null list and null entries.
        /// An exception stops the loop and returns the beams gathered so far.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            List<FamilyInstance> allBeams = new List<FamilyInstance>();
            try
            {
                if (Segments != null)
                {
                    foreach (var item in Segments)
                    {
                        if (item != null)
                        {
                            allBeams.AddRange(item.GetAllBeams(doc));
                        }
                    }
                }
            }
            catch { }
            return allBeams;
        }
    }
}
