using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The layers of a frame host that carry a frame, as the host keeps them (under
    /// "WallLayerFrames").
    /// </summary>
    public class LayerFrames
    {
        public List<HostObjectLayerForConfig> FramedLayers { get; set; } = new List<HostObjectLayerForConfig>();

        /// <summary>
        /// The record as XML, to keep in the host.
        /// </summary>
        public string SerializeXml()
        {
            return Serializer.SerializeXml(this);
        }

        /// <summary>
        /// Gives each framed layer the host type's layer as the type has it now: the one with the
        /// same id, else the one with the same function and material; a layer read back (its type
        /// layer is not kept) takes the type's layer that lies where it lay. A layer the type no
        /// longer has keeps what was kept.
        /// </summary>
        public void RefreshLayers(HostObjAttributes hostObjectType)
        {
            IList<CompoundStructureLayer> layers = hostObjectType?.GetCompoundStructure()?.GetLayers();
            if (layers == null)
            {
                return;
            }

            foreach (HostObjectLayerForConfig framed in FramedLayers)
            {
                CompoundStructureLayer stored = framed?.MainLayer?.Layer;
                if (stored == null)
                {
                    if (framed?.MainLayer != null)
                    {
                        framed.MainLayer.Layer = HostObjectProfileUtilities.GetAllLayers(hostObjectType)
                            .FirstOrDefault(l => LayerComparer.IsEqual(null, framed.MainLayer, l))?.Layer;
                    }
                    continue;
                }

                CompoundStructureLayer current = layers.FirstOrDefault(l => stored.LayerId >= 0 && l.LayerId == stored.LayerId)
                                                 ?? layers.FirstOrDefault(l => l.Function == stored.Function && l.MaterialId == stored.MaterialId);
                if (current != null)
                {
                    framed.MainLayer.Layer = current;
                }
            }
        }
    }
}
