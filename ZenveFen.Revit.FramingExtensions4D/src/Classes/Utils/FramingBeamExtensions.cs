using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The section sizes of framing members and types, read through the framing caches (see
    /// <see cref="FramingBeamUtils"/>).
    /// </summary>
    public static class FramingBeamExtensions
    {
        public static double GetB(this Element beam) => FramingBeamUtils.GetB(beam);

        public static double GetH(this Element beam) => FramingBeamUtils.GetH(beam);

        public static double GetTF(this Element beam) => FramingBeamUtils.GetTF(beam);

        public static UnitType GetBParameterUnitType(this FamilySymbol fs) => FramingBeamUtils.GetBParameterUnitType(fs);

        public static UnitType GetHParameterUnitType(this FamilySymbol fs) => FramingBeamUtils.GetHParameterUnitType(fs);
    }
}
