using ZenveFen.Revit.FramingExtensions4D.Classes.Bindings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// Lets an assembly transaction commit over the warnings that making an assembly raises, as a
    /// framing transaction does; errors are left to Revit.
    /// </summary>
    public class AssemblyFailuresPreprocessor : FramingFailuresPreprocessor
    {
    }
}
