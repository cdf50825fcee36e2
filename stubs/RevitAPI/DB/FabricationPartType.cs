// Stand-in for Autodesk.Revit.DB.FabricationPartType (Revit API): the type of fabrication parts.
namespace Autodesk.Revit.DB
{
    public class FabricationPartType : ElementType
    {
    }
}
