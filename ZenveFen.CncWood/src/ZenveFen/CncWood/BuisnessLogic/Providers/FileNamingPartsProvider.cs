/*
 * Gathers the document parameters that naming rules can use and binds them to file-naming and CNC
 * marking rules, and builds the element filters behind the available-filter lists for walls,
 * framing, parts and structural connections. FileNamingPartsProvider queries parameters by
 * category through the wall filter from FiltersProvider, then keeps some of them and sorts them.
 * FileNamingPartsFiller calls it twice at construction, then serves file-naming rules and split-by
 * lookups from those two lists. MarkingConfigNamingPartsFiller collects one parameter list per
 * MarkingUiCategory once, caches it, and rewrites each rule of a MarkingConfigVM from the matching
 * list. Exceptions in the fillers are caught, so the input comes back either unchanged or partly
 * updated.
 */
using System.Linq;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.CncWood.Menu;
using ZenveFen.CncWood.Service.Frame.CncFrameDataProvider;
using ZenveFen.CncWood.Service.Frame.CncFrameDataProvider.Implementations;
using ZenveFen.Common.Filtering.Implementations;
using ZenveFen.Common.Filtering.Implementations.Filters;
using ZenveFen.Common.Filtering.Implementations.Filters.ElementFilters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Revit.FramingDimensioning.DataAccess.Providers;
using ZenveFen.BimCore.Enums;
using ZenveFen.BimCore.Services.ElementFilterProviders;
using ZenveFen.BimCore.Services.Parameters;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.ElementFiltering;
using ZenveFen.Utilities.Comparers;
using Autodesk.Revit.DB;

using FormatException = System.FormatException;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using System.Collections.Generic;
using System;

namespace ZenveFen.CncWood.BuisnessLogic.Providers
{
    public static class FileNamingPartsProvider
    {
        /// <summary>
        /// Builds the parameter list for naming. Project information is added to the saw host
        /// categories when asked, and the parameters of those categories are queried through the
        /// wall filter. The list is then reduced and ordered as described below, and the None entry
        /// is optionally put in front.
        /// </summary>
        public static List<ParamInfo> CollectFileNamingTextParameters(DocumentContainer docH, bool includeProjectInformation, bool addNoneParameter)
        {
            // Starts from the host categories returned for false; project information is appended
            // to this list, so its parameters join the result.
            var categories = CreateMenu.AvailableHostCategoriesBySaw(false);
            if (includeProjectInformation)
            {
                categories.Add(BuiltInCategory.OST_ProjectInformation);
            }

            var categoryParameterAvailabilityProvider = new CategoryNotTypeElementsFilterProvider(false);
            // Keeps text parameters, the two built-in parameters given by numeric id, and
            // element-id parameters that MaterialsProvider reports as materials; all others are
            // dropped. Sorting groups entries by the integer value of Source, then orders names
            // within each group with the comparer. The null-conditional makes the whole chain null
            // when Provide returns null.
            var paramInfos = new ParamInfosByCategoriesProvider(docH, categoryParameterAvailabilityProvider, FiltersProvider.ConstructWallFilter(), null, null)
                .Provide(categories)?
                .Where(x => x.Type == ParameterType.Text || x.BiP == (BuiltInParameter)(-1002100) || x.BiP == (BuiltInParameter)(-1140362) || (x.ParamStorageType == StorageType.ElementId && MaterialsProvider.IsElementMaterial(x)))
                .OrderBy(x => (int)x.Source)
                .ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();

            if (addNoneParameter)
            {
                // The None entry goes in at index 0, ahead of the sorted parameters, so
                // FindSplitByParameter can find it by its Guid.
                paramInfos.Insert(0, CreateNoneParamInfo());
            }
            return paramInfos;
        }

        /// <summary>
        /// Makes a fresh placeholder on each call, with a localized name, a fixed Guid and Instance
        /// source. Because each instance is new, code has to match it by Guid rather than by
        /// reference.
        /// </summary>
        public static ParamInfo CreateNoneParamInfo()
        {
            return new ParamInfo { Name = Ac.Mui.Localization.GetString("labelNone", "None"), Guid = "991A5130-B7CD-4786-A564-9889F85808DD", Source = ParameterSource.Instance };
        }
    }

    /// <summary>
    /// Holds two parameter lists for one document. FileNamingParams includes project information
    /// and has no None entry. SplitToFilesParams leaves out project information and starts with
    /// None.
    /// </summary>
    public class FileNamingPartsFiller
    {
        private DocumentContainer _docH;
        public List<ParamInfo> FileNamingParams { get; set; }
        public List<ParamInfo> SplitToFilesParams { get; set; }
        public FileNamingPartsFiller(DocumentContainer docH)
        {
            _docH = docH;
            // Both lists are queried here, so this instance keeps the parameters found at
            // construction unless the properties are reassigned.
            FileNamingParams = FileNamingPartsProvider.CollectFileNamingTextParameters(_docH, true, false);
            SplitToFilesParams = FileNamingPartsProvider.CollectFileNamingTextParameters(_docH, false, true);
        }

        /// <summary>
        /// Returns the rule with its naming parts bound to FileNamingParams, preferring the two
        /// listed keys. It passes false as the last argument, where the marking rules pass true.
        /// Any exception is swallowed and the rule comes back as it was passed in.
        /// </summary>
        public NamingRuleByParameter FillFileNamingParts(NamingRuleByParameter rule)
        {
            try
            {
                rule = NamingRuleByParameter.AssignNamingPartParamInfo(rule, FileNamingParams, new List<string> { "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" }, null, false);
            }
            catch (Exception) { }
            return rule;
        }

        /// <summary>
        /// Looks up a split parameter by Guid. Example: passing the None Guid finds the None entry
        /// at index 0 of SplitToFilesParams. An unknown Guid, or a null list whose Find throws
        /// inside the try, yields a new None entry, so the result is never null.
        /// </summary>
        public ParamInfo FindSplitByParameter(string paramGuid)
        {
            try
            {
                var param = SplitToFilesParams.Find(x => x.Guid == paramGuid);
                if (param != null) return param;
            }
            catch (Exception) {}
            return FileNamingPartsProvider.CreateNoneParamInfo();
        }
    }

    /// <summary>
    /// Pairs a category list with an element filter and asks
    /// AvailableFiltersByParamInfoFromCategoriesProvider for the filters that can be applied to
    /// those elements; each call builds new filter objects.
    /// </summary>
    public static class FiltersProvider
    {
        public static List<IFilterBy<Element, Parameter, object>> CollectWallAvailableFilters(DocumentContainer docH)
        {
            var cat = new List<BuiltInCategory> { BuiltInCategory.OST_Walls };
            var categoryParameterAvailabilityProvider = new CategoryNotTypeElementsFilterProvider(false);
            return new AvailableFiltersByParamInfoFromCategoriesProvider(docH, categoryParameterAvailabilityProvider, ConstructWallFilter())
                .Provide(cat);
        }

        /// <summary>
        /// Wraps a composite holding a DistinctElementFilter in a MultiCompositeElementFilter, and
        /// the cast is how the outer filter's Filters list is reached. The same filter also limits
        /// the parameter query in CollectFileNamingTextParameters.
        /// </summary>
        public static IFilter<Element> ConstructWallFilter()
        {
            ICompositionFilter<Element> wallFilter = new CompositeElementAndFilter<Element>();
            wallFilter.Filters.Add(new DistinctElementFilter());
            var idsFilter = new MultiCompositeElementFilter();
            ((IMultiCompositionFilter<Element>)idsFilter).Filters.Add(wallFilter);
            return idsFilter;
        }

        /// <summary>
        /// Covers structural framing and columns, using the beam filter from
        /// FramingAvailableFiltersCollector built according to includeDistinctFilter.
        /// </summary>
        public static List<IFilterBy<Element, Parameter, object>> CollectFrameElementAvailableFilters(DocumentContainer docH, bool includeDistinctFilter)
        {
            var cat = new List<BuiltInCategory> { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_Columns };
            var categoryParameterAvailabilityProvider = new CategoryNotTypeElementsFilterProvider(false);
            return new AvailableFiltersByParamInfoFromCategoriesProvider(docH, categoryParameterAvailabilityProvider, FramingAvailableFiltersCollector.ConstructCncWoodBeamsFilter(includeDistinctFilter))
                .Provide(cat);
        }

        /// <summary>
        /// Offers parts with an EmptyFilter, while CollectFrameCltPanelsAvailableFilters uses the
        /// same category with a selection filter built from docH.
        /// </summary>
        public static List<IFilterBy<Element, Parameter, object>> CollectFramePartAvailableFilters(DocumentContainer docH, bool includeDistinctFilter)
        {
            var cat = new List<BuiltInCategory> { BuiltInCategory.OST_Parts };
            var categoryParameterAvailabilityProvider = new CategoryNotTypeElementsFilterProvider(false);
            return new AvailableFiltersByParamInfoFromCategoriesProvider(docH, categoryParameterAvailabilityProvider, new EmptyFilter<Element>())
                .Provide(cat);
        }

        public static List<IFilterBy<Element, Parameter, object>> CollectFrameCltPanelsAvailableFilters(DocumentContainer docH, bool includeDistinctFilter)
        {
            var cat = new List<BuiltInCategory> { BuiltInCategory.OST_Parts };
            var categoryParameterAvailabilityProvider = new CategoryNotTypeElementsFilterProvider(false);
            return new AvailableFiltersByParamInfoFromCategoriesProvider(docH, categoryParameterAvailabilityProvider, SelectedPartDataProvider.ConstructSelectionFilter(docH, includeDistinctFilter))
                .Provide(cat);
        }

        public static List<IFilterBy<Element, Parameter, object>> CollectFrameDetailsAvailableFilters(DocumentContainer docH)
        {
            var cat = new List<BuiltInCategory> { BuiltInCategory.OST_StructConnections };
            var categoryParameterAvailabilityProvider = new CategoryNotTypeElementsFilterProvider(false);
            return new AvailableFiltersByParamInfoFromCategoriesProvider(docH, categoryParameterAvailabilityProvider, ConstructWoodenDetailsFilter())
                .Provide(cat);
        }

        /// <summary>
        /// Uses the same nesting as ConstructWallFilter, but the inner composite also takes every
        /// filter from ConstructMainStructuralConnectionsFilter after the distinct filter.
        /// </summary>
        public static IFilter<Element> ConstructWoodenDetailsFilter()
        {
            ICompositionFilter<Element> detailsFilter = new CompositeElementAndFilter<Element>();
            detailsFilter.Filters.Add(new DistinctElementFilter());
            detailsFilter.Filters.AddRange(StructuralConnectionsForFrameLayerProviderFactory.ConstructMainStructuralConnectionsFilter());
            var idsFilter = new MultiCompositeElementFilter();
            ((IMultiCompositionFilter<Element>)idsFilter).Filters.Add(detailsFilter);
            return idsFilter;
        }
    }

    /// <summary>
    /// Caches the per-category parameter lists for this document in _namingPartsByCategories on the
    /// first fill and reuses them for every later MarkingConfigVM.
    /// </summary>
    public class MarkingConfigNamingPartsFiller
    {
        private DocumentContainer _docH;
        private Dictionary<MarkingUiCategory, List<ParamInfo>> _namingPartsByCategories;

        public MarkingConfigNamingPartsFiller(DocumentContainer docH)
        {
            _docH = docH;
        }

        public void FillMarkingConfigNamingParts(MarkingConfigVM markingConfig)
        {
            try
            {
                // Collection runs only while the cache is null. A dictionary left partial by a
                // failed collection is still non-null, so it is kept and never collected again.
                if (_namingPartsByCategories == null) _namingPartsByCategories = CollectNamingPartsByCategories();
                if (_namingPartsByCategories != null) AssignNamingPartParamInfo(markingConfig, _namingPartsByCategories);
            }
            catch (Exception) {}
        }

        /// <summary>
        /// Rebinds each naming rule of the config to the list for its category, with one block per
        /// key present; a missing key leaves that block's rules untouched. Every call passes true
        /// as the last argument. The whole body shares one try, so an exception stops the remaining
        /// assignments while those already made stay in place.
        /// </summary>
        public void AssignNamingPartParamInfo(MarkingConfigVM markingConfig, Dictionary<MarkingUiCategory, List<ParamInfo>> namingPartsByCategories)
        {
            try
            {
                // Frame rules get a default configuration when absent, so the HostFrame block has
                // rules to update.
                if (markingConfig.FrameMarkingRules == null) markingConfig.FrameMarkingRules = CNCMarkingRuleByParameters.CreateDefaultFrameNamigConfiguration();
                if (namingPartsByCategories?.ContainsKey(MarkingUiCategory.HostFrame) == true)
                {
                    markingConfig.FrameMarkingRules.FrameNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.FrameMarkingRules.FrameNamingRule, namingPartsByCategories[MarkingUiCategory.HostFrame], new List<string> { "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" }, null, true);
                    markingConfig.FrameMarkingRules.MarkNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.FrameMarkingRules.MarkNamingRule, namingPartsByCategories[MarkingUiCategory.HostFrame], new List<string> { "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" }, null, true);
                    markingConfig.FrameMarkingRules.ComponentNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.FrameMarkingRules.ComponentNamingRule, namingPartsByCategories[MarkingUiCategory.HostFrame], new List<string> { "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" }, null, true);
                    // Material rules pass the list holding "material" as the fourth argument; for
                    // frames the list of preferred keys is null.
                    markingConfig.FrameMarkingRules.MaterialNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.FrameMarkingRules.MaterialNamingRule, namingPartsByCategories[MarkingUiCategory.HostFrame], null, new List<string> { "material" }, true);
                }
                if (namingPartsByCategories?.ContainsKey(MarkingUiCategory.StructuralFraming) == true)
                {
                    // Plates and studs both draw on the StructuralFraming list and receive the
                    // same keys for each rule.
                    markingConfig.PlatesMarkingRules.MaterialNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.PlatesMarkingRules.MaterialNamingRule, namingPartsByCategories[MarkingUiCategory.StructuralFraming], new List<string> { "STRUCTURAL_MATERIAL_PARAM-Type--1--1005500" }, new List<string> { "material" }, true);
                    markingConfig.PlatesMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.PlatesMarkingRules.MemberTypeIdNamingRule, namingPartsByCategories[MarkingUiCategory.StructuralFraming], new List<string> { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" }, null, true);
                    markingConfig.PlatesMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.PlatesMarkingRules.MemberTypeNamingRule, namingPartsByCategories[MarkingUiCategory.StructuralFraming], new List<string> { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" }, null, true);

                    markingConfig.StudsMarkingRules.MaterialNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.StudsMarkingRules.MaterialNamingRule, namingPartsByCategories[MarkingUiCategory.StructuralFraming], new List<string> { "STRUCTURAL_MATERIAL_PARAM-Type--1--1005500" }, new List<string> { "material" }, true);
                    markingConfig.StudsMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.StudsMarkingRules.MemberTypeIdNamingRule, namingPartsByCategories[MarkingUiCategory.StructuralFraming], new List<string> { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" }, null, true);
                    markingConfig.StudsMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.StudsMarkingRules.MemberTypeNamingRule, namingPartsByCategories[MarkingUiCategory.StructuralFraming], new List<string> { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" }, null, true);
                }
                if (namingPartsByCategories?.ContainsKey(MarkingUiCategory.StructuralFramingDetails) == true)
                {
                    // Wooden details rules draw on the StructuralFramingDetails list.
                    markingConfig.WoodenDetailsMarkingRules.MaterialNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.WoodenDetailsMarkingRules.MaterialNamingRule, namingPartsByCategories[MarkingUiCategory.StructuralFramingDetails], new List<string> { "STRUCTURAL_MATERIAL_PARAM-Type--1--1005500" }, new List<string> { "material" }, true);
                    markingConfig.WoodenDetailsMarkingRules.MemberTypeIdNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.WoodenDetailsMarkingRules.MemberTypeIdNamingRule, namingPartsByCategories[MarkingUiCategory.StructuralFramingDetails], new List<string> { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203" }, null, true);
                    markingConfig.WoodenDetailsMarkingRules.MemberTypeNamingRule = NamingRuleByParameter.AssignNamingPartParamInfo(markingConfig.WoodenDetailsMarkingRules.MemberTypeNamingRule, namingPartsByCategories[MarkingUiCategory.StructuralFramingDetails], new List<string> { "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1", "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1", "DOOR_NUMBER-Instance--1--1001203", "ALL_MODEL_MARK-Instance--1--1001203" }, null, true);
                }
            }
            catch (Exception) {}
        }

        /// <summary>
        /// Builds the dictionary in the order HostFrame, StructuralFraming,
        /// StructuralFramingDetails. Example: if the second collector throws, the catch returns a
        /// dictionary holding only HostFrame, and AssignNamingPartParamInfo then updates only the
        /// frame rules.
        /// </summary>
        public Dictionary<MarkingUiCategory, List<ParamInfo>> CollectNamingPartsByCategories()
        {
            var dictionary = new Dictionary<MarkingUiCategory, List<ParamInfo>>();
            try
            {
                dictionary.Add(MarkingUiCategory.HostFrame, NamingPartsProvider.CollectFramesTextParameters(_docH));
                dictionary.Add(MarkingUiCategory.StructuralFraming, MaterialsProvider.CollectStructuralFramingTextAndMaterialParameters(_docH));
                dictionary.Add(MarkingUiCategory.StructuralFramingDetails, MaterialsProvider.CollectStructuralDetailsTextAndMaterialParameters(_docH));
            }
            catch (Exception) { }
            return dictionary;
        }
    }
}
