// Stand-in for Autodesk.Revit.DB.Ceiling (Revit API): a ceiling host object.
namespace Autodesk.Revit.DB
{
    public class Ceiling : CeilingAndFloor
    {
    }
}
