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

        /// <summary>Stand-in: a type the host made is active unless it made it otherwise; a loaded type is not, as in Revit, till it is activated.</summary>
        public bool IsActive { get; set; } = true;

        public void Activate() => IsActive = true;

        public override string FamilyName
        {
            get => Family?.Name ?? string.Empty;
            set { if (Family != null) Family.Name = value; }
        }
    }
}
