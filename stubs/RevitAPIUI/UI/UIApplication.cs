// Stand-in for Autodesk.Revit.UI.UIApplication (Revit API): the session as the user interface shows it,
// with the document that is active.
namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        /// <summary>Stand-in: the session of the given application services, with no document open.</summary>
        public UIApplication(Autodesk.Revit.ApplicationServices.Application application)
        {
            Application = application;
        }

        public Autodesk.Revit.ApplicationServices.Application Application { get; }

        /// <summary>The document that is active; the host sets it when it opens one.</summary>
        public UIDocument ActiveUIDocument { get; set; }
    }
}
