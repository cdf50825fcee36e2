// Stand-in for Autodesk.Revit.UI.UIApplication (Revit API): the running Revit with its user interface.
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        public UIApplication(Application application)
        {
            Application = application;
        }

        public Application Application { get; }

        /// <summary>Stand-in: the document open in the active view, as the host set it.</summary>
        public UIDocument ActiveUIDocument { get; set; }

        /// <summary>Raised when Revit is idle; the sender is this UIApplication.</summary>
        public event System.EventHandler<Events.IdlingEventArgs> Idling;
    }
}
