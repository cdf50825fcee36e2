/*
 * Holds the left and right trimmer stud groups of an opening, with per-side counts, rotation
 * flags, the trimmer type and the IDs it is attached to. Segments and beams are gathered from both
 * groups, with left always before right, and most errors are swallowed into empty results. An
 * optional predicate, tested against the manager itself, decides whether a side returns any beams
 * at all. Cripple stud spacings are not serialized and start at 2.0.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    [System.Xml.Serialization.XmlInclude(typeof(MainTrimmerStudManager))]
    [System.Xml.Serialization.XmlInclude(typeof(MainTrimmerStudManager))]
    public class TrimmerStudManager
    {
        public string AttachedToUid { get; set; }
        public string AttachedToOpeningUid { get; set; }
        public int CountLeft { get; set; }
        public int CountRight { get; set; }

        public bool Rotate180First { get; set; }
        public bool Rotate180Second { get; set; }
        /// <summary>
        /// New managers default to trimmers that run from the bottom frame to the header.
        /// </summary>
        public TrimmerType TrimmersType { get; set; } = TrimmerType.BottomFrameToHeader;
        /// <summary>
        /// Each side starts with an empty group tagged with its side.
        /// </summary>
        public VerticalFrameSegmentGroup LeftStuds { get; set; } = new VerticalFrameSegmentGroup(FrameSide.Left, 0);
        public VerticalFrameSegmentGroup RightStuds { get; set; } = new VerticalFrameSegmentGroup(FrameSide.Right, 0);

        /// <summary>
        /// Copies the segments into a new list, so callers can change it without touching the
        /// group; a null group gives an empty list.
        /// </summary>
        public virtual List<VerticalFrameSegment> GetRightSegments()
        {
            var res = new List<VerticalFrameSegment>();
            try
            {
                res.AddRange(RightStuds.Segments);
            }
            catch
            {
            }

            return res;
        }

        public virtual List<VerticalFrameSegment> GetLeftSegments()
        {
            var res = new List<VerticalFrameSegment>();
            try
            {
                res.AddRange(LeftStuds.Segments);
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// First left segment, or null when the group is null or has no segments, because First
        /// throws and the exception is caught.
        /// </summary>
        public VerticalFrameSegment GetLeftSegment()
        {
            try
            {
                return LeftStuds.Segments.First();
            }
            catch
            {
            }

            return null;
        }

        public VerticalFrameSegment GetRightSegment()
        {
            try
            {
                return RightStuds.Segments.First();
            }
            catch
            {
            }

            return null;
        }
        
        /// <summary>
        /// Left beams come before right beams; if collecting the right beams throws, the left beams
        /// already added are still returned.
        /// </summary>
        public virtual List<FamilyInstance> GetAllBeams(Document doc, System.Predicate<TrimmerStudManager> filter = null)
        {
            var res = new List<FamilyInstance>();
            try
            {
                res.AddRange(GetLeftBeams(doc, filter));
                res.AddRange(GetRightBeams(doc, filter));
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// The filter judges the whole manager, not single beams: false gives an empty list, and a
        /// null filter returns every left beam. Exceptions are not caught here.
        /// </summary>
        public virtual List<FamilyInstance> GetLeftBeams(Document doc, System.Predicate<TrimmerStudManager> filter = null)
        {
            if (LeftStuds != null)
            {
                if (filter != null)
                {
                    if (filter(this))
                    {
                        return LeftStuds.GetAllBeams(doc);
                    }
                    else
                    {
                        return new List<FamilyInstance>();
                    }
                }
                else
                {
                    return LeftStuds.GetAllBeams(doc);
                }
            }

            return new List<FamilyInstance>();
        }

        /// <summary>
        /// Same rules as the left side, applied to the right group.
        /// </summary>
        public virtual List<FamilyInstance> GetRightBeams(Document doc, System.Predicate<TrimmerStudManager> filter = null)
        {
            if (RightStuds != null)
            {
                if (filter != null)
                {
                    if (filter(this))
                    {
                        return RightStuds.GetAllBeams(doc);
                    }
                    else
                    {
                        return new List<FamilyInstance>();
                    }
                }
                else
                {
                    return RightStuds.GetAllBeams(doc);
                }
            }

            return new List<FamilyInstance>();
        }

        /// <summary>
        /// Defaults to a single row.
        /// </summary>
        public int RowCount { get; set; } = 1;

        /// <summary>
        /// Left segments first, then right; each side already turns failures into an empty list.
        /// </summary>
        public List<VerticalFrameSegment> GetAllSegments()
        {
            var res = new List<VerticalFrameSegment>();
            res.AddRange(GetLeftSegments());
            res.AddRange(GetRightSegments());
            
            return res;
        }

        #region AuxilarDataMembers

        /// <summary>
        /// Both spacings are ignored by XmlSerializer, so after deserialization they fall back to
        /// 2.0.
        /// </summary>
        private double _bottomCrippleStudSpacing = 2.0;
        private double _topCrippleStudSpacing = 2.0;

        [System.Xml.Serialization.XmlIgnore]
        public double BottomCrippleStudSpacing
        {
            get { return _bottomCrippleStudSpacing; }
            set { _bottomCrippleStudSpacing = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double TopCrippleStudSpacing
        {
            get { return _topCrippleStudSpacing; }
            set { _topCrippleStudSpacing = value; }
        }

        #endregion

        #region Constructors

        public TrimmerStudManager()
        {
        }

        /// <summary>
        /// Sets the same count on both sides.
        /// </summary>
        public TrimmerStudManager(int count)
        {
            CountLeft = count;
            CountRight = count;
        }

        #endregion

        /// <summary>
        /// Returns only CountLeft; CountRight is not looked at, even when the two differ.
        /// </summary>
        internal int GetSingularCount()
        {
            return CountLeft;
        }
    }
}
