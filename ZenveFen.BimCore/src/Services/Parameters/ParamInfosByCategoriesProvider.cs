/*
 * Gathers the parameter descriptions offered for a set of categories. Provide walks the matching
 * elements in collector order and, for each one, adds its own parameters, then any extra ones,
 * then its type's parameters. The predefined ones are added last. A description is added only when
 * result.Contains finds no equal one already there, so the first occurrence keeps its place and
 * later equal ones are dropped. Each Contains scans the whole list, so cost grows with the square
 * of the number of distinct parameters.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.BimCore.Enums;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CommonControls.Filtering.Implementations.FiltersBy;
using ZenveFen.ElementExtentions;

namespace ZenveFen.BimCore.Services.Parameters
{
    /// <summary>
    /// The parameters found on the elements of some categories in the active document: those of the
    /// elements, of their types and any extra ones, plus the predefined ones; each once, by its Guid.
    /// The elements are those the collector filter and the element filter both let through. A Guid
    /// is the name (a built-in one's enum name), source, shared GUID (else -1) and built-in id, as
    /// the default naming parts name them: "ALL_MODEL_MARK-Instance--1--1001203".
    /// </summary>
    public class ParamInfosByCategoriesProvider : IValueProvider<List<BuiltInCategory>, List<ParamInfo>>
    {
        private readonly DocumentContainer _docH;
        private readonly IValueProvider<List<BuiltInCategory>, ElementFilter> _collectorFilterProvider;
        /// <summary>
        /// May be null, in which case every collected element passes; the extra and predefined
        /// providers may also be null and are then skipped.
        /// </summary>
        private readonly IFilter<Element> _elementsFilter;
        private readonly IElementParametersProvider _extraParametersProvider;
        private readonly IPredefinedParametersProvider _predefinedParametersProvider;

        public ParamInfosByCategoriesProvider(DocumentContainer docH,
            IValueProvider<List<BuiltInCategory>, ElementFilter> collectorFilterProvider,
            IFilter<Element> elementsFilter,
            IElementParametersProvider extraParametersProvider,
            IPredefinedParametersProvider predefinedParametersProvider)
        {
            _docH = docH;
            _collectorFilterProvider = collectorFilterProvider;
            _elementsFilter = elementsFilter;
            _extraParametersProvider = extraParametersProvider;
            _predefinedParametersProvider = predefinedParametersProvider;
        }

        public List<ParamInfo> Provide(List<BuiltInCategory> categories)
        {
            var document = _docH.Doc;
            var result = new List<ParamInfo>();
            // The collector is enumerated lazily, so both the category filter and _elementsFilter
            // run inside the foreach below.
            var elements = new FilteredElementCollector(document)
                .WherePasses(_collectorFilterProvider.Provide(categories))
                .Where(e => _elementsFilter == null || _elementsFilter.Belongs(e));
            foreach (var element in elements)
            {
                AddRange(result, element.GetOrderedParameters(), false);
                AddRange(result, _extraParametersProvider?.Provide(element), false);
                // An element with no type yields null from GetElement, which the null-conditional
                // passes on; AddRange treats that null as an empty sequence.
                AddRange(result, document.GetElement(element.GetTypeId())?.GetOrderedParameters(), true);
            }

            // These come after all collected parameters, so a predefined entry equal to a
            // collected one keeps the collected entry's position.
            foreach (var paramInfo in _predefinedParametersProvider?.Provide() ?? Enumerable.Empty<ParamInfo>())
            {
                if (!result.Contains(paramInfo))
                {
                    result.Add(paramInfo);
                }
            }

            return result;
        }

        /// <summary>
        /// A null parameters sequence adds nothing.
        /// </summary>
        private static void AddRange(List<ParamInfo> result, IEnumerable<Parameter> parameters, bool fromType)
        {
            foreach (var parameter in parameters ?? Enumerable.Empty<Parameter>())
            {
                var paramInfo = Create(parameter, fromType);
                if (!result.Contains(paramInfo))
                {
                    result.Add(paramInfo);
                }
            }
        }

        private static ParamInfo Create(Parameter parameter, bool fromType)
        {
            var name = parameter.Definition.Name;
            // Only built-in parameters have negative ids; -1 marks "not built-in" in BiP, the
            // lookup choice and the Guid.
            var builtIn = parameter.Id.IntegerValue < 0 ? (BuiltInParameter)parameter.Id.IntegerValue : (BuiltInParameter)(-1);
            var source = fromType
                ? (parameter.IsShared ? ParameterSource.TypeShared : ParameterSource.Type)
                : (parameter.IsShared ? ParameterSource.InstanceShared : ParameterSource.Instance);
            // A built-in parameter is read back by its enum, and any other one by its definition
            // name.
            var lookup = builtIn != (BuiltInParameter)(-1)
                ? (System.Func<Element, Parameter>)(e => e.get_Parameter(builtIn))
                : e => e.LookupParameter(name);

            // Worked example: a non-shared instance parameter named "Cost" gives "Cost" +
            // "-Instance-" + "-1" + "-" + "-1", that is "Cost-Instance--1--1".
            return new ParamInfo
            {
                Name = name,
                BiP = builtIn,
                P = parameter,
                ParamStorageType = parameter.StorageType,
                Type = parameter.Definition.ParameterType,
                Source = source,
                Guid = (builtIn != (BuiltInParameter)(-1) ? builtIn.ToString() : name) + "-" + source + "-"
                    + (parameter.IsShared ? parameter.GUID.ToString() : "-1") + "-" + (int)builtIn,
                ParameterProvider = new ZenveFen.CommonControls.Filtering.Implementations.FiltersBy.ParameterValueProvider(lookup, fromType),
            };
        }
    }
}
