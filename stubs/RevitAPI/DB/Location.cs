// Stand-in for Autodesk.Revit.DB.Location (Revit API): where an element stands.
namespace Autodesk.Revit.DB
{
    public class Location
    {
    }
}
