// Stand-in for Autodesk.Revit.DB.Mullion (Revit API): a mullion of a curtain wall, an instance of its mullion type.
namespace Autodesk.Revit.DB
{
    public class Mullion : FamilyInstance
    {
        public Mullion(MullionType mullionType) : base(mullionType) { }

        /// <summary>The curve the mullion runs along.</summary>
        public Curve LocationCurve => (Location as LocationCurve)?.Curve;

        public MullionType MullionType
        {
            get => Symbol as MullionType;
            set => Symbol = value;
        }
    }
}
