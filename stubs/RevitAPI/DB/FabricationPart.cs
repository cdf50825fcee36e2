// Stand-in for Autodesk.Revit.DB.FabricationPart (Revit API): a part of a fabrication service, such
// as a duct or a hanger. The stand-in keeps the rods and ancillaries that the host gives it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FabricationPart : Element
    {
        private readonly List<FabricationAncillaryUsage> _ancillaryUsage = new List<FabricationAncillaryUsage>();

        /// <summary>Stand-in: the rods of a hanger, as the host placed them; null for a part that is not a hanger.</summary>
        public FabricationRodInfo RodInfo { get; set; }

        /// <summary>The rods of the hanger; a part that is not a hanger throws, as Revit does.</summary>
        public FabricationRodInfo GetRodInfo()
        {
            if (RodInfo == null)
            {
                throw new System.InvalidOperationException("The fabrication part is not a hanger.");
            }
            return RodInfo;
        }

        public IList<FabricationAncillaryUsage> GetPartAncillaryUsage() => _ancillaryUsage.ToList();

        /// <summary>Stand-in: the host adds an ancillary that the part uses.</summary>
        public void AddAncillaryUsage(FabricationAncillaryUsage usage) => _ancillaryUsage.Add(usage);
    }
}
