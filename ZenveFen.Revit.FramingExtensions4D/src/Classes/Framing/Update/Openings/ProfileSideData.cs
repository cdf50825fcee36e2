using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// Hold top or bottom selection of profile sides data.
    /// </summary>
    public class ProfileSideData
    {
        /// <summary>
        /// Offset.
        /// </summary>
        public double Offset { get; set; }

        /// <summary>
        /// Frame host type.
        /// </summary>
        public FrameHostType FrameHostType { get; set; }

        /// <summary>
        /// Frame host slope.
        /// </summary>
        public double FrameHostSlope { get; set; }

        /// <summary>
        /// Side width.
        /// </summary>
        public double SideWidth { get; } = 0D;

        /// <summary>
        /// The result ignores Offset, slope and host type and is zero for every instance, like
        /// SideWidth.
        /// </summary>
        internal double GetTotalHeight()
        {
            return 0D;
        }

        /// <summary>
        /// Rotate by slope.
        /// </summary>
        public bool RotateBySlope { get; set; } = true;
    }
}
