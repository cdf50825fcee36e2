// Stand-in for Autodesk.Revit.DB.FamilySymbol (Revit API): a type of a family.
namespace Autodesk.Revit.DB
{
    public class FamilySymbol : ElementType
    {
        /// <summary>Stand-in: the family the type belongs to; null unless the host set one.</summary>
        public Family Family { get; set; }
    }
}
