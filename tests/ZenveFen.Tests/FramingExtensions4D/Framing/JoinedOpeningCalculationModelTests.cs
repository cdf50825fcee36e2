/*
 * Checks two steps of joined-opening framing. Headers of neighbouring openings merge into one
 * shared header when the vertical gap between those openings lets a header pass. A shared header
 * stored from right to left is shortened back by the lengths added at each frame end. Helpers
 * build vertical side lines at a given x, and horizontal header lines at z = 5 tagged with opening
 * ids.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    public class JoinedOpeningCalculationModelTests
    {
        /// <summary>
        /// A vertical line at x, from z = 0 up to 5, tagged with uid.
        /// </summary>
        private static ItemAndSerializedCurve<string> Side(string uid, double x)
        {
            return new ItemAndSerializedCurve<string>(uid, new SerializableCurve(Line.CreateBound(new XYZ(x, 0, 0), new XYZ(x, 0, 5))));
        }

        /// <summary>
        /// A header line at z = 5 from x = from to x = to, shared at first only by uid.
        /// </summary>
        private static SharedBetweenOpenings<Line> Header(string uid, double from, double to)
        {
            return new SharedBetweenOpenings<Line>(Line.CreateBound(new XYZ(from, 0, 5), new XYZ(to, 0, 5)), new List<string> { uid });
        }

        [Fact]
        public void TouchingHeadersOfOpeningsWhoseGapLetsAHeaderPassBecomeOneSharedHeader()
        {
            // The gap lies between opening A's side at x = 3 and opening B's at x = 3.2, with the
            // common segment at 3.1.
            var gap = new InBetweenVerticalOpeningJoin
            {
                InBetween = new CommonVerticalSegmentsBetweenJoinedOpenings { Left = Side("A", 3), Common = Side("c", 3.1), Right = Side("B", 3.2) },
                // A centre trimmer with no members lets a header pass.
                Config = new JoinedOpeningConfig { Trimmer = { CenterCustom = new CustomTrimmerType { CustomTypeLeft = new CustomTrimmerConnection() } } }
            };
            // Only the in-between joins are supplied; the other arguments are null or zero for
            // this call.
            var model = new JoinedOpeningCalculationModel(null, new List<InBetweenVerticalOpeningJoin> { gap }, null, 0, null);
            // Three headers meeting end to end: A from 0 to 3, B from 3 to 6, C from 6 to 9.
            var lines = new List<SharedBetweenOpenings<Line>> { Header("A", 0, 3), Header("B", 3, 6), Header("C", 6, 9) };

            // The list is changed in place, so the assertions read the same list afterwards.
            model.JoinNeigboursWithTolerance(lines, 0, XYZ.BasisZ, true, StudType.HeaderStud, true, true);

            // A and B share the gap, so their headers join; no gap joins B and C.
            Assert.Equal(2, lines.Count);
            Assert.Equal(new[] { "A", "B" }, lines[0].SharedBetween);
            Assert.Equal(0, lines[0].SharedItem.GetEndPoint(0).X);
            // The merged line runs from A's start at x = 0 to B's end at x = 6 and keeps its place
            // before C.
            Assert.Equal(6, lines[0].SharedItem.GetEndPoint(1).X);
            Assert.Equal(new[] { "C" }, lines[1].SharedBetween);
        }

        [Fact]
        public void ASharedHeaderStoredRightToLeft_IsShortenedBackAtTheEndsItWasLengthenedAt()
        {
            // Lengthened by 1 at the frame's left and 2 at its right, stored running from right to left.
            var segment = new SharedSegmentDatabase.SharedOpeningSegment { Segment = new FrameOpeningSegment { ProfileCurve = new ProfileCurve(Line.CreateBound(new XYZ(10, 0, 5), new XYZ(0, 0, 5))) } };
            var header = new SharedOpeningSegmentWithInBetweens(segment, new List<InBetweenVerticalOpeningJoin>()) { LeftLengthened = 1, RightLengthened = 2 };

            Line original = header.GetOriginalLine(FrameVectors.Create(XYZ.BasisY, XYZ.BasisX, XYZ.BasisZ));

            // The x = 0 end gets LeftLengthened back: 0 + 1 = 1; the x = 10 end gets
            // RightLengthened back: 10 − 2 = 8; the result runs left to right, from 1 to 8.
            Assert.True(original.GetEndPoint(0).IsAlmostEqualTo(new XYZ(1, 0, 5)));
            Assert.True(original.GetEndPoint(1).IsAlmostEqualTo(new XYZ(8, 0, 5)));
        }
    }
}
