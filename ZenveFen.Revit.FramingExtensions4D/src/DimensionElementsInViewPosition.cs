/// <summary>
/// Positions for dimensioning elements in a view: front, back or sides.
/// </summary>
public enum DimensionElementsInViewPosition
{
    Front = 0,
    Back = 1,
    Sides = 2
}
