using System.Linq;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.FramingExtensions4D.Split
{
    public class NoggingSplitTests
    {
        /// <summary>
        /// Split Nogging keeps the split on the frame's nogging manager; every later update of the
        /// frame reads it back as stored and cuts the nogging again (NoggingsUpdater). The job's own
        /// update reaches WPF types (the framing configuration), so the cut is made here as it makes it.
        /// </summary>
        [Fact]
        public void ANoggingSplitAtAStud_AsTheFrameStoresIt_StillCutsTheNoggingAtTheStud()
        {
            var doc = new Document();
            Wall wall = FramedWall.Create(doc, out FamilyInstance stud, out _, out _);
            var host = new FramingHost(wall);
            TotalFrame frame = WallAndFrames.Get(wall).Frames[0];
            frame.CommonWallFrameInfo.StartToEndDirection = new ZenveFen.Revit.Extentions.Serialization.XYZ(XYZ.BasisX);
            FamilyInstance nogging = StandInFraming.Member(doc, stud.Symbol, new XYZ(0, 0, 4), new XYZ(10, 0, 4));
            var segment = new HorizontalFrameSegment(Line.CreateBound(new XYZ(0, 0, 4), new XYZ(10, 0, 4)), 1, FrameSide.Left);
            segment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(nogging));
            frame.NoggingManager = new NoggingsManager();
            frame.NoggingManager.Noggings.Add(segment);
            new NoggingSplitManager().Split(host, frame, stud, new[] { nogging }.ToList());

            // The splits as the frame stores them; its nogging settings hold WPF types, so the whole manager can't be written here.
            frame.NoggingManager.Splits = ObjectCopier.CloneXML(frame.NoggingManager.Splits);
            SplitNoggingUtils.CalculateSplits(doc, host, frame.NoggingManager, XYZ.BasisX);

            FramingBeam beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[0];
            Assert.Equal(new[] { 2.0, 8.0 }, beam.SplittedBeams.Select(x => x.LocationCurve.GetLine().Length));
        }
    }
}
