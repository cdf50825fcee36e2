// Stand-in for Autodesk.Revit.DB.TransactionStatus (Revit API).
namespace Autodesk.Revit.DB
{
    public enum TransactionStatus
    {
        Uninitialized = 0,
        Started = 1,
        RolledBack = 2,
        Committed = 3,
    }
}
