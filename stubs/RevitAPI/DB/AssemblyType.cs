// Stand-in for Autodesk.Revit.DB.AssemblyType (Revit API): the type that assembly instances of the same kind share; its name is the assembly's type name.
namespace Autodesk.Revit.DB
{
    public class AssemblyType : ElementType
    {
    }
}
