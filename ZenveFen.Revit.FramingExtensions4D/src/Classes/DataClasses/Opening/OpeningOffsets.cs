/*
 * Holds an opening's offsets: top, bottom, left, right and sloped top and bottom, plus a flag for
 * each top and bottom offset telling whether it lies off the frame plane. The copy constructor
 * copies all ten values, and OffsetInfo reuses it while adding a flag that is not serialized. Left
 * and right offsets can be read by frame side or cleared one at a time.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OpeningOffsets
    {
        private double _topOffset;
        private double _bottomOffset;
        private double _leftOffset;
        private double _rightOffset;
        private double _topSlopedOffset;
        private double _bottomSlopedOffset;
        private bool _topOffsetIsNotOnFramePlane;
        private bool _bottomOffsetIsNotOnFramePlane;
        private bool _topSlopedOffsetIsNotOnFramePlane;
        private bool _bottomSlopedOffsetIsNotOnFramePlane;

        public double TopOffset
        {
            get { return _topOffset; }
            set { _topOffset = value; }
        }

        public double BottomOffset
        {
            get { return _bottomOffset; }
            set { _bottomOffset = value; }
        }

        public double LeftOffset
        {
            get { return _leftOffset; }
            set { _leftOffset = value; }
        }

        public double RightOffset
        {
            get { return _rightOffset; }
            set { _rightOffset = value; }
        }

        public double TopSlopedOffset
        {
            get { return _topSlopedOffset; }
            set { _topSlopedOffset = value; }
        }

        public double BottomSlopedOffset
        {
            get { return _bottomSlopedOffset; }
            set { _bottomSlopedOffset = value; }
        }

        public bool TopOffsetIsNotOnFramePlane
        {
            get { return _topOffsetIsNotOnFramePlane; }
            set { _topOffsetIsNotOnFramePlane = value; }
        }

        public bool BottomOffsetIsNotOnFramePlane
        {
            get { return _bottomOffsetIsNotOnFramePlane; }
            set { _bottomOffsetIsNotOnFramePlane = value; }
        }

        public bool TopSlopedOffsetIsNotOnFramePlane
        {
            get { return _topSlopedOffsetIsNotOnFramePlane; }
            set { _topSlopedOffsetIsNotOnFramePlane = value; }
        }
         
        public bool BottomSlopedOffsetIsNotOnFramePlane
        {
            get { return _bottomSlopedOffsetIsNotOnFramePlane; }
            set { _bottomSlopedOffsetIsNotOnFramePlane = value; }
        }

        public OpeningOffsets()
        {
        }

        /// <summary>
        /// Copies every offset and flag, so the new object is independent of the source for these
        /// value fields.
        /// </summary>
        public OpeningOffsets(OpeningOffsets offsetInfo)
        {
            TopOffset = offsetInfo.TopOffset;
            TopSlopedOffset = offsetInfo.TopSlopedOffset;
            TopOffsetIsNotOnFramePlane = offsetInfo.TopOffsetIsNotOnFramePlane;
            TopSlopedOffsetIsNotOnFramePlane = offsetInfo.TopSlopedOffsetIsNotOnFramePlane;
            BottomOffset = offsetInfo.BottomOffset;
            BottomSlopedOffset = offsetInfo.BottomSlopedOffset;
            BottomOffsetIsNotOnFramePlane = offsetInfo.BottomOffsetIsNotOnFramePlane;
            BottomSlopedOffsetIsNotOnFramePlane = offsetInfo.BottomSlopedOffsetIsNotOnFramePlane;
            LeftOffset = offsetInfo.LeftOffset;
            RightOffset = offsetInfo.RightOffset;
        }

        /// <summary>
        /// Only Left and Right map to a value; any other side returns 0.0, so top and bottom
        /// offsets are never returned here.
        /// </summary>
        public double GetOffsetBySide(Frame.FrameSide frameSide)
        {
            if (frameSide == Frame.FrameSide.Left)
                return LeftOffset;
            if (frameSide == Frame.FrameSide.Right)
                return RightOffset;
            return 0.0;
        }

        /// <summary>
        /// Zeroes only the left offset; all other values stay as they are.
        /// </summary>
        public void ClearLeftOffset()
        {
            LeftOffset = 0.0;
        }

        /// <summary>
        /// Zeroes only the right offset; all other values stay as they are.
        /// </summary>
        public void ClearRightOffset()
        {
            RightOffset = 0.0;
        }

    }

    /// <summary>
    /// Offsets with an extra flag asking for the opening profile to be recalculated once the
    /// offsets are applied.
    /// </summary>
    public class OffsetInfo : OpeningOffsets
    {
        /// <summary>
        /// Not written by XmlSerializer, so after deserialization, and after either constructor,
        /// the flag is false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool RecalculateOpeningProfileAfterOffset;

        public OffsetInfo()
        {
        }

        public OffsetInfo(OpeningOffsets offsetInfo) : base(offsetInfo)
        {
        }
    }
}
