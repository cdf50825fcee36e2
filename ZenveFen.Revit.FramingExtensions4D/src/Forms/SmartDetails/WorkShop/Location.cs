/*
 * Names the places on a detailed element where a detail can go, singly or in pairs such as
 * TopAndBottom or StartAndEnd, along with inverted, height, point, stretch and double left-right
 * placements.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// Where on the detailed element a detail is placed.
    /// </summary>
    public enum Location
    {
        /// <summary>
        /// None takes the value 0, so an unset Location holds it; the members after it number on in
        /// declaration order.
        /// </summary>
        None,
        Top,
        Bottom,
        TopAndBottom,
        Left,
        Right,
        LeftAndRight,
        Start,
        End,
        StartAndEnd,
        TopBottom,
        LeftRight,
        StartEnd,
        StartInverted,
        EndInverted,
        StartHeight,
        EndHeight,
        LeftPoint,
        RightPoint,
        Side,
        TopLeft,
        BotLeft,
        Bot,
        Inside,
        LeftInMiddle,
        RightInMiddle,
        LeftRightStretch,
        LeftRightStretchInMiddle,
        LeftEnd,
        RightEnd,
        LeftRightEnd,
        Up,
        Front,
        Back,
        DoubleLeftRight,
        DoubleLeftRightFull,
        DoubleLeftRightPoint
    }
}
