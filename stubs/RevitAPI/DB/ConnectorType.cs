// Stand-in for Autodesk.Revit.DB.ConnectorType (Revit API): where a connector sits on its element.
namespace Autodesk.Revit.DB
{
    public enum ConnectorType
    {
        Invalid = 0,
        End = 1,
        Curve = 2,
        Physical = 19
    }
}
