/*
 * Lists what a position is measured from: the top ridge, a level or an element, either vertically
 * or horizontally.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums
{
    public enum PositionBy
    {
        VerticalDistanceFromTopRidge,
        HorizontalDistanceFromTopRidge,
        VerticalDistanceFromLevel,
        HorizontalDistanceFromElement
    }
}
