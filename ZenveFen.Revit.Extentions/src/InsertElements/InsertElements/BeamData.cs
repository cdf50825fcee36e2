using Autodesk.Revit.DB;

namespace ZenveFen.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// A beam with the line along which its connections are sought.
    /// </summary>
    public class BeamData
    {
        public BeamData(FamilyInstance beam, Curve curve)
        {
            Beam = beam;
            Curve = curve;
        }

        public FamilyInstance Beam { get; }
        public Curve Curve { get; }
    }
}
