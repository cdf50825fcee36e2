/*
 * Tests each coping command by calling its entry method directly on a document built for each test
 * instance. Every test starts from a 200 x 300 mm main member along X from the origin to 20 ft and
 * adds the members it needs. It then starts a timer that answers the coping distance dialog with
 * 25 mm once it shows, selects elements through OpenWithSelected and runs the command. The
 * assertions read coping ids, the start and end cutbacks, which are negative by the length an end
 * was extended, and the distance parameter, all in feet through Mm. Tests that need existing
 * copings or distances set them first inside InTransaction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Ac.Mui;
using Xunit;
using ZenveFen.Revit.Extentions.Common.Controls;
using ZenveFen.Revit.SortAndCope.ExternalCommands;
using static ZenveFen.Tests.SortAndCope.StandInFraming;

namespace ZenveFen.Tests.SortAndCope
{
    /// <summary>
    /// Each coping action as Core runs it once the licence is granted, on a stand-in document with
    /// the members selected and the dialog answered.
    /// </summary>
    public class CopingActionsTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so this document and the main member below belong
        /// to a single test.
        /// </summary>
        private readonly Document document = new Document();
        private readonly FamilySymbol type;
        private readonly FamilyInstance main;

        public CopingActionsTests()
        {
            // b = 200 and h = 300 mm; half of b, 100 mm, is the extension expected wherever a
            // member ends on one of this type.
            type = FramingType(document, 200, 300);
            main = Member(document, type, XYZ.Zero, new XYZ(20, 0, 0));
        }

        /// <summary>
        /// Reads a distance in feet; the tests check different commands against different built-in
        /// parameters, so each passes the one it expects.
        /// </summary>
        private static double CopingDistance(FamilyInstance member, BuiltInParameter parameter = BuiltInParameter.STRUCTURAL_COPING_DISTANCE) =>
            member.get_Parameter(parameter).AsDouble();

        /// <summary>A member deeper than the main one, starting on its line, so that the main one's edges run through it.</summary>
        private FamilyInstance DeepJoist() => Member(document, FramingType(document, 100, 400), new XYZ(8, 0, 0), new XYZ(8, 12, 0));

        [Fact]
        public void CopingAlong_ExtendsAndCopesTheMembersEndingOnTheSelectedOne()
        {
            // The joist ends at (8, 0) on main's line, so its end rather than its start is
            // extended, by 100 mm, half main's 200 mm width.
            FamilyInstance joist = Member(document, type, new XYZ(8, 12, 0), new XYZ(8, 0, 0));
            AnswerCopingDistance("25");

            Result result = ExternalCommandCopingAlong.CopingAlong(OpenWithSelected(document, main), false);

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { main.Id }, joist.GetCopingIds());
            Assert.Equal(-100 * Mm, EndCutback(joist), 9);
            Assert.Equal(0, StartCutback(joist));
            Assert.Equal(25 * Mm, CopingDistance(joist), 9);
            Assert.Empty(main.GetCopingIds());
        }

        [Fact]
        public void CopingAlong1_CopesTheMembersThatTheSelectedOneRunsThrough()
        {
            FamilyInstance joist = DeepJoist();
            AnswerCopingDistance("25");

            // With false the member main runs through is coped with main; the next test passes
            // true and the coping goes the other way.
            ExternalCommandCopingAlong2.CopingAlong2(false, OpenWithSelected(document, main), false, Localization.GetString("commandCopeAlong2"));

            Assert.Equal(new[] { main.Id }, joist.GetCopingIds());
            Assert.Equal(25 * Mm, CopingDistance(joist, BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE), 9);
            Assert.Empty(main.GetCopingIds());
        }

        [Fact]
        public void CopingAlong2_CopesTheSelectedMemberWithTheMembersItRunsThrough()
        {
            FamilyInstance joist = DeepJoist();
            AnswerCopingDistance("25");

            ExternalCommandCopingAlong2.CopingAlong2(true, OpenWithSelected(document, main), false, Localization.GetString("commandCopeAlong3"));

            Assert.Equal(new[] { joist.Id }, main.GetCopingIds());
            Assert.Empty(joist.GetCopingIds());
        }

        [Fact]
        public void CopingBetween_ExtendsBothEndsOfTheSpanningMember_AndCopesItWithBoth()
        {
            FamilyInstance wider = Member(document, FramingType(document, 300, 300), new XYZ(0, 10, 0), new XYZ(20, 10, 0));
            FamilyInstance joist = Member(document, type, new XYZ(5, 0, 0), new XYZ(10, 10, 0));
            double angle = Math.Atan2(10, 5);
            AnswerCopingDistance("25");

            ExternalCommandCopingBetween.CopingBetween(OpenWithSelected(document, main, wider), false);

            Assert.Equal(new[] { main.Id, wider.Id }, joist.GetCopingIds());
            // Each end gets the met member's half width over sin(angle) plus 100 over tan(angle);
            // with sin ≈ 0.894 and tan = 2 the start gives 111.8 + 50 = 161.8 mm for main's 100
            // mm, and the end gives 167.7 + 50 = 217.7 mm for wider's 150 mm.
            Assert.Equal(-(100 * Mm / Math.Sin(angle) + 100 * Mm / Math.Tan(angle)), StartCutback(joist), 9);
            Assert.Equal(-(150 * Mm / Math.Sin(angle) + 100 * Mm / Math.Tan(angle)), EndCutback(joist), 9);
            Assert.Equal(25 * Mm, CopingDistance(joist), 9);
        }

        [Fact]
        public void CopingBetween_WithUseCut_HasBothMainMembersCutTheSpanningMember_AndNeitherExtendsNorCopesIt()
        {
            FamilyInstance wider = Member(document, FramingType(document, 300, 300), new XYZ(0, 10, 0), new XYZ(20, 10, 0));
            FamilyInstance joist = Member(document, type, new XYZ(5, 0, 0), new XYZ(10, 10, 0));

            // The distance dialog belongs to coping only; answered here, so that a run that shows it ends.
            using (AnswerCopingDistance("25"))
                ExternalCommandCopingBetween.CopingBetween(OpenWithSelected(document, main, wider), true);

            // The using disposes the timer after the call so that an unshown dialog leaves no
            // timer waiting; with useCut the joist is only cut as a solid by both members and
            // keeps zero cutbacks.
            Assert.Equal(new[] { main.Id, wider.Id }, SolidSolidCutUtils.GetCuttingSolids(joist));
            Assert.Empty(joist.GetCopingIds());
            Assert.Equal(0, StartCutback(joist));
            Assert.Equal(0, EndCutback(joist));
        }

        [Fact]
        public void CopingSelected_ExtendsAndCopesEachSelectedMemberWithTheSelectedOneItEndsOn()
        {
            // Starts at (8, 0) on main's line with the same 10-over-5 slope as in CopingBetween,
            // so its start is again extended by 161.8 mm.
            FamilyInstance joist = Member(document, type, new XYZ(8, 0, 0), new XYZ(13, 10, 0));
            double angle = Math.Atan2(10, 5);
            AnswerCopingDistance("25");

            ExternalCommandCopingSelected.CopingSelected(OpenWithSelected(document, main, joist), false);

            Assert.Equal(new[] { main.Id }, joist.GetCopingIds());
            Assert.Equal(-(100 * Mm / Math.Sin(angle) + 100 * Mm / Math.Tan(angle)), StartCutback(joist), 9);
            Assert.Equal(0, EndCutback(joist));
            Assert.Equal(25 * Mm, CopingDistance(joist, BuiltInParameter.STRUCTURAL_FRAME_CORNER_CUT_MAX_LENGTH), 9);
            Assert.Empty(main.GetCopingIds());
        }

        [Fact]
        public void ChangeCopingDistance_ChangesTheDistanceThatMatches_InTheWholeProject()
        {
            FamilyInstance same = Member(document, type, new XYZ(0, 5, 0), new XYZ(20, 5, 0));
            FamilyInstance other = Member(document, type, new XYZ(0, 10, 0), new XYZ(20, 10, 0));
            // main and same share 20 mm and other has 40 mm; same is not selected, so its change
            // proves the project-wide scope.
            FramingExtensions4D.FramingElementJobsTests.InTransaction(document, () =>
            {
                main.get_Parameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE).Set(20 * Mm);
                same.get_Parameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE).Set(20 * Mm);
                other.get_Parameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE).Set(40 * Mm);
                return Result.Succeeded;
            });
            // Unchecking checkBoxAll and entering 20 and 30 limits the change to distances equal
            // to 20 mm, which become 30 mm; radioAllProject reaches past the selection.
            AnswerDialog<ChangeCopingDistanceForm>(form =>
            {
                ((CheckBox)form.Controls.Find("checkBoxAll", true)[0]).Checked = false;
                form.Controls.Find("textBoxFrom", true)[0].Text = "20";
                form.Controls.Find("textBoxTo", true)[0].Text = "30";
                ((RadioButton)form.Controls.Find("radioAllProject", true)[0]).Checked = true;
            });

            // With the metric unit system the entered 20 and 30 are taken as millimetres, matching
            // the 20 * Mm set above.
            new ExternalCommandChangeCopingDistance().ChangeCopingDistance(
                new Dictionary<string, object> { { "Unit System", "metric" } }, OpenWithSelected(document, main));

            Assert.Equal(30 * Mm, CopingDistance(main), 9);
            Assert.Equal(30 * Mm, CopingDistance(same), 9);
            Assert.Equal(40 * Mm, CopingDistance(other), 9);
        }

        [Fact]
        public void RemoveCopings_TakesAwayTheSelectedMembersCopings_AndThoseOfTheMembersEndingOnIt()
        {
            FamilyInstance girder = Member(document, type, new XYZ(20, -5, 0), new XYZ(20, 5, 0));
            FamilyInstance joist = Member(document, type, new XYZ(8, 0, 0), new XYZ(8, 12, 0));
            FamilyInstance elsewhere = Member(document, type, new XYZ(0, 30, 0), new XYZ(0, 40, 0));
            // main is coped by girder, joist (ending on main at x = 8) by main, and elsewhere, far
            // away, by girder; only the first two are expected to lose theirs.
            FramingExtensions4D.FramingElementJobsTests.InTransaction(document, () =>
            {
                main.AddCoping(girder);
                joist.AddCoping(main);
                elsewhere.AddCoping(girder);
                return Result.Succeeded;
            });

            ExternalCommandRemoveCopings.RemoveCopings(OpenWithSelected(document, main));

            Assert.Empty(main.GetCopingIds());
            Assert.Empty(joist.GetCopingIds());
            Assert.Equal(new[] { girder.Id }, elsewhere.GetCopingIds());
        }

        [Fact]
        public void CopingTruss_CopesTheWebsWithTheChords_AndTheFlatterWebWithTheSteeperOne()
        {
            // The truss lies in the XZ plane: main as bottom chord at z = 0, the top chord at z =
            // 4, a vertical post at x = 10 and a diagonal from the post's foot to the top chord's
            // end.
            Truss truss = new Truss { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(20, 0, 0))) };
            document.AddElement(truss);
            // Sets the usage and registers the member with the truss under the member type,
            // returning it so one line both builds and enrols a member.
            FamilyInstance InTruss(FamilyInstance member, StructuralInstanceUsage usage, TrussMemberType memberType)
            {
                member.StructuralUsage = usage;
                truss.AddMember(member.Id, memberType);
                return member;
            }
            FamilyInstance bottom = InTruss(main, StructuralInstanceUsage.TrussChord, TrussMemberType.BottomChord);
            FamilyInstance top = InTruss(Member(document, type, new XYZ(0, 0, 4), new XYZ(20, 0, 4)), StructuralInstanceUsage.TrussChord, TrussMemberType.TopChord);
            FamilyInstance post = InTruss(Member(document, type, new XYZ(10, 0, 0), new XYZ(10, 0, 4), StructuralType.Brace), StructuralInstanceUsage.TrussWeb, TrussMemberType.Web);
            FamilyInstance diagonal = InTruss(Member(document, type, new XYZ(10, 0, 0), new XYZ(20, 0, 4), StructuralType.Brace), StructuralInstanceUsage.TrussWeb, TrussMemberType.Web);
            AnswerCopingDistance("25");

            Result result = new ExternalCommandCopingTruss(OpenWithSelected(document, truss)).CopingAlong();

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { bottom.Id, top.Id }, post.GetCopingIds());
            // Both post ends meet a chord and are each extended by 100 mm, half the chords' 200 mm
            // b.
            Assert.Equal(-100 * Mm, StartCutback(post), 9);
            Assert.Equal(-100 * Mm, EndCutback(post), 9);
            Assert.Equal(25 * Mm, CopingDistance(post), 9);
            // The diagonal, rising 4 over 10, is flatter than the vertical post, so it is coped
            // with the post as well as both chords, and the post is not coped with it.
            Assert.Equal(new[] { bottom.Id, top.Id, post.Id }, diagonal.GetCopingIds());
            Assert.Empty(bottom.GetCopingIds());
            Assert.Empty(top.GetCopingIds());
        }

        [Fact]
        public void CopingColumns_ExtendsAndCopesTheMembersEndingOnTheSelectedColumn()
        {
            // A 300 mm square column 10 ft high at (30, 0); the beam starts at the column's point,
            // 8 ft up.
            FamilyInstance column = Column(document, 300, new XYZ(30, 0, 0), 10);
            FamilyInstance beam = Member(document, type, new XYZ(30, 0, 8), new XYZ(45, 0, 8));
            AnswerCopingDistance("25");

            Result result = new ExternalCommandCopingColumns(OpenWithSelected(document, column)).MakeCoping();

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { column.Id }, beam.GetCopingIds());
            // The start is extended by 150 mm, half the column's 300 mm width.
            Assert.Equal(-150 * Mm, StartCutback(beam), 9);
            Assert.Equal(0, EndCutback(beam));
            Assert.Equal(25 * Mm, CopingDistance(beam, BuiltInParameter.STRUCTURAL_SECTION_COPE_DISTANCE), 9);
        }

        [Fact]
        public void Coping2Columns_ExtendsAndCopesTheSelectedMemberWithTheColumnItEndsOn()
        {
            FamilyInstance column = Column(document, 300, new XYZ(30, 0, 0), 10);
            FamilyInstance beam = Member(document, type, new XYZ(45, 0, 8), new XYZ(30, 0, 8));
            AnswerCopingDistance("25");

            // Here the selected beam runs towards the column, so its end rather than its start
            // gets the 150 mm extension.
            Result result = new ExternalCommandCopingColumns(OpenWithSelected(document, beam)).MakeCoping2Columns(false);

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { column.Id }, beam.GetCopingIds());
            Assert.Equal(-150 * Mm, EndCutback(beam), 9);
            Assert.Equal(0, StartCutback(beam));
        }

        [Fact]
        public void CopingColumns2Beams_CopesTheSelectedMemberWithTheColumnsAtBothEnds()
        {
            FamilyInstance first = Column(document, 300, new XYZ(30, 0, 0), 10);
            FamilyInstance second = Column(document, 300, new XYZ(45, 0, 0), 10);
            FamilyInstance beam = Member(document, type, new XYZ(30, 0, 8), new XYZ(45, 0, 8));
            AnswerCopingDistance("25");

            ExternalCommandCopingColumns command = new ExternalCommandCopingColumns(OpenWithSelected(document, beam));
            // With CutType Column the beam between two columns is coped with both, and each end is
            // extended by 150 mm.
            command.CutType = ExternalCommandCopingColumns.CutTypeEnum.Column;
            Result result = command.MakeCoping2Columns(false);

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(new[] { first.Id, second.Id }, beam.GetCopingIds());
            Assert.Equal(-150 * Mm, StartCutback(beam), 9);
            Assert.Equal(-150 * Mm, EndCutback(beam), 9);
        }
    }
}
