// Stand-in for Autodesk.Revit.DB.ConnectorType (Revit API): where a connector sits on its element.
namespace Autodesk.Revit.DB
{
    public enum ConnectorType
    {
        End = 1,
        Curve = 2,
    }
}
