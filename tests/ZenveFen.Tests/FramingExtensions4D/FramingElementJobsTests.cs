using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.FrameHost;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D
{
    /// <summary>
    /// The framing jobs that work on plain elements (hosts, assemblies, groups, parts, views), as
    /// FramingCore runs them once the licence is granted.
    /// </summary>
    public class FramingElementJobsTests
    {
        private static Wall PlainWall(Document doc, string mark)
        {
            var wall = new Wall { Category = new Category(BuiltInCategory.OST_Walls), Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) };
            wall.AddParameter(new Parameter(BuiltInParameter.ALL_MODEL_MARK, StorageType.String, mark));
            doc.AddElement(wall);
            return wall;
        }

        [Fact]
        public void CreateFrameHostAssemblies_MakesAnAssemblyOfTheSelectedWall_NamedByItsMark()
        {
            var doc = new Document();
            Wall wall = PlainWall(doc, "W1");
            UIApplication uiApp = StandInFraming.OpenWithSelected(doc, wall);

            Result result;
            using (var t = new Transaction(doc, "job"))
            {
                t.Start();
                result = new FrameHostAssemblyCreator(uiApp.ActiveUIDocument).CreateFrameHostAssemblies();
                t.Commit();
            }

            Assert.Equal(Result.Succeeded, result);
            AssemblyInstance assembly = Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>());
            Assert.Equal(new[] { wall.Id }, assembly.GetMemberIds());
            Assert.Equal("W1", assembly.AssemblyTypeName);
        }
    }
}
