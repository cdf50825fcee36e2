/*
 * Checks how TypesChecker resolves a configured beam type against a BeamTypesCahce. It matches by
 * family and type name in any material, else falls back to a type of the same family. When a
 * TypesFilter is given, it looks only among types whose parameters meet the filter. The found
 * type's id and a found flag are written back into the CommonTypeInfoBase passed in.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Xunit;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Tests.FramingExtensions4D
{
    public class TypesCheckerTests
    {
        [Fact]
        public void AConfiguredBeamTypeIsFoundInTheCacheByNameInAnyMaterialElseByItsFamily()
        {
            var doc = new Document();
            var family = new Family { Name = "Stud" };
            doc.AddElement(family);
            var wood = new FamilySymbol(family) { Name = "45x145" };
            doc.AddElement(wood);
            var cache = new BeamTypesCahce();
            cache.Add(wood, StructuralMaterialType.Wood);
            // A null filter is passed, so no parameter criteria narrow the cached candidates.
            var checker = new TypesChecker(null);

            // Asked under steel with an id of another project: found under wood by family and type name.
            var sameName = new CommonTypeInfoBase { TypeUID = "other", TypeFamilyName = "Stud", TypeName = "45x145" };
            // Steel is asked for but only a wood type is cached, so the match crosses materials.
            // The stored id "other" matches no element in the document.
            Assert.Same(wood, checker.FindAndSetType(cache, StructuralMaterialType.Steel, sameName));
            // The info passed in is updated in place: its id becomes the found type's UniqueId.
            Assert.Equal(wood.UniqueId, sameName.TypeUID);
            Assert.True(sameName.IsTypeFoundInCurrentProject);

            // A type name the project lacks: a type of the same family stands in, and the stored one is kept aside.
            var otherName = new CommonTypeInfoBase { TypeUID = "other", TypeFamilyName = "Stud", TypeName = "45x195" };
            // No cached type is named 45x195, so the only type of family Stud is returned in its
            // place.
            Assert.Same(wood, checker.FindAndSetType(cache, StructuralMaterialType.Wood, otherName));
            Assert.Equal(wood.UniqueId, otherName.TypeUID);
            Assert.False(otherName.IsTypeFoundInCurrentProject);
            // The names that failed to match are kept in OriginallyNotFoundInProject, so the
            // configured type is still on record after the id is overwritten.
            Assert.Equal("45x195", otherName.OriginallyNotFoundInProject.TypeName);
        }

        [Fact]
        public void AConfiguredBeamTypeIsFoundAmongTheTypesThatTheTypesFilterAllowsByTheirOwnParameter()
        {
            var doc = new Document();
            var family = new Family { Name = "Stud" };
            doc.AddElement(family);
            var wood = new FamilySymbol(family) { Name = "45x145" };
            doc.AddElement(wood);
            // The type carries a string parameter Grade holding C24, which the filter below tests.
            wood.AddParameter(new Parameter("Grade", StorageType.String, "C24"));
            var cache = new BeamTypesCahce();
            cache.Add(wood, StructuralMaterialType.Wood);
            var filter = new TypesFilter();
            // The filter's first slot names the parameter Grade in FilterByGuid and compares it
            // with the criteria C24.
            filter.Filters[0] = new PersistedFilterWithBooleanOperation { FilterByGuid = "Grade", FilterCriteriaGuid = "3f0c6a52-8e1d-4b7a-9c61-2d5e8f4a7b10", Criteria = "C24" };

            var typeInfo = new CommonTypeInfoBase { TypeUID = wood.UniqueId, TypeFamilyName = "Stud", TypeName = "45x145" };
            // The wood type passes the filter, so the same instance comes back.
            Assert.Same(wood, new TypesChecker(filter).FindAndSetType(cache, StructuralMaterialType.Wood, typeInfo));
        }
    }
}
