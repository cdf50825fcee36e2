using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.RafterBeamTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    /// <summary>
    /// Places hip, valley, ridge, girder and sleeper beams on roofs: the beam types offered for each kind.
    /// </summary>
    public static class HipValleyInserter
    {
        /// <summary>
        /// The types whose family name starts with the family name of the beam kind, for the unit
        /// system of the types' project; none for a kind without a family.
        /// </summary>
        public static List<FamilySymbol> GetAvailableFamilySymbolsByRoofBeamType(List<FamilySymbol> types, RoofBeamType roofBeamType)
        {
            if (types == null || types.Count == 0)
            {
                return new List<FamilySymbol>();
            }
            RafterTypesFamilyNames names = new RafterTypesFamilyNamesProvider().Provide(types[0].Document.DisplayUnitSystem);
            string familyName = GetFamilyName(names, roofBeamType);
            return familyName == null
                ? new List<FamilySymbol>()
                : types.Where(x => x.Family != null && x.Family.Name.StartsWith(familyName)).ToList();
        }

        private static string GetFamilyName(RafterTypesFamilyNames names, RoofBeamType roofBeamType)
        {
            switch (roofBeamType)
            {
                case RoofBeamType.HipRafter: return names.FAMILY_HIP_BEAM;
                case RoofBeamType.ValleyRafter: return names.FAMILY_VALLEY_BEAM;
                case RoofBeamType.RidgeBeam: return names.FAMILY_RIDGE_BEAM;
                case RoofBeamType.Girder:
                case RoofBeamType.GirderTruss: return names.FAMILY_GIRDER_BEAM;
                case RoofBeamType.Sleeper:
                case RoofBeamType.SleeperJoist: return names.FAMILY_SLEEPER;
                default: return null;
            }
        }
    }
}
