/*
 * Groups ten RuleParameterExtended references that describe wall frame offsets: left and right,
 * plus, for both bottom and top, a straight offset, a sloped offset and an is-horizontal parameter
 * for each of those two. The class holds no logic of its own; callers assign and read each
 * parameter through its matching property, and nothing here creates, validates or links them.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class WallFrameOffsetInfoVm
    {
        /// <summary>
        /// Every field starts null because the constructor assigns nothing, so a reader must expect
        /// null until a caller sets the matching property.
        /// </summary>
        private RuleParameterExtended _rpLeftOffset;
        private RuleParameterExtended _rpRightOffset;
        private RuleParameterExtended _rpBottomOffset;
        private RuleParameterExtended _rpBottomSlopedOffset;
        /// <summary>
        /// The IsHorizontal entries use the same RuleParameterExtended type as the offsets rather
        /// than plain bool fields.
        /// </summary>
        private RuleParameterExtended _rpBottomOffsetIsHorizontal;
        private RuleParameterExtended _rpBottomSlopedOffsetIsHorizontal;
        private RuleParameterExtended _rpTopOffset;
        private RuleParameterExtended _rpTopSlopedOffset;
        private RuleParameterExtended _rpTopOffsetIsHorizontal;
        private RuleParameterExtended _rpTopSlopedOffsetIsHorizontal;

        public WallFrameOffsetInfoVm()
        {
        }

        #region Props

        /// <summary>
        /// Each property reads and writes its backing field directly, with no change notification
        /// or checks, so assigning null is accepted.
        /// </summary>
        public RuleParameterExtended RpLeftOffset
        {
            get => _rpLeftOffset;
            set => _rpLeftOffset = value;
        }

        public RuleParameterExtended RpRightOffset
        {
            get => _rpRightOffset;
            set => _rpRightOffset = value;
        }

        public RuleParameterExtended RpBottomOffset
        {
            get => _rpBottomOffset;
            set => _rpBottomOffset = value;
        }

        public RuleParameterExtended RpBottomSlopedOffset
        {
            get => _rpBottomSlopedOffset;
            set => _rpBottomSlopedOffset = value;
        }

        public RuleParameterExtended RpBottomOffsetIsHorizontal
        {
            get => _rpBottomOffsetIsHorizontal;
            set => _rpBottomOffsetIsHorizontal = value;
        }

        public RuleParameterExtended RpBottomSlopedOffsetIsHorizontal
        {
            get => _rpBottomSlopedOffsetIsHorizontal;
            set => _rpBottomSlopedOffsetIsHorizontal = value;
        }

        public RuleParameterExtended RpTopOffset
        {
            get => _rpTopOffset;
            set => _rpTopOffset = value;
        }

        public RuleParameterExtended RpTopSlopedOffset
        {
            get => _rpTopSlopedOffset;
            set => _rpTopSlopedOffset = value;
        }

        public RuleParameterExtended RpTopOffsetIsHorizontal
        {
            get => _rpTopOffsetIsHorizontal;
            set => _rpTopOffsetIsHorizontal = value;
        }

        public RuleParameterExtended RpTopSlopedOffsetIsHorizontal
        {
            get => _rpTopSlopedOffsetIsHorizontal;
            set => _rpTopSlopedOffsetIsHorizontal = value;
        }

        #endregion


    }
}
