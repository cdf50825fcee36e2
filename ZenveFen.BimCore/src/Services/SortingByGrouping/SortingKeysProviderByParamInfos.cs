/*
 * Builds the sort keys for SorterByGrouping from pairs of ParamInfo and sort order, giving each
 * key the ParamInfo's name, guid and element value provider, plus a formatter chosen per
 * ParamInfo.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.Grouping;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.BimCore.Utils;
using ZenveFen.BimCore.Models.BimElement;

namespace ZenveFen.BimCore.Services.SortingByGrouping
{
    public class SortingKeysProviderByParamInfos
    {
        private IValueProvider<ParamInfo, IValueProvider<Object, Object>> _keyValueFormatterProvider;

        public SortingKeysProviderByParamInfos(IValueProvider<ParamInfo, IValueProvider<Object, Object>> keyValueFormatterProvider)
        {
           _keyValueFormatterProvider = keyValueFormatterProvider;
        }
            
        public IEnumerable<ISortingKeyProvider<IBimElement>> Provide(IEnumerable<Tuple<ParamInfo, SortOrder>> parameters)
        {
            // A null or empty list yields one empty key provider instead of none, so a chain built
            // from the result has a first sorter.
            if (parameters?.Any() == true)
            {
                // The input is enumerated twice, once by Any and once by this loop.
                foreach (var x in parameters)
                {
                    yield return new ParamInfoSortingKeyProvider(x.Item1.NameSource, x.Item1.Guid, x.Item1.ParameterProvider, x.Item2)
                    {
                        KeyValueFormatter = _keyValueFormatterProvider.Provide(x.Item1),
                    };
                }
            }
            else
            {
                yield return new EmptyGenericSortingKeyProvider<IBimElement>();
            }
        }
    }
}
