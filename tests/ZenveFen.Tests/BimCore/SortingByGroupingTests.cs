/*
 * Checks SorterByGrouping with keys that SortingKeysProviderByParamInfos builds from (ParamInfo,
 * SortOrder) pairs, where SortOrder is the System.Data.SqlClient enum. Each ParamInfo reads its
 * values from a ValueByElement dictionary, and Formatters may map a key's Guid to a formatter
 * whose result is what the sorter groups by. The tests cover natural ordering with nulls, grouping
 * by formatted values while keeping input order, no keys, and a key that fails to read.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.BimCore.Models.BimElement;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.BimCore.Services.SortingByGrouping;
using ZenveFen.Common.ValueProviders.Implementations;
using ZenveFen.Common.ValueProviders.Interfaces;

namespace ZenveFen.Tests.BimCore
{
    /// <summary>
    /// Sorting elements by parameter values: groups by the first key, then within each group by the
    /// next one.
    /// </summary>
    public class SortingByGroupingTests
    {
        /// <summary>
        /// Values live in a dictionary keyed by element; an element without an entry reads as null,
        /// and SetValue always stores the value and reports success.
        /// </summary>
        private class ValueByElement : IValueGeterAndSetter<Element, Parameter, object>
        {
            public Dictionary<Element, object> Values { get; } = new Dictionary<Element, object>();
            public object Provide(Element item) => Values.TryGetValue(item, out var v) ? v : null;
            public bool SetValue(Element item, object value) { Values[item] = value; return true; }
        }

        /// <summary>
        /// Returns the formatter registered for the ParamInfo's Guid, else a
        /// GenericEmptyValueProvider; the first test registers none, so both of its keys take that
        /// branch.
        /// </summary>
        private class Formatters : IValueProvider<ParamInfo, IValueProvider<object, object>>
        {
            public Dictionary<string, Func<object, object>> ByGuid { get; } = new Dictionary<string, Func<object, object>>();
            public IValueProvider<object, object> Provide(ParamInfo item) =>
                ByGuid.TryGetValue(item.Guid, out var f) ? new Formatter(f) : (IValueProvider<object, object>)new GenericEmptyValueProvider<object>();
        }

        private class Formatter : IValueProvider<object, object>
        {
            private readonly Func<object, object> _f;
            public Formatter(Func<object, object> f) { _f = f; }
            public object Provide(object item) => _f(item);
        }

        /// <summary>
        /// Elements named e0, e1 and so on, each wrapped in an ElementAndDocInstance with only E
        /// set.
        /// </summary>
        private static List<IBimElement> Elements(int count) =>
            Enumerable.Range(0, count).Select(i => (IBimElement)new ElementAndDocInstance { E = new Element { Name = "e" + i } }).ToList();

        /// <summary>
        /// Values go to the elements by position; elements past the end of values get no entry and
        /// so read as null. Name and Guid are both the given string, and Guid is what Formatters
        /// looks up.
        /// </summary>
        private static ParamInfo Param(string guid, List<IBimElement> elements, params object[] values)
        {
            var provider = new ValueByElement();
            for (int i = 0; i < values.Length; i++) provider.Values[elements[i].E] = values[i];
            return new ParamInfo { Name = guid, Guid = guid, ParameterProvider = provider };
        }

        /// <summary>
        /// Turns the keys into sorting keys with the formatters, sorts through SorterByGrouping and
        /// unwraps the elements for comparison.
        /// </summary>
        private static IEnumerable<Element> Sort(IEnumerable<IBimElement> items, Formatters formatters, params Tuple<ParamInfo, SortOrder>[] keys) =>
            new SorterByGrouping(new SortingKeysProviderByParamInfos(formatters).Provide(keys).ToList()).Provide(items).Select(x => x.E);

        [Fact]
        public void Provide_GroupsByFirstKeyInNaturalOrder_ThenSortsEachGroupByTheNext()
        {
            var e = Elements(5);
            var level = Param("level", e, "L10", "L2", "L2", null, "L10");
            var mark = Param("mark", e, "A2", "A10", "A2", "C", "A10");

            // Level groups are e3 (null), then L2 with e1 and e2, then L10 with e4 and e0, so L2
            // precedes L10 though it follows it ordinally; descending marks put A10 before A2,
            // giving e1, e2 and then e4, e0.
            var sorted = Sort(e, new Formatters(),
                Tuple.Create(level, SortOrder.Ascending), Tuple.Create(mark, SortOrder.Descending));

            // no level first, then L2 before L10; marks descending inside each level
            Assert.Equal(new[] { e[3].E, e[1].E, e[2].E, e[4].E, e[0].E }, sorted);
        }

        [Fact]
        public void Provide_GroupsByTheFormattedValue_KeepingTheInputOrderInAGroup_AndWithoutKeysSortsNothing()
        {
            var e = Elements(4);
            var mark = Param("mark", e, "B1", "A2", "B0", "A1");
            var formatters = new Formatters();
            // The formatter keeps only the first letter, so the marks B1, A2, B0, A1 group as B,
            // A, B, A.
            formatters.ByGuid["mark"] = v => v.ToString().Substring(0, 1);

            // Group A gives e1 then e3, and group B gives e0 then e2, each in input order even
            // though A1 and B0 would sort first by their full marks.
            Assert.Equal(new[] { e[1].E, e[3].E, e[0].E, e[2].E }, Sort(e, formatters, Tuple.Create(mark, SortOrder.Ascending)));
            // With no keys, the elements come back in input order.
            Assert.Equal(e.Select(x => x.E), Sort(e, formatters));
        }

        [Fact]
        public void Provide_WhenAKeyCannotBeRead_ReturnsTheInputUnsorted()
        {
            var e = Elements(3);
            // e1 has no value, and this formatter calls ToString on what it gets, which on e1's
            // null would throw a NullReferenceException; the sorter then gives back all three in
            // input order rather than a partial sort.
            var mark = Param("mark", e, "B", null, "A");
            var formatters = new Formatters();
            formatters.ByGuid["mark"] = v => v.ToString();

            Assert.Equal(e.Select(x => x.E), Sort(e, formatters, Tuple.Create(mark, SortOrder.Ascending)));
        }
    }
}
