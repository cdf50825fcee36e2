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

        /// <summary>Stand-in: a type is active unless the host made it otherwise.</summary>
        public bool IsActive { get; set; } = true;

        public void Activate() => IsActive = true;

        public override string FamilyName
        {
            get => Family?.Name ?? string.Empty;
            set { if (Family != null) Family.Name = value; }
        }
    }
}
