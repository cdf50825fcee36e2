/*
 * Checks that IsAssemblyTypeNameUnocuppied reports a name as taken only when an assembly type
 * already has it, comparing names case for case.
 */
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;

namespace ZenveFen.Tests.FramingExtensions4D.Assembly
{
    public class AssemblyTypeNameUtilsTests
    {
        [Fact]
        public void IsAssemblyTypeNameUnocuppied_IsFalseOnlyForANameAnAssemblyTypeHas()
        {
            var doc = new Document("Model");
            doc.AddElement(new AssemblyType { Name = "W-01" });
            doc.AddElement(new ViewSchedule { Name = "W-02" });

            // W-01 belongs to an assembly type and W-02 only to a schedule. w-01 differs from W-01
            // in case, so only W-01 is taken.
            Assert.False(doc.IsAssemblyTypeNameUnocuppied("W-01"));
            Assert.True(doc.IsAssemblyTypeNameUnocuppied("W-02"));
            Assert.True(doc.IsAssemblyTypeNameUnocuppied("w-01"));
        }
    }
}
