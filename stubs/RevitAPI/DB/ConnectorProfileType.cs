// Stand-in for Autodesk.Revit.DB.ConnectorProfileType (Revit API): the shape of a connector.
namespace Autodesk.Revit.DB
{
    public enum ConnectorProfileType
    {
        Invalid = -1,
        Round = 0,
        Rectangular = 1,
    }
}
