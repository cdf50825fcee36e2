using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// Decides which bays of a row of noggings keep their piece: with the bay settings on, only
    /// the first and last bays (NumberOfBays each, counted from StartBaysFromIndex, at the start,
    /// the end or both as the bay position says), or every bay but those. Bays where no piece
    /// could be laid do not count. The row's pieces are gathered as they are made and sorted out
    /// when the row is done.
    /// </summary>
    public class BayCountManager
    {
        protected readonly TotalFrame Frame;
        protected readonly NoggingInfo NoggingInfo;
        protected readonly int IntersectionCount;
        private readonly List<HorizontalFrameSegment> _rowPieces = new List<HorizontalFrameSegment>();

        public BayCountManager(TotalFrame frame, NoggingInfo noggingInfo, int intersectionCount)
        {
            Frame = frame;
            NoggingInfo = noggingInfo;
            IntersectionCount = intersectionCount;
        }

        /// <summary>The intersection that the bay starts at.</summary>
        public virtual CurveAndSegmentInfo GetCurrent(CurveAndSegmentInfo intersection) => intersection;

        /// <summary>The intersection that the bay ends at.</summary>
        public virtual CurveAndSegmentInfo GetNext(CurveAndSegmentInfo intersection) => intersection;

        /// <summary>Whether the bay may get a piece; which bays keep theirs is settled when the row is done.</summary>
        public virtual bool CheckBayCount(int bayIndex) => true;

        /// <summary>The bay gets no piece (it crosses an opening, it is too short...): it does not count as a bay.</summary>
        public virtual void CurrentAndNextFormsInvalidSegment()
        {
        }

        public virtual void AddNogging(List<HorizontalFrameSegment> neededNoggings, HorizontalFrameSegment piece)
        {
            neededNoggings.Add(piece);
            _rowPieces.Add(piece);
        }

        /// <summary>The row is done: the pieces of bays that the settings leave out are taken off the list.</summary>
        public virtual List<HorizontalFrameSegment> OnOneRowOfIntersectionsProcessed(List<HorizontalFrameSegment> neededNoggings)
        {
            List<HorizontalFrameSegment> dropped = _rowPieces.Where((x, i) => !IsBayKept(i, _rowPieces.Count)).ToList();
            neededNoggings.RemoveAll(x => dropped.Contains(x));
            _rowPieces.Clear();
            return neededNoggings;
        }

        /// <summary>The row's pieces of the kept bays, in order.</summary>
        protected List<HorizontalFrameSegment> TakeRowPieces(out List<HorizontalFrameSegment> dropped)
        {
            var kept = new List<HorizontalFrameSegment>();
            dropped = new List<HorizontalFrameSegment>();
            for (int i = 0; i < _rowPieces.Count; i++)
            {
                (IsBayKept(i, _rowPieces.Count) ? kept : dropped).Add(_rowPieces[i]);
            }
            _rowPieces.Clear();
            return kept;
        }

        /// <summary>Whether the bay (by its place among the row's bays) keeps its piece.</summary>
        public bool IsBayKept(int bay, int bayCount)
        {
            if (NoggingInfo == null || !NoggingInfo.BaySettingsAreActive())
            {
                return true;
            }
            BaysPossitionType position = BayCountUtils.GetLBayPosition(Frame, NoggingInfo.BayPossition);
            int first = System.Math.Max(NoggingInfo.StartBaysFromIndex, 1) - 1;
            int count = System.Math.Max(NoggingInfo.NumberOfBays, 0);
            bool atStart = bay >= first && bay < first + count;
            int fromEnd = bayCount - 1 - bay;
            bool atEnd = fromEnd >= first && fromEnd < first + count;
            bool inEndBays;
            switch (position)
            {
                case BaysPossitionType.StartSide:
                    inEndBays = atStart;
                    break;
                case BaysPossitionType.EndSide:
                    inEndBays = atEnd;
                    break;
                case BaysPossitionType.BothSides:
                    inEndBays = atStart || atEnd;
                    break;
                default:
                    // An L position that neither end of the frame matches places no end bays.
                    inEndBays = false;
                    break;
            }
            return NoggingInfo.ForFirstAndLast ? inEndBays : !inEndBays;
        }
    }
}
