/*
 * Contract to create studs, reporting the outcome as a bool.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public interface IStudsCreator
    {
        bool CreateStuds();
    }
}
