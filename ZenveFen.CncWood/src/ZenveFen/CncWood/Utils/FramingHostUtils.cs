using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.CncWood.Utils
{
    /// <summary>
    /// The parts of a framed host's layer, as the frame of the host binds its parts to its layers.
    /// </summary>
    public static class FramingHostUtils
    {
        /// <summary>
        /// The parts of the host that belong to the layer; the excluded ones only with withExcluded.
        /// Empty for no host.
        /// </summary>
        public static List<Part> GetLayerParts(this HostObject host, CompoundStructureLayerInfo layer, bool withExcluded = false)
        {
            if (host == null || layer == null)
            {
                return new List<Part>();
            }
            var frameHost = new FramingHost(host);
            return AssemblyPartsByConfigUtilities.GetLayerParts(frameHost, new List<CompoundStructureLayerInfo> { layer }, host.GetAllParts(), frameHost.Fv.BottomToTop)
                .Where(p => withExcluded || !p.IsPartExcluded()).ToList();
        }
    }
}
