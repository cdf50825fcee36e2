/*
 * Which beam ends formula calculation covers: both (zero), start only, or end only.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
    public enum CalculateFormulasForEnds
    {
        Both,
        Start,
        End
    }
}
