namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly
{
    /// <summary>
    /// Lets a transaction that takes assemblies apart commit over the warnings that it raises, as
    /// for making them.
    /// </summary>
    public class AssemblyDisassembleFailuresPreprocessor : AssemblyFailuresPreprocessor
    {
    }
}
