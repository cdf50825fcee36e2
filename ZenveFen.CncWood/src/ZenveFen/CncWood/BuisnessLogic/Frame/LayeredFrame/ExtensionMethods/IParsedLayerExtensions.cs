/*
 * Extension methods that flatten a parsed layer into its parsed elements and derive nailing-free
 * zones from them. GetLayerParsedElements unwraps a frame layer's beams to their ParsedBeam and
 * returns a paneling layer's sheets. GetNailingFreeZones filters that sequence with
 * IsNailingFreeZoneMember and turns each matching element's bounding planes into a zone that is
 * widened along the frame's depth.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.CollectionExtensions;
using ZenveFen.GeometryAnalyzer.ExtensionMethods;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.PartParsers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.BuisnessLogic.Frame.LayeredFrame.ExtensionMethods
{
    public static class IParsedLayerExtensions
    {
        /// <summary>
        /// A null layer or any other layer type yields an empty list, but a frame or paneling layer
        /// whose collection is null yields null; the caller below guards against that null with ?.
        /// operators.
        /// </summary>
        public static IEnumerable<IParsedElement> GetLayerParsedElements(this IParsedLayer layer)
        {
            if (layer != null)
            {
                if (layer is ParsedLayerFrame)
                {
                    var pbcs = (layer as ParsedLayerFrame)?.ParsedBeams;
                    return pbcs?.Select(x => x.ParsedBeam);
                }
                else if (layer is ParsedLayerPaneling)
                {
                    var sheets = (layer as ParsedLayerPaneling)?.Sheets;
                    return sheets?.Select(x => x as IParsedElement);
                }
            }

            return new List<IParsedElement>();
        }

        public static List<BoundingPlanes> GetNailingFreeZones(this IParsedLayer layer, BoundingPlanes frameBp)
        {
            var NailingFreeZones = new List<BoundingPlanes>();
            try
            {
                var els = layer?.GetLayerParsedElements()
                    ?.FindAllExt(x => x.IsNailingFreeZoneMember())?.ToList();
                if (els != null)
                {
                    // The back plane's normal of the frame serves as the depth direction. Planes
                    // on both sides along it are pushed out by 100, so a zone reaches beyond its
                    // element's own front and back faces.
                    var viewDir = frameBp.Back.Normal; 
                    foreach (var el in els)
                    {
                        if (el.BP != null)
                        {
                            var ofs = 100d;
                            
                            // Each zone is a new BoundingPlanes object assembled from the
                            // element's six planes before the offsets are applied.
                            var bp = new BoundingPlanes(el.BP.Left, el.BP.Right, el.BP.Top, el.BP.Bottom, el.BP.Front, el.BP.Back); 
                            bp.OffsetPlane(viewDir, ofs); 
                            bp.OffsetPlane(viewDir.Negate(), ofs); 

                            NailingFreeZones.Add(bp);
                        }
                    }
                }
            }
            catch {}
            // If an exception occurs, the zones collected before it are still returned.
            return NailingFreeZones;
        }
    }
}
