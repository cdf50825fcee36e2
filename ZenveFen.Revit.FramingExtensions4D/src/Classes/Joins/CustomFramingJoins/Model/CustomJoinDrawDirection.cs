/*
 * Direction a custom join is drawn: left to right (zero) or right to left.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public enum CustomJoinDrawDirection
    {
        LeftToRight,
        RightToLeft
    }
}
