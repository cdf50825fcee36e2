// Stand-in for Autodesk.Revit.Creation.Application (Revit API): the session's creation methods, which make
// geometry that no document holds.
namespace Autodesk.Revit.Creation
{
    public class Application
    {
    }
}
