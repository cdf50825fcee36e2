// Stand-in for Autodesk.Revit.DB.FabricationAncillaryUsage (Revit API): an ancillary (rod, strut,
// support) that a fabrication part uses, and its length.
namespace Autodesk.Revit.DB
{
    public class FabricationAncillaryUsage
    {
        /// <summary>Stand-in: an ancillary of the type, as used by the part, with its length.</summary>
        public FabricationAncillaryUsage(FabricationAncillaryType type, FabricationAncillaryUsageType usageType, double length)
        {
            Type = type;
            UsageType = usageType;
            Length = length;
        }

        public FabricationAncillaryType Type { get; }

        public FabricationAncillaryUsageType UsageType { get; }

        public double Length { get; }
    }
}
