// Stand-in for Autodesk.Revit.DB.IUpdater (Revit API): an updater that Revit runs when a transaction
// changes elements that its triggers watch.
namespace Autodesk.Revit.DB
{
    public interface IUpdater
    {
        void Execute(UpdaterData data);

        string GetAdditionalInformation();

        ChangePriority GetChangePriority();

        UpdaterId GetUpdaterId();

        string GetUpdaterName();
    }
}
