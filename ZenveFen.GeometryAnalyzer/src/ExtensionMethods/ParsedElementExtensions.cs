using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace ZenveFen.GeometryAnalyzer.ExtensionMethods
{
    public static class ParsedElementExtensions
    {
        /// <summary>The name of the yes/no parameter that keeps the nails away from a member.</summary>
        public const string NailingFreeZoneParameterName = "Nailing Free Zone";

        /// <summary>
        /// Whether no nails may be driven around the member: its (or its type's) "Nailing Free
        /// Zone" is set.
        /// </summary>
        public static bool IsNailingFreeZoneMember(this IParsedElement element)
        {
            return element?.E != null && element.E.GetParameterValueAsBooleanNotNullableInstanceOrType(NailingFreeZoneParameterName);
        }
    }
}
