// Stand-in for Autodesk.Revit.DB.FamilySymbol (Revit API): a type of a family.
namespace Autodesk.Revit.DB
{
    public class FamilySymbol : ElementType
    {
        public FamilySymbol(Family family)
        {
            Family = family;
        }

        public Family Family { get; }

        public override string FamilyName
        {
            get => Family?.Name ?? string.Empty;
            set { if (Family != null) Family.Name = value; }
        }
    }
}
