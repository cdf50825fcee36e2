/*
 * Builds and caches, per export configuration GUID, the provider that turns cut codes into cut
 * type names for the BTL formats. The first call for a GUID reads the configured namings, puts the
 * default BTL namings in their place when none are usable, and stores the result. Later calls
 * return the stored value, even if Core.SawType has changed since.
 */
using ZenveFen.CncWood.ExporterConfiguration;
using ZenveFen.CncWood.ExporterConfiguration.CutsNaming;
using ZenveFen.CncWood.Service.CncDataFormat;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btl;
using ZenveFen.CncWood.Service.CncDataFormat.Implementations.Btl.CutNamings;
using ZenveFen.CncWood.Service.CncDataFormat.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using ZenveFen.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.CncWood.BuisnessLogic.CncDataFormat.Implementations
{
    public class CutTypeNamingCachedFactory
    {
        /// <summary>
        /// Keyed by ExportConfig.GUID. A stored value may be null, and a hit on a null value still
        /// returns null without rebuilding.
        /// </summary>
        private Dictionary<string, ICutTypeNameByCodeProvider> _cachedData = new Dictionary<string, ICutTypeNameByCodeProvider>();

        public ICutTypeNameByCodeProvider Construct(FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            CutTypeNameByCodeProviderBTL btlTypeNameByCodeProvider = null;
            try
            {
                if (_cachedData.ContainsKey(frameAnalyzerConfig.ExportConfig.GUID))
                {
                    return _cachedData[frameAnalyzerConfig.ExportConfig.GUID];
                }

                List<CutTypeNaming> cutNamings;
                CutTypeNamingType cutTypeNamingType;
                // Only WEINMANN_BTL and WEINMANN_BTL_CLT get a provider; every other machine type leaves it
                // null, and that null is cached.
                switch (Core.SawType)
                {
                    case CncType.WEINMANN_BTL:
                    case CncType.WEINMANN_BTL_CLT:
                        // The null-conditional chain means a missing CutsNaming gives a null list
                        // and the default naming type instead of throwing.
                        cutNamings = frameAnalyzerConfig?.ExportConfig?.CutsNaming?.Namings;
                        cutTypeNamingType = frameAnalyzerConfig?.ExportConfig?.CutsNaming?.CutNamingType ?? default(CutTypeNamingType);

                        if (CollectionUtils.IsNullOrEmptyIList(cutNamings))
                        {
                            cutNamings = new CutTypeNamingsDefaultProviderBTL().Provide();
                        }
                        else if (!CollectionUtils.IsNullOrEmptyIList(cutNamings))
                        {
                            // The configured list is replaced as a whole only when every entry has
                            // a null or whitespace DefaultName. If even one entry has a name, the
                            // list is kept as given, blank entries included.
                            if (cutNamings.All(x => string.IsNullOrWhiteSpace(x.DefaultName)))
                            {
                                cutNamings = new CutTypeNamingsDefaultProviderBTL().Provide();
                            }
                        }

                        btlTypeNameByCodeProvider = new CutTypeNameByCodeProviderBTL(cutNamings, cutTypeNamingType);
                        break;

                    default:
                        break;
                }
                _cachedData[frameAnalyzerConfig.ExportConfig.GUID] = btlTypeNameByCodeProvider;
            }
            catch
            {
            }
            // Null for non-BTL machine types, or when anything above throws, for example on a null
            // configuration or a null GUID key. A call that throws stores nothing, so the next
            // call tries again.
            return btlTypeNameByCodeProvider;
        }
    }
}
