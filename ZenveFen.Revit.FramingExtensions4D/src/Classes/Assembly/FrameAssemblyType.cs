/*
 * Kinds of framing assembly; Standard is an alias that shares Frame's value 0.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly
{
    public enum FrameAssemblyType
    {
        Frame,
        Standard = Frame,
        FramedPart,
        NonFramedPart
    }
}
