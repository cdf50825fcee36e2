/*
 * Stores a frame on its host element as Revit extensible storage and removes it again, and loads a
 * configuration's settings into the frame. PersistOn and DeleteFrameFrom both work the same way on
 * one string-to-string map. ReadMap copies the map out of the host's entity. The frame's layer is
 * found in or added to the list of framed layers, each part is written or removed, and the list is
 * saved back into the map. WriteMap then replaces the whole entity. SetDefault only changes the
 * frame in memory, so it must run before PersistOn for its settings to be stored.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Peristance;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Utilities.SerializationUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Keeping the frame on its host (each part as XML under the part's name and the layer's key,
    /// beside the list of the host's framed layers) and taking it off, and giving the frame the
    /// settings of a configuration.
    /// </summary>
    public partial class TotalFrame
    {
        /// <summary>
        /// Writes the frame on the host as the frame of the layer: over the frame the host kept
        /// for that layer, beside the frames of its other layers. Needs an open transaction.
        /// </summary>
        public void PersistOn(FramingHost frameHost, CompoundStructureLayerInfo layer)
        {
            // Without a host there is nowhere to write, and the frame is left unchanged.
            if (frameHost == null)
            {
                return;
            }
            // The map holds the parts of every framed layer of this host, so the other layers'
            // entries must be read and carried through unchanged.
            IDictionary<string, string> map = ReadMap(frameHost);
            LayerFrames layers = TotalFrameUtils.GetLayerFramesInfo(map);
            // The stored entry for the same compound-structure layer is found by comparing layers,
            // not keys, so a frame whose LayerInfo is still unset still lands on its earlier
            // entry.
            HostObjectLayerForConfig stored = layers.FramedLayers.FirstOrDefault(x => LayerComparer.IsEqual(frameHost.Document, x.MainLayer, layer));
            if (stored != null)
            {
                // The frame's own LayerInfo wins if it has one, and the stored entry is adopted
                // otherwise.
                LayerInfo = LayerInfo ?? stored;
                // Taking the stored key makes the names from DicNames below the same as the ones
                // used before, so the old XML entries are overwritten rather than left behind
                // beside new ones.
                LayerInfo.LayerKey = stored.LayerKey;
                // A null layer keeps the layer already recorded.
                LayerInfo.MainLayer = layer ?? LayerInfo.MainLayer;
                // The stored entry is replaced in place, so the list keeps its order and never
                // holds two entries for the layer.
                layers.FramedLayers[layers.FramedLayers.IndexOf(stored)] = LayerInfo;
            }
            else
            {
                // A layer not yet framed gets a new entry built from the document and layer,
                // unless the frame already carries one.
                LayerInfo = LayerInfo ?? new HostObjectLayerForConfig(frameHost.Document, layer);
                LayerInfo.MainLayer = layer ?? LayerInfo.MainLayer;
                layers.FramedLayers.Add(LayerInfo);
            }

            // Every part's key comes from this layer's names, which keeps the parts of different
            // layers apart in the shared map.
            NamesInDictionary names = LayerInfo.DicNames;
            Write(map, names.SideSegments, SideSegments);
            Write(map, names.VerticalFrameSegmentGroups, VerticalSegmentGroups);
            Write(map, names.MiddleStudManager, MiddleStudManager);
            Write(map, names.TopLeftProfileSegmentGroup, TopLeftProfileSegmentGroup);
            Write(map, names.TopRightProfileSegmentGroup, TopRightProfileSegmentGroup);
            Write(map, names.BottomLeftProfileSegmentGroup, BottomLeftProfileSegmentGroup);
            Write(map, names.BottomRightProfileSegmentGroup, BottomRightProfileSegmentGroup);
            Write(map, names.CommonWallFrameInfo, CommonWallFrameInfo);
            Write(map, names.TopProfileNodes, TopProfileNodes);
            Write(map, names.BottomProfileNodes, BottomProfileNodes);
            Write(map, names.FrameOpenings, FrameOpenings);
            Write(map, names.BottomPad, BottomPad);
            Write(map, names.TopCover, TopCover);
            Write(map, names.TJoinsManger, TJoinsManger);
            Write(map, names.DefaultFrameInfo, DefaultFrameInfo);
            Write(map, names.NoggingManagers, NoggingManagers);
            Write(map, names.VerticalNoggingManagers, VerticalNoggingManagers);
            Write(map, names.CutOpeningNoggingManagers, CutOpeningNoggingManagers);
            Write(map, names.NoggingManager, NoggingManager);
            Write(map, names.BracingManager, BracingManager);
            Write(map, names.BracingGroupManager, BracingGroupManager);
            Write(map, names.SplitsOfFrame, SplitsOfFrame);
            Write(map, names.ExternalAdditionalFrameElements, ExternalAdditionalFrameElements);
            Write(map, names.AdditionalElementsManager, AdditionalElementsManager);
            Write(map, names.AdditionalDetailsManager, AdditionalDetailsManager);
            Write(map, names.VerticalHoleManager, VerticalHoleManager);
            Write(map, names.DetailsOnStudsJoistsManager, DetailsOnStudsJoistsManager);
            Write(map, names.DetailsOnHorizontalManager, DetailsOnHorizontalManager);
            Write(map, names.FrameDetailsId, FrameDetailsId);
            Write(map, names.VerticalNoggingManager, VerticalNoggingManager);
            Write(map, names.VerticalFreeNoggingManager, VerticalFreeNoggingManager);
            Write(map, names.CutOpeningsManager, CutOpeningsManager);

            // The layer list goes into the same map as the parts, and it must be saved after the
            // entry was added or replaced above.
            TotalFrameUtils.SaveLayerFramesToStringMap(map, layers);
            // Only now is the host's storage touched, once, with the complete map.
            WriteMap(frameHost, map);
        }

        /// <summary>Deletes the frame's members and takes the frame of this frame's layer off the host; with no framed layer left, the host keeps no frame data.</summary>
        public void DeleteFrameFrom(FramingHost frameHost)
        {
            // Without LayerInfo the frame's entries in the map cannot be named, so nothing is
            // deleted, not even the members.
            if (frameHost == null || LayerInfo == null)
            {
                return;
            }
            // The frame's elements are deleted from the document before its stored data is
            // removed.
            Framing.FramingServices.FrameDeleter.Delete(this, frameHost.Document);
            IDictionary<string, string> map = ReadMap(frameHost);
            LayerFrames layers = TotalFrameUtils.GetLayerFramesInfo(map);
            // This drops the layer's part entries from the map; the layer list is edited
            // separately below.
            TotalFrameUtils.DeleteLayerFromStringMap(map, LayerInfo);
            // An entry goes if it matches either by key or by layer, so a stale entry that matches
            // only one of them is dropped too; the null-conditional keeps null entries from
            // throwing.
            layers.FramedLayers.RemoveAll(x => x?.LayerKey == LayerInfo.LayerKey
                                               || LayerComparer.IsEqual(frameHost.Document, x?.MainLayer, LayerInfo.MainLayer));
            // When the last layer goes, the host's whole entity is deleted instead of writing a
            // map that holds only an empty list.
            if (layers.FramedLayers.Count == 0)
            {
                frameHost.DeleteEntity();
                return;
            }
            TotalFrameUtils.SaveLayerFramesToStringMap(map, layers);
            WriteMap(frameHost, map);
        }

        /// <summary>
        /// Returns a new dictionary in every case: empty when the host has no valid entity or
        /// field, otherwise a copy of the stored pairs that callers may edit freely before writing
        /// it back.
        /// </summary>
        private static IDictionary<string, string> ReadMap(FramingHost frameHost)
        {
            Entity entity = TotalFrameUtils.GetEntity(frameHost);
            IDictionary<string, string> stored = entity != null && entity.IsValid()
                ? entity.Get<IDictionary<string, string>>(WallFrameDataPerisistance.FieldName)
                : null;
            // A missing field yields an empty map, so a host that was never framed is treated like
            // one with no layers.
            return stored != null ? new Dictionary<string, string>(stored) : new Dictionary<string, string>();
        }

        /// <summary>
        /// A fresh entity holding the whole map is set on the host, which replaces the entity of
        /// this schema that was there before.
        /// </summary>
        private static void WriteMap(FramingHost frameHost, IDictionary<string, string> map)
        {
            Schema schema = WallFrameDataPerisistance.GetSchema();
            var entity = new Entity(schema);
            entity.Set(schema.GetField(WallFrameDataPerisistance.FieldName), map);
            frameHost.DirectFrameHost.SetEntity(entity);
        }

        /// <summary>
        /// A null part deletes its key, so a part the frame no longer has leaves no old XML to be
        /// read back later.
        /// </summary>
        private static void Write(IDictionary<string, string> map, string key, object part)
        {
            if (part == null)
            {
                map.Remove(key);
                return;
            }
            // Non-null parts are stored as XML text under their key, overwriting earlier text.
            map[key] = Serializer.SerializeXml(part);
        }

        /// <summary>
        /// Gives the frame the configuration: the frame takes it as its own; a new frame (isNew)
        /// and a frame that takes the configuration's settings (applySettings) take its stud
        /// spacing, tool settings and the settings of its noggings and braces; the managers that
        /// a frame lacks are made in any case.
        /// </summary>
        public void SetDefault(DefaultFrameInfo defaults, bool isNew = false, bool applySettings = false)
        {
            // A null configuration leaves the frame entirely as it was.
            if (defaults == null)
            {
                return;
            }
            // The configuration is taken even when apply is false, so an existing frame points at
            // it while keeping its own stud and tool values.
            DefaultFrameInfo = defaults;
            // Created here because the stud and tool values below are written into it.
            CommonWallFrameInfo = CommonWallFrameInfo ?? new CommonFrameInfo();
            bool apply = isNew || applySettings;
            if (apply)
            {
                // Without stud defaults, the spacing, offsets and spacing type stay as they were.
                var studs = defaults.DefaultVerticalStudsInfo;
                if (studs != null)
                {
                    CommonWallFrameInfo.DGL1 = studs.DGL1;
                    CommonWallFrameInfo.DGR1 = studs.DGR1;
                    CommonWallFrameInfo.SameStartEndOffset = studs.SameStartEndOffset;
                    CommonWallFrameInfo.StudSpacingType = studs.StudSpacingType;
                    CommonWallFrameInfo.Spacing = studs.Spacing;
                    CommonWallFrameInfo.SPLM = studs.SPLM;
                }
                CommonWallFrameInfo.ToolsSettings = defaults.DefaultWallFrame.ToolsSettings;
                // Only a FrameConfigurationInfo carries a configuration name, and the name is
                // recorded only when settings are applied.
                if (defaults is FrameConfigurationInfo configuration)
                {
                    CommonWallFrameInfo.InitialConfigurationName = configuration.ConfigurationName;
                }
            }
            // The apply flag is passed on, so the noggings managers are created in any case but
            // take the configuration's settings only under the same rule as the studs.
            NoggingsManagerUtils.InitAllNoggingsManagers(null, this, defaults, null, apply);
            // Both bracing managers are created before the block below, which dereferences them.
            InitBracingManagerIfEmpty(defaults);
            InitBracingGroupManagerIfEmpty(defaults);
            // Settings are assigned as whole objects from the configuration and replace the
            // managers' previous ones.
            if (apply)
            {
                BracingManager.BracingSettings = defaults.DefaultBracingInfo;
                BracingManager.CornerBracingSettings = defaults.DefaultCornerBracingInfo;
                BracingGroupManager.Settings = defaults.DefaultBracingGroupSettings;
            }
            // Runs last and in every case, so a frame lacking the additional managers gets them
            // even when apply is false.
            InitAdditionalManagerIfEmpty();
        }
    }
}
