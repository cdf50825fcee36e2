using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>
    /// The settings of the diagonal braces of a frame (or of its corner braces): the member type,
    /// the side they go to, the angles allowed, their offsets from the members they join and how
    /// they cut and are cut.
    /// </summary>
    public class BracingInfo : CommonTypeInfoBase
    {
        public BracingInfo()
        {
        }

        public bool InsertBraces { get; set; } = true;

        /// <summary>A brace at a corner of the frame, laid by CornerBracePlacementType.</summary>
        public bool IsCornerBrace { get; set; }

        /// <summary>A brace that supports the frame from outside it.</summary>
        public bool IsFrameSupportBrace { get; set; }

        public BraceAddPossiton AddToSide { get; set; }

        public bool ExternalSide { get; set; }

        public bool BuildInPlace { get; set; }

        public bool CutTopBottomPlates { get; set; }

        public BridgingCutType CutType { get; set; }

        public BridgingCutType CutTypeNogging { get; set; }

        /// <summary>The smallest and largest angle of a brace to the horizontal, in radians.</summary>
        public double MinimumAngle { get; set; } = 0.5235987755982988;

        public double MaximumAngle { get; set; } = 1.0471975511965976;

        public double HorizontalOffset { get; set; }

        public double VerticalOffset { get; set; }

        /// <summary>How far from a picked point the members a brace joins are looked for.</summary>
        public double MaxSearchDistance { get; set; } = 3;

        public CornerBracePlacementType CornerBracePlacementType { get; set; }

        /// <summary>The slope of a corner brace laid at a fixed slope, in radians.</summary>
        public double CornerBraceSlope { get; set; } = 0.7853981633974483;

        /// <summary>The default brace settings.</summary>
        public static BracingInfo GetConfig()
        {
            return new BracingInfo();
        }
    }
}
