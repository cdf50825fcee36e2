// Stand-in for Autodesk.Revit.DB.ViewFamilyType (Revit API): a type of view, of a view family.
namespace Autodesk.Revit.DB
{
    public class ViewFamilyType : ElementType
    {
        public ViewFamily ViewFamily { get; set; } = ViewFamily.Invalid;
    }
}
