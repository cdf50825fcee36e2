namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    /// <summary>
    /// How the elements of frames are numbered and sort marked.
    /// </summary>
    public class NumberingSetupConfiguration
    {
    }
}
