// Stand-in for Autodesk.Revit.DB.CeilingType (Revit API): the type of ceilings, with their layers.
namespace Autodesk.Revit.DB
{
    public class CeilingType : HostObjAttributes
    {
    }
}
