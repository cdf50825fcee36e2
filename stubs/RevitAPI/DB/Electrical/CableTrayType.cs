// Stand-in for Autodesk.Revit.DB.Electrical.CableTrayType (Revit API): the type of cable trays.
namespace Autodesk.Revit.DB.Electrical
{
    public class CableTrayType : ElementType
    {
    }
}
