/*
 * King stud manager that adds a clear spacing and separate extra offsets for the left and right
 * kings. It can also pair each of its vertical segments with the UID of the opening it is attached
 * to.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using System;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Lets XmlSerializer store and restore KingStudManagerWithCustomBlock wherever a
    /// KingStudManager is expected.
    /// </summary>
    [XmlInclude(typeof(KingStudManagerWithCustomBlock))]
    public class KingStudManager : TrimmerStudManager
    {
        public KingStudManager()
        {
        }

        public KingStudManager(int count) : base(count)
        {
        }

        public double ClearSpacing { get; set; }

        public double AdditionalLeftKingsOffset { get; set; }
        public double AdditionalRightKingsOffset { get; set; }

        /// <summary>
        /// Every pair carries the same AttachedToOpeningUid. If enumerating the segments throws,
        /// the pairs collected so far are returned.
        /// </summary>
        internal List<Tuple<VerticalFrameSegment, string>> GetAllSegmentsWithOpeningUid()
        {
            var result = new List<Tuple<VerticalFrameSegment, string>>();

            try
            {
                foreach (var builderSegment in GetAllSegments())
                {
                    result.Add(new Tuple<VerticalFrameSegment, string>(builderSegment, AttachedToOpeningUid));
                }
            }
            catch
            {
            }


            return result;
        }

        /// <summary>
        /// Right returns the right offset; Left and any other value, Undefined included, return the
        /// left offset.
        /// </summary>
        internal double GetAdditionalOffset(FrameSide side)
        {
            if (side == FrameSide.Right)
            {
                return AdditionalRightKingsOffset;
            }

            return AdditionalLeftKingsOffset;
        }
    }
}
