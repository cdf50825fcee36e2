/*
 * Checks how frame elements are filtered for a dimensioning rule, first by structural material. It
 * then checks filtering by a list of parameter rules on the element's type, combined with And or
 * Or and run through SearcherByFilter. Finally it checks that those parameter rules come back
 * unchanged after a configuration is saved to a folder and read from it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Xunit;
using ZenveFen.Common.Filtering.Implementations.FiltersBy;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.Common.Filtering.Model;
using ZenveFen.Common.Model;
using ZenveFen.CommonControls.Filtering.Implementations.FiltersBy;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Factories;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using ZenveFen.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using ZenveFen.Revit.FramingDimensioning.Common.Searching;

namespace ZenveFen.Tests.FramingDimensioning
{
    public class RuleFilteringTests
    {
        [Fact]
        public void StructuralMaterialFilterPassesOnlyFamilyInstancesOfThatMaterial()
        {
            var config = new FilterElementsConfiguration();
            // A new configuration has no material chosen, so the filter counts as off until
            // FilterByStructuralMaterialType is set.
            Assert.False(config.IsFilterActive());

            config.FilterByStructuralMaterialType = (int)StructuralMaterialType.Wood;
            Assert.True(config.IsFilterActive());

            var symbol = new FamilySymbol(new Family());
            Assert.True(config.PassesFilter(new FamilyInstance(symbol) { StructuralMaterialType = StructuralMaterialType.Wood }));
            Assert.False(config.PassesFilter(new FamilyInstance(symbol) { StructuralMaterialType = StructuralMaterialType.Steel }));
            // Only family instances can pass, so a plain element fails whatever its material.
            Assert.False(config.PassesFilter(new Element()));
        }

        [Fact]
        public void TypesFilterOfARuleKeepsTheElementsWhoseTypeMeetsItsCriteria()
        {
            var document = new Document();
            // Puts the type comments and cost on the family symbol rather than the instance, so
            // matching has to look at the element's type.
            Element Stud(string typeComments, string cost)
            {
                var symbol = new FamilySymbol(new Family());
                symbol.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS, StorageType.String, typeComments));
                symbol.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_COST, StorageType.String, cost));
                document.AddElement(symbol);
                var stud = new FamilyInstance(symbol);
                document.AddElement(stud);
                return stud;
            }
            var studs = new[] { Stud("Stud", "1"), Stud("Plate", "1"), Stud("Stud", "2"), Stud("Plate", "3") };
            // The rules pick their filters from this list, in order: type comments, cost, and an
            // empty filter.
            var available = new List<IFilterBy<Element, Parameter, object>>
            {
                ElementFilterByFactory.GetBuiltinParameterFilter(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS, document, StorageType.String, ParameterType.Invalid, true),
                ElementFilterByFactory.GetBuiltinParameterFilter(BuiltInParameter.ALL_MODEL_COST, document, StorageType.String, ParameterType.Invalid, true),
                new EmptyFilterBy<Element, Parameter>(),
            };
            var details = new CommonMeasureDetails();
            // The assertion below relies on details.Filters taking up this FilteringConfig setting
            // and keeping studs 0 and 2, whose type comments are Stud.
            details.FilteringConfig.FilterBy = new DisplayModel("3", "Type Comments");
            details.FilteringConfig.FilterCriteria = "Stud";
            IEnumerable<Element> Found(TypesFilter filter) =>
                new SearcherByFilter(new TypesFilterInstance(filter, available)).Search(studs.Select(s => ElementMeasureTests.Measure(s, new View()))).Select(m => m.Element);

            Assert.Equal(new[] { studs[0], studs[2] }, Found(details.Filters));
            // An empty TypesFilter keeps every element, in the original order.
            Assert.Equal(studs, Found(new TypesFilter()));

            // Turns the second rule into cost equal to 3, with the same criteria kind as the
            // first. With And between the two rules, no stud has both Stud comments and cost 3, so
            // nothing is found even though the third rule is set to Or.
            details.Filters.Filters[1].FilterByGuid = ((int)BuiltInParameter.ALL_MODEL_COST).ToString();
            details.Filters.Filters[1].FilterCriteriaGuid = details.Filters.Filters[0].FilterCriteriaGuid;
            details.Filters.Filters[1].Criteria = "3";
            details.Filters.Filters[2].BooleanOperation = FilterBooleanOperation.Or;
            Assert.Empty(Found(details.Filters));
            // Switching the second rule to Or gives the union: studs 0 and 2 by comments, and stud
            // 3 by cost.
            details.Filters.Filters[1].BooleanOperation = FilterBooleanOperation.Or;
            Assert.Equal(new[] { studs[0], studs[2], studs[3] }, Found(details.Filters));
        }

        [Fact]
        public void TypesFilterOfARule_ReadsBackFromTheSavedConfigurationAsItsThreeRules()
        {
            // A unique temporary folder, removed in finally even when an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            try
            {
                // The default configuration named Filtered; only the first filter of its first
                // rule is changed before saving.
                MeasureConfiguration configuration = new DefaultMeasureConfigurationFactory(new Document()).Create("Filtered");
                TypesFilter saved = configuration.Rules[0].CommonDetails.Filters;
                saved.Filters[0].FilterByGuid = ((int)BuiltInParameter.ALL_MODEL_TYPE_COMMENTS).ToString();
                saved.Filters[0].Criteria = "Stud";
                var repository = new ConfigurationFileRepository<MeasureConfiguration>(folder);
                repository.Save(configuration);

                // Reads the configuration back by name, then compares each rule by its parameter
                // and criteria text.
                TypesFilter read = repository.Get("Filtered").Value.Rules[0].CommonDetails.Filters;

                Assert.Equal(saved.Filters.Select(f => f.FilterByGuid + ";" + f.Criteria), read.Filters.Select(f => f.FilterByGuid + ";" + f.Criteria));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
