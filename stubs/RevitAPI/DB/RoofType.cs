// Stand-in for Autodesk.Revit.DB.RoofType (Revit API): the type of roofs, with their layers.
namespace Autodesk.Revit.DB
{
    public class RoofType : HostObjAttributes
    {
    }
}
