// Stand-in for Autodesk.Revit.Attributes.TransactionMode (Revit API).
namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual = 1
    }
}
