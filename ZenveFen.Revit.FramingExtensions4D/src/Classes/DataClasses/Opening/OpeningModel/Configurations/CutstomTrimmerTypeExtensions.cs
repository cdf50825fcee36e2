/*
 * Extension methods that tell whether a trimmer type places any member on a given side; a null
 * type, connection or definition makes the lifted comparison give false.
 */
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    public static class CutstomTrimmerTypeExtensions
    {


        /// <summary>
        /// Left reads the left connection and any other side the right one, regardless of
        /// IsSymetrical, unlike the overload below, which asks GetCustomConnection.
        /// </summary>
        public static bool HasCount(this CustomTrimmerType customType, FrameSide side)
        {
            if (side == FrameSide.Left)
            {
                return customType?.CustomTypeLeft?.Definition?.GetTotalBeamCount() > 0;
            }

            return customType?.CustomTypeRight?.Definition?.GetTotalBeamCount() >
                   0;
        }

        /// <summary>Whether the top or bottom trimmer type lays any member on the side.</summary>
        public static bool HasCount(this CustomTopBottomTrimmerType customType, FrameSide side)
        {
            return customType?.GetCustomConnection(side == FrameSide.Left)?.Definition?.GetTotalBeamCount() > 0;
        }


    }
}
