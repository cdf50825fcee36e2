/*
 * Finds the compound-structure layer of a host's parent that a framing part belongs to, by binding
 * the parent's layers to that part in the host's bottom-to-top order.
 */
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Host
{
  public static class FramingPartUtils
  {
    public static CompoundStructureLayerInfo 
      GetPartLayer(FramingHost frameHost)
    {
      // The host's DirectFrameHost must be a Part. The cast runs before the try, so any other type
      // raises an exception here instead of returning null.
      return GetPartLayer(frameHost, (Part)frameHost.DirectFrameHost);
    } 

    public static CompoundStructureLayerInfo 
      GetPartLayer(FramingHost frameHost, Part part)
    {
      try {
      var layers = frameHost.ParentHost.GetAllLayers();
      var layerParts = HostObjectProfileUtilities.BindLayersWithParts(layers,
        new List<Part> {part}, frameHost.Fv.BottomToTop);

      if (layerParts != null && layerParts.Any())
        return layerParts.Find(x => x.Item2.Any()).Item1;
      } catch { }

      return null;
    }
  }
}
