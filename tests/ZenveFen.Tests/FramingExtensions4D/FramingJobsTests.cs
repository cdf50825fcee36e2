using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D
{
    /// <summary>
    /// The framing jobs as FramingCore runs them once the licence is granted.
    /// </summary>
    public class FramingJobsTests
    {
        [Fact]
        public void DisassembleAnyAssembly_TakesTheSelectedAssemblyApart_AndKeepsItsMembers()
        {
            var doc = new Document();
            FamilySymbol type = StandInFraming.FramingType(doc, 45, 145);
            FamilyInstance a = StandInFraming.Member(doc, type, XYZ.Zero, new XYZ(10, 0, 0));
            FamilyInstance b = StandInFraming.Member(doc, type, new XYZ(0, 2, 0), new XYZ(10, 2, 0));
            AssemblyInstance assembly;
            using (var t = new Transaction(doc, "assembly"))
            {
                t.Start();
                assembly = AssemblyInstance.Create(doc, new List<ElementId> { a.Id, b.Id }, a.Category.Id);
                t.Commit();
            }
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, assembly);

            Result result = new AssemblyDissassembler(uiApp.ActiveUIDocument).PrompToDisassembleAnyAssembly();

            Assert.Equal(Result.Succeeded, result);
            Assert.Null(doc.GetElement(assembly.Id));
            Assert.Same(a, doc.GetElement(a.Id));
            Assert.Same(b, doc.GetElement(b.Id));
        }
    }
}
