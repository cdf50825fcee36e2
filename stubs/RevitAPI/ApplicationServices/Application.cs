// Stand-in for Autodesk.Revit.ApplicationServices.Application (Revit API): the Revit session's services.
namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        public Application()
        {
            Create = new Autodesk.Revit.Creation.Application();
        }

        /// <summary>The creation methods of the session.</summary>
        public Autodesk.Revit.Creation.Application Create { get; }
    }
}
