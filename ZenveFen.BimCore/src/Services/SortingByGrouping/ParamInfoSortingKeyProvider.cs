/*
 * Sorting key that reads a raw value from an element's Revit object and passes it through a
 * formatter, so SorterByGrouping can group and order elements by the formatted value. Name, Guid
 * and Order describe the key, and Order picks the direction used by Sorter.
 */
using Autodesk.Revit.DB;
using System;
using System.Data.SqlClient;

using ZenveFen.Common.Grouping;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.Common.ValueProviders.Implementations.ParameterValues;
using ZenveFen.BimCore.Models.BimElement;

namespace ZenveFen.BimCore.Services.SortingByGrouping
{
    public class ParamInfoSortingKeyProvider : ISortingKeyProvider<IBimElement>
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        public IValueProvider<IBimElement, object> KeyValueProvider { get; set; }
        public string SplitValueCharacter { get; set; }
        public int TakeSplitMember { get; set; } 
        public int NumberOfLetters { get; set; } 
        public IValueProvider<Element, object> KeyValueProviderByElement { get; set; }
            = new EmptyValueProvider<Element, Parameter, object>();
        public IValueProvider<Object, Object> KeyValueFormatter { get; set; }
            = new GenericEmptyValueProvider<Object>();
        /// <summary>
        /// Sorter treats Unspecified like Ascending, since only Descending reverses the order.
        /// </summary>
        public SortOrder Order { get; set; } = SortOrder.Unspecified;

        public ParamInfoSortingKeyProvider(string name, string guid, IValueProvider<Element, object> keyValueProviderByElement, SortOrder order)
        {
            Name = name;
            Guid = guid;
            KeyValueProviderByElement = keyValueProviderByElement;
            Order = order;
        }
        /// <summary>
        /// A null item throws at item.E; the formatter always receives the raw value, even null,
        /// and its result becomes the grouping key.
        /// </summary>
        public object Provide(IBimElement item) 
        {
            var value = KeyValueProviderByElement.Provide(item.E);
            return KeyValueFormatter.Provide(value);
        }
        public override string ToString()
        {
            return Name;
        }
    }
}
