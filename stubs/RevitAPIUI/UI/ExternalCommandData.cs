// Stand-in for Autodesk.Revit.UI.ExternalCommandData (Revit API): what Revit hands a command it runs.
namespace Autodesk.Revit.UI
{
    public class ExternalCommandData
    {
        /// <summary>Stand-in: the host makes the data for the application that runs the command.</summary>
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; }
    }
}
