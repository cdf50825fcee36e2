/*
 * Builds a type name from a FamilySymbol and the current layer width, also returning a requested
 * width through out.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
    using Autodesk.Revit.DB;

    public interface ITypeNameGenerator
    {
        string Generate(FamilySymbol source, double currentLayerWidth, out double requestedLayerWidth);
    }
}
