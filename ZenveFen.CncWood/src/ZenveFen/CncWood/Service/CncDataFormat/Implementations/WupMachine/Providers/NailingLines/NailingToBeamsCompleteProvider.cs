/*
 * Produces the nail lines for a sheathing layer of a framed host. NailingToBeamsCompleteProvider
 * takes a NailingLinesProviderArgs with host, layer, nailing config and element filter. It hands
 * the first layer's compound structure and the host element to CncNailingCalculator.Export, and
 * packs the returned curves with the configuration the calculator reports as applied.
 * NailingProviderEmpty implements the same interface and always returns null, the same value the
 * complete provider gives when nothing applies.
 */
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.Common.Filtering.Implementations.Filters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines
{
    public class NailingToBeamsCompleteProvider : INailingLinesProvider
    {
        private DocumentContainer _docH;

        public NailingToBeamsCompleteProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Returns null when host, layer or config is missing, or when the calculator yields no
        /// curves; otherwise it returns a result holding both the curves and the applied config.
        /// </summary>
        public NailingLinesProviderResult Provide(NailingLinesProviderArgs item)
        {
            // An exception during the calculation is passed on, so callers can tell a failure from
            // a layer with no nail lines, which yields null.
            try
            {
                if (item?.Host != null && item?.Layer != null && item?.Config != null)
                {
                    CurrentCncNailingConfiguration appliedNailingConfig;
                    // Element filtering comes from the args and part filtering from the config;
                    // both go to the calculator along with the config converted by
                    // GetAsCncNailingConfig.
                    var nailingConfiguration = item.Config;
                    // Only the first entry of item.Layer.Layers is used for the compound layer
                    // structure; an empty Layers list throws here.
                    var nailCurves = CncNailingCalculator.Export(item.Layer.Layers[0].CompoundLayerStructureInfo, new FramingHost(item.Host.Frame.HostElement), out appliedNailingConfig, nailingConfiguration.GetAsCncNailingConfig(), item.NailingElementsFiltering, item.Config.NailingPartsFiltering);
                    // A null or empty curve list falls through to the null return, so a returned
                    // result always carries curves.
                    if (!nailCurves.IsNullOrEmptyIList())
                    {
                        return new NailingLinesProviderResult { AppliedConfig = appliedNailingConfig, NailCurves = nailCurves };
                    }
                }
            }
            catch { throw; }
            return null;
        }
    }

    public class NailingLinesProviderArgs
    {
        public IParsedHost Host { get; set; }
        public ParsedLayerPaneling Layer { get; set; }
        public SheatingNailingConfig Config { get; set; }
        public CurrentCncNailingConfiguration CurrentLayerConfig { get; set; }
        /// <summary>
        /// Defaults to an EmptyFilter, and the constructor replaces it only with a non-null
        /// argument, so passing null still leaves a filter in place.
        /// </summary>
        public IFilter<Element> NailingElementsFiltering { get; set; } = new EmptyFilter<Element>();


        public NailingLinesProviderArgs(IParsedHost host, ParsedLayerPaneling layer, SheatingNailingConfig config, IFilter<Element> nailingElementsFiltering)
        {
            Host = host;
            Layer = layer;
            Config = config;
            if (nailingElementsFiltering != null)
            {
                NailingElementsFiltering = nailingElementsFiltering;
            }
        }
    }

    public class NailingLinesProviderResult
    {
        /// <summary>
        /// Set from the out value of CncNailingCalculator.Export, so it reflects what the
        /// calculator applied rather than the requested config.
        /// </summary>
        public CurrentCncNailingConfiguration AppliedConfig { get; set; }
        public List<NailingCurve> NailCurves { get; set; }
    }

    /// <summary>
    /// Provider for cases with no nailing: it returns null for any args, including null.
    /// </summary>
    public class NailingProviderEmpty : INailingLinesProvider
    {
        public NailingLinesProviderResult Provide(NailingLinesProviderArgs item)
        {
            return null;
        }
    }
}
