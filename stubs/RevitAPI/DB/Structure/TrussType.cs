// Stand-in for Autodesk.Revit.DB.Structure.TrussType (Revit API): the type of a truss.
namespace Autodesk.Revit.DB.Structure
{
    public class TrussType : ElementType
    {
    }
}
