using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CommonControls.Filtering.Implementations.FiltersBy;
using ZenveFen.ElementExtentions;

namespace ZenveFen.BimCore.Services.Parameters
{
    /// <summary>
    /// Makes a filter by each parameter: known by the parameter's Guid, named with its source, and
    /// reading the value the way the parameter info reads it.
    /// </summary>
    public class AvailableFiltersByParamInfoProvider : IValueProvider<IEnumerable<ParamInfo>, IEnumerable<IFilterBy<Element, Parameter, object>>>
    {
        private readonly DocumentContainer _docH;

        public AvailableFiltersByParamInfoProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IEnumerable<IFilterBy<Element, Parameter, object>> Provide(IEnumerable<ParamInfo> paramInfos)
        {
            return paramInfos
                .Where(p => p.ParameterProvider != null)
                .Select(p => (IFilterBy<Element, Parameter, object>)new ParameterFilterBy(p.Guid, p.NameSource, p.ParameterProvider));
        }
    }
}
