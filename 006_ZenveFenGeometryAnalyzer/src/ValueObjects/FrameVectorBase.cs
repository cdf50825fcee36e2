using Autodesk.Revit.DB;

namespace ZenveFen.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The three directions of a frame: its normal, and the left-to-right and bottom-to-top axes
    /// of its plane.
    /// </summary>
    public class FrameVectorBase
    {
        public XYZ Normal { get; set; }

        public XYZ LeftToRight { get; set; }

        public XYZ BottomToTop { get; set; }

        /// <summary>
        /// The directions of an assembly from its transform. A wall's assembly runs along BasisX,
        /// faces along BasisY and rises along BasisZ; a floor's or roof's assembly lies with BasisX
        /// from top to bottom, BasisY from left to right and BasisZ along its normal.
        /// </summary>
        public static FrameVectorBase FromTransform(Transform transform, bool isFloorRoof = false)
        {
            if (isFloorRoof)
            {
                return new FrameVectorBase { LeftToRight = transform.BasisY, BottomToTop = transform.BasisX.Negate(), Normal = transform.BasisZ };
            }

            return new FrameVectorBase { LeftToRight = transform.BasisX, BottomToTop = transform.BasisZ, Normal = transform.BasisY };
        }
    }
}
