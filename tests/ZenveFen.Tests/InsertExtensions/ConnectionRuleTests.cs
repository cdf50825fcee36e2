using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.InsertExtensions.Intersections.ConnectionCheckers;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Tests.SortAndCope;

namespace ZenveFen.Tests.InsertExtensions
{
    public class ConnectionRuleTests
    {
        private static Line L(double x0, double y0, double x1, double y1) => Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0));

        [Fact]
        public void ConnectionCheckers_JoinedAsTheFinderJoinsThem_TellATFromAnLCorner_AtTheRightEnd()
        {
            // A 200x300 beam along X, as the host; its checkers wrapped as ConnectionFinderByRule.Initialize wraps them.
            var document = new Document();
            FamilyInstance beam = StandInFraming.Member(document, StandInFraming.FramingType(document, 200, 300), XYZ.Zero, new XYZ(20, 0, 0));
            ElementHost host = ElementHost.GetObjectHost(beam);
            var end = new EndConnectionChecker();
            var lButt = new LButtConnectionChecker(end, host);
            var l = new LConnectionChecker(lButt, end, host);
            var t = new TConnectionChecker(l);
            var tButt = new TButtConnectionChecker(t, lButt, end);
            var lEnd = new EndConnectionLConnectionChecker(l, 1);
            var tButtStart = new TButtStartEndChecker(tButt, 0);

            Line main = L(0, 0, 20, 0), tee = L(8, 0, 8, 12), corner = L(20, 0, 20, 12), nearCorner = L(19, 0, 19, 12);

            // Others ending on the beam: mid-span is a T, at the beam's end an L (within half the section), at its end 1.
            Assert.True(t.HasConnection(main, tee));
            Assert.False(l.HasConnection(main, tee));
            Assert.True(l.HasConnection(main, corner) && lEnd.HasConnection(main, corner));
            Assert.False(t.HasConnection(main, corner));
            Assert.False(l.HasConnection(main, nearCorner));
            Assert.False(new EndConnectionLConnectionChecker(l, 0).HasConnection(main, corner));

            // The beam butting into others: into a side is a T-butt, into an end an L-butt; only at the checked end.
            Assert.True(tButt.HasConnectionForUnjoined(main, L(0, -6, 0, 6), main.GetEndPoint(0), host));
            Assert.False(lButt.HasConnectionForUnjoined(main, L(0, -6, 0, 6), main.GetEndPoint(0), host));
            Assert.True(lButt.HasConnectionForUnjoined(main, L(0, 0, 0, 6), main.GetEndPoint(0), host));
            Assert.False(tButt.HasConnectionForUnjoined(main, L(0, 0, 0, 6), main.GetEndPoint(0), host));
            Assert.True(tButtStart.HasConnectionForUnjoined(main, L(0, -6, 0, 6), main.GetEndPoint(0), host));
            Assert.False(tButtStart.HasConnectionForUnjoined(main, L(20, -6, 20, 6), main.GetEndPoint(1), host));
        }
    }
}
