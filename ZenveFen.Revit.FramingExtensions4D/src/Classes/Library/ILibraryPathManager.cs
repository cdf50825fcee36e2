/*
 * Library path contract: SetAsFirst takes a path, while Remove takes no argument.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Library
{
    public interface ILibraryPathManager
    {
        void SetAsFirst(string path);
        void Remove();
    }
}
