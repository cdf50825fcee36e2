namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// The parameters that the marks of a kind of stud are made of.
    /// </summary>
    public class StudMarkParameters
    {
    }
}
