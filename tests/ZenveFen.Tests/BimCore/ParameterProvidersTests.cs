/*
 * Checks the order and sources of the ParamInfos that ElementsParametersInfoProviderLazy gives,
 * built from instance, type and family parameter providers and a flag for host parameters. Each
 * test places stub elements and their parameters in a Document through Add, wraps an element in
 * ElementAndDocInstance and runs a fresh provider. It then compares the result as (parameter,
 * source) pairs, which ParamInfoBySource makes possible by copying only those two fields.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.BimCore.Enums;
using ZenveFen.BimCore.Models.BimElement;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.BimCore.Services.Parameters;

namespace ZenveFen.Tests.BimCore
{
    /// <summary>
    /// The ParamInfos of elements: instance, type, family and host parameters, each with its source.
    /// </summary>
    public class ParameterProvidersTests
    {
        /// <summary>
        /// Copies only the parameter and its source into the ParamInfo, so the tests see exactly
        /// which parameters were offered and from where, with nothing else to compare.
        /// </summary>
        private class ParamInfoBySource : IParamInfoProvider
        {
            public ParamInfo Provide(ParamInfoProviderArgs args) => new ParamInfo { P = args.P, Source = args.Source };
        }

        /// <summary>
        /// With addHostParameters true, the host's instance and type parameters are appended after
        /// the family's, as the second assertion of the first test shows.
        /// </summary>
        private static ElementsParametersInfoProviderLazy NewProvider(bool addHostParameters) =>
            new ElementsParametersInfoProviderLazy(new ParamInfoBySource(), new ElementInstanceParametersProvider(),
                new ElementTypeParametersProvider(), new FamilyParametersProvider(), addHostParameters);

        /// <summary>
        /// Adds the element to the document, then attaches the parameters in the order given; the
        /// expected lists below depend on that order.
        /// </summary>
        private static T Add<T>(Document doc, T element, params Parameter[] parameters) where T : Element
        {
            doc.AddElement(element);
            foreach (var p in parameters) element.AddParameter(p);
            return element;
        }

        /// <summary>
        /// A string parameter identified by a built-in id rather than by a name; the first test
        /// expects such parameters ahead of the named ones.
        /// </summary>
        private static Parameter Builtin(int id) => new Parameter((BuiltInParameter)id, StorageType.String);

        [Fact]
        public void Provide_FamilyInstance_GivesEachSourceInOrder_BuiltInsFirst_NoValueLessOnes()
        {
            var doc = new Document();
            var familyName = Builtin(-1001550);
            var family = Add(doc, new Family(), new Parameter("Other", StorageType.String), familyName);
            var width = new Parameter("Width", StorageType.Double);
            var typeName = Builtin(-1002002);
            // Spacer, like Hidden on the instance, has StorageType.None and holds no value, so
            // neither appears in the expected lists.
            var symbol = Add(doc, new FamilySymbol(family), width, new Parameter("Spacer", StorageType.None), typeName);
            var hostType = Add(doc, new ElementType(), new Parameter("Fire Rating", StorageType.String));
            var mark = new Parameter("Mark", StorageType.String);
            var host = Add(doc, new Element { TypeId = hostType.Id }, mark);
            var comments = new Parameter("Comments", StorageType.String);
            var category = Builtin(-1140362);
            var instance = Add(doc, new FamilyInstance(symbol) { Host = host }, comments, new Parameter("Hidden", StorageType.None), category);

            var withoutHost = NewProvider(false).Provide(new IBimElement[] { new ElementAndDocInstance { E = instance } })
                .Select(x => (x.P, x.Source)).ToList();
            var withHost = NewProvider(true).Provide(new IBimElement[] { new ElementAndDocInstance { E = instance } })
                .Select(x => (x.P, x.Source)).ToList();

            // Each level lists its built-in parameter first and then all its parameters in order,
            // so the built-in appears twice, as category does for the instance; of the family,
            // only its built-in familyName appears, not Other.
            var expected = new List<(Parameter, ParameterSource)>
            {
                (category, ParameterSource.Instance), (comments, ParameterSource.Instance), (category, ParameterSource.Instance),
                (typeName, ParameterSource.Type), (width, ParameterSource.Type), (typeName, ParameterSource.Type),
                (familyName, ParameterSource.Family),
            };
            Assert.Equal(expected, withoutHost);
            // The host adds its Mark as HostInstance and then its type's one parameter, Fire
            // Rating, as HostType.
            expected.Add((mark, ParameterSource.HostInstance));
            expected.Add((hostType.GetOrderedParameters()[0], ParameterSource.HostType));
            Assert.Equal(expected, withHost);
        }

        [Fact]
        public void Provide_SkipsNullsAndEmptyItems_AndReadsNoTypeOrFamilyOfAPlainElement()
        {
            var doc = new Document();
            var comments = new Parameter("Comments", StorageType.String);
            var plain = Add(doc, new Element(), comments);

            // The null item and the ElementAndDocInstance with no E are skipped, and the plain
            // Element, with no type set, gives only its instance parameter even with host
            // parameters on.
            var infos = NewProvider(true).Provide(new IBimElement[] { null, new ElementAndDocInstance(), new ElementAndDocInstance { E = plain } });

            Assert.Equal(new[] { (comments, ParameterSource.Instance) }, infos.Select(x => (x.P, x.Source)));
            // A null list gives an empty result rather than an exception.
            Assert.Empty(NewProvider(true).Provide(null));
        }
    }
}
