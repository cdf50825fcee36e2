using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts
{
    /// <summary>
    /// The parts of a host's layers, bound to the layers and to the layers' configurations, and
    /// the parts of a frame assembly: made when missing, added, kept in step with the layers.
    /// </summary>
    public static class AssemblyPartsByConfigUtilities
    {
        /// <summary>The parts in use made from the host.</summary>
        public static List<Part> GetAllParts(HostObject host)
        {
            return host == null ? new List<Part>() : host.GetAllParts();
        }

        /// <summary>Each layer of the host with its parts.</summary>
        public static List<System.Tuple<CompoundStructureLayerInfo, List<Part>>> GetLayersWithPartsBinding(FramingHost frameHost)
        {
            var host = frameHost.ParentHost;
            return HostObjectProfileUtilities.BindLayersWithParts(HostObjectProfileUtilities.GetAllLayers(host), GetAllParts(host), frameHost.Fv.BottomToTop);
        }

        /// <summary>Of the parts given, those that belong to the layers given.</summary>
        public static List<Part> GetLayerParts(FramingHost frameHost, List<CompoundStructureLayerInfo> layers, List<Part> parts, XYZ bottomToTop)
        {
            var binding = HostObjectProfileUtilities.BindLayersWithParts(HostObjectProfileUtilities.GetAllLayers(frameHost.ParentHost), parts, bottomToTop);
            return binding.Where(b => layers.Any(l => l.EqualsTo(b.Item1))).SelectMany(b => b.Item2).ToList();
        }

        /// <summary>Each layer of the host with its configuration (null when the type has none for it) and its parts.</summary>
        public static List<LayerWithLayerLinkInfoAndParts> GetAllPartsWithLinkInfo(FramingHost frameHost)
        {
            return GetLayersWithLayerConfigAndParts(frameHost, false);
        }

        /// <summary>As GetAllPartsWithLinkInfo; with onlyConfigured, the layers without a configuration are left out.</summary>
        public static List<LayerWithLayerLinkInfoAndParts> GetLayersWithLayerConfigAndParts(FramingHost frameHost, bool onlyConfigured)
        {
            var configs = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(frameHost.ParentHost.GetHostObjectType())?.LayerInfo
                ?? new List<HostObjectLayerConfigVM>();
            return GetLayersWithPartsBinding(frameHost)
                .Select(b => new LayerWithLayerLinkInfoAndParts
                {
                    LayerWithLinkInfo = new LayerAndLayersLinkInfo(b.Item1, configs.FirstOrDefault(c => c.IsConfigOf(b.Item1))),
                    Parts = b.Item2,
                })
                .Where(l => !onlyConfigured || l.LayerWithLinkInfo.LayerWithLinkInfo != null)
                .ToList();
        }

        /// <summary>
        /// The layers configured as sheathing, and those given a sheathing configuration (panelled
        /// by it, as ModifyPartSplit reads them), with their parts; with onlyWithParts, those that
        /// have parts.
        /// </summary>
        public static List<LayerWithLayerLinkInfoAndParts> GetSheathingPartsWithLinkInfo(FramingHost frameHost, bool onlyWithParts)
        {
            return GetLayersWithLayerConfigAndParts(frameHost, true)
                .Where(l => l.LayerWithLinkInfo.LayerWithLinkInfo.FramingLayerType.IsSheathing() || l.LayerWithLinkInfo.LayerWithLinkInfo.HasSheathingConfigAssigned())
                .Where(l => !onlyWithParts || l.Parts.Count > 0)
                .ToList();
        }

        /// <summary>The part that a part assembly was made for: its member part made from a host; null when it has none.</summary>
        public static Part GetMainPartFromAssemblie(AssemblyInstance assembly)
        {
            return assembly?.GetMembers().OfType<Part>().FirstOrDefault(p => p.GetPartsHost() is HostObject);
        }

        /// <summary>
        /// The parts of the layers (made first when the host has none), with the elements hosted
        /// by them.
        /// </summary>
        public static List<Element> GetCreatePartsAndTheirHostedElementsBelongingToLayers(FramingHost frameHost, List<CompoundStructureLayerInfo> layers, XYZ bottomToTop)
        {
            if (layers == null || layers.Count == 0)
            {
                return new List<Element>();
            }
            PartUtilities.CreateParts(frameHost.ParentHost);
            var parts = GetLayerParts(frameHost, layers, GetAllParts(frameHost.ParentHost), bottomToTop);
            var hosted = new FilteredElementCollector(frameHost.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(fi => fi.Host != null && parts.Any(p => p.Id == fi.Host.Id));
            return parts.Cast<Element>().Concat(hosted).ToList();
        }

        /// <summary>Makes the layers' parts when missing and adds them (with what they host) to the assembly.</summary>
        public static void CreateAddParts(FramingHost frameHost, AssemblyInstance assembly, List<CompoundStructureLayerInfo> layers,
            AssemblyViewConfig assemblyConfig, WallAndFrames wallAndFrames)
        {
            var elements = GetCreatePartsAndTheirHostedElementsBelongingToLayers(frameHost, layers, frameHost.Fv.BottomToTop);
            AssemblyUtils.AddMembers(ref assembly, elements);
        }

        /// <summary>
        /// Keeps the assembly's parts in step with the layers: the layers' parts missing from it
        /// are added, its parts of the host that belong to no layer given are taken out.
        /// </summary>
        public static void UpdateParts(FramingHost frameHost, AssemblyInstance assembly, List<Element> members, List<CompoundStructureLayerInfo> layers, XYZ bottomToTop)
        {
            var wanted = GetCreatePartsAndTheirHostedElementsBelongingToLayers(frameHost, layers, bottomToTop);
            var memberParts = (members ?? new List<Element>()).OfType<Part>()
                .Where(p => p.GetPartsHost()?.Id == frameHost.ParentHost.Id).ToList();
            var toRemove = memberParts.Where(p => wanted.All(w => w.Id != p.Id)).Cast<Element>().ToList();
            var toAdd = wanted.Where(w => (members ?? new List<Element>()).All(m => m.Id != w.Id)).ToList();
            AssemblyUtils.AddMembers(ref assembly, toAdd);
            AssemblyUtils.RemoveMembers(ref assembly, toRemove);
        }
    }
}
