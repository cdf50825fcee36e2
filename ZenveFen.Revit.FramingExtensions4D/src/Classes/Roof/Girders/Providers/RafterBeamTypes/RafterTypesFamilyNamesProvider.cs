using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.RafterBeamTypes
{
    /// <summary>
    /// The names that the roof framing families start with, for the unit system of the project:
    /// each member kind in words, and for a metric project with the "M_" that metric families
    /// carry.
    /// </summary>
    public class RafterTypesFamilyNamesProvider : IValueProvider<DisplayUnit, RafterTypesFamilyNames>
    {
        public RafterTypesFamilyNames Provide(DisplayUnit displayUnitSystem)
        {
            string prefix = displayUnitSystem == DisplayUnit.METRIC ? "M_" : string.Empty;
            return new RafterTypesFamilyNames
            {
                FAMILY_COMMON_BEAM = prefix + "Common Beam",
                FAMILY_ROOF_BEAM = prefix + "Roof Beam",
                FAMILY_COMMON_RAFTER = prefix + "Common Rafter",
                FAMILY_HIP_BEAM = prefix + "Hip Beam",
                FAMILY_VALLEY_BEAM = prefix + "Valley Beam",
                FAMILY_RIDGE_BEAM = prefix + "Ridge Beam",
                FAMILY_GIRDER_BEAM = prefix + "Girder Beam",
                FAMILY_COLLAR_BEAM = prefix + "Collar Beam",
                FAMILY_COLLAR_DOUBLE_BEAM = prefix + "Collar Double Beam",
                FAMILY_BATTEN_BEAM = prefix + "Batten Beam",
                FAMILY_FRAMING_SORT_TAG = prefix + "Framing Sort Tag",
                FAMILY_SLEEPER = prefix + "Sleeper",
                FAMILY_TRIMMER = prefix + "Trimmer",
                FAMILY_DORMER_FRAME_FRONT_DOUBLE = prefix + "Dormer Frame Front Double",
                FAMILY_DORMER_FRAME_SIDE_MONO = prefix + "Dormer Frame Side Mono",
                FAMILY_DORMER_FRAME_SIDE_DOUBLE = prefix + "Dormer Frame Side Double",
            };
        }
    }
}
