namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections
{
    /// <summary>
    /// Tells whether split curves cross a part, by the part's bounds only.
    /// </summary>
    public class PartIntersectionCheckerOnlyBounds
    {
    }
}
