// Stand-in for Autodesk.Revit.ApplicationServices.Application (Revit API): the running Revit, without its user interface.
namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
    }
}
