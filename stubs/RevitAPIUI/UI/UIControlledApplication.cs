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
    }
}
