// Stand-in for Autodesk.Revit.DB.FloorType (Revit API): the type of floors, with their layers.
namespace Autodesk.Revit.DB
{
    public class FloorType : HostObjAttributes
    {
    }
}
