// Stand-in for Autodesk.Revit.DB.Electrical.ConduitType (Revit API): the type of conduits.
namespace Autodesk.Revit.DB.Electrical
{
    public class ConduitType : ElementType
    {
    }
}
