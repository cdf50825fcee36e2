using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>A frame kept on its host, as the jobs find it there again.</summary>
    public class FrameStorageTests
    {
        [Fact]
        public void AFrameKeptOnAWall_IsFoundAgainAsTheFrameOfItsLayer_WithItsMembers()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out FamilyInstance plate, out FamilyInstance brace);

            TotalFrame read = Assert.Single(TotalFrameUtils.GetTotalFramesFromElement(new FramingHost(wall), FramedWall.Layer(wall)));
            Assert.Equal(new[] { stud.Id, plate.Id, brace.Id }, read.GetAllFrameBeams(doc).Select(x => x.Id).OrderBy(x => x.IntegerValue));
        }
    }
}
