// Stand-in for Autodesk.Revit.UI.UIControlledApplication (Revit API): what an IExternalApplication gets at
// start-up and shut-down.
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public class UIControlledApplication
    {
        /// <summary>Stand-in: the host makes it around its application.</summary>
        public UIControlledApplication(ControlledApplication controlledApplication)
        {
            ControlledApplication = controlledApplication;
        }

        public ControlledApplication ControlledApplication { get; }

        /// <summary>Raised when Revit is idle; the sender is the UIApplication.</summary>
        public event System.EventHandler<Events.IdlingEventArgs> Idling;

        /// <summary>Stand-in: the host calls this when it is idle, with its UIApplication.</summary>
        public void RaiseIdling(UIApplication application) => Idling?.Invoke(application, new Events.IdlingEventArgs());
    }
}
