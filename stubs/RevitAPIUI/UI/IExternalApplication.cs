// Stand-in for Autodesk.Revit.UI.IExternalApplication (Revit API): an add-in that Revit starts and shuts down.
namespace Autodesk.Revit.UI
{
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);

        Result OnShutdown(UIControlledApplication application);
    }
}
