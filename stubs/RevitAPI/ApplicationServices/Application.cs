// Stand-in for Autodesk.Revit.ApplicationServices.Application (Revit API): the running Revit, without its user interface.
namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        /// <summary>The creation methods of the session, for geometry that no document holds.</summary>
        public Autodesk.Revit.Creation.Application Create { get; } = new Autodesk.Revit.Creation.Application();
    }
}
