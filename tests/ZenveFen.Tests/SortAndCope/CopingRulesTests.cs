/*
 * Checks the rules the coping commands depend on, using framing members and unit helpers imported
 * statically from a shared test class. The CalculateDelta cases place one member against a fixed
 * main line and compare the extension with a closed-form value built from the main member's half
 * width, the member's width and height, and its plan angle or slope. The remaining cases check
 * Tangent at right angles, how isBeam and isStructuralColumn classify by structural type, location
 * and category, and what MakeCopingEPP changes on members that meet a main member.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Xunit;
using ZenveFen.Revit.SortAndCope.ExternalCommands;
using static ZenveFen.Tests.SortAndCope.StandInFraming;
using SortAndCopeCore = ZenveFen.Revit.SortAndCope.Core.Core;

namespace ZenveFen.Tests.SortAndCope
{
    /// <summary>
    /// The rules the coping commands rest on: how far a member is extended to reach the one it is
    /// coped with, the tangent guard, and which elements count as beams or columns.
    /// </summary>
    public class CopingRulesTests
    {
        /// <summary>
        /// The main member runs along X from the origin to 20. Every CalculateDelta case measures
        /// its member against this line.
        /// </summary>
        private static readonly Line MainLine = Line.CreateBound(XYZ.Zero, new XYZ(20, 0, 0));

        /// <summary>
        /// Builds a 120 by 240 framing member that starts at (10,0,0) on MainLine and runs 8 units
        /// along direction. It returns the member and its line so both can be passed to
        /// CalculateDelta. The expected values below treat 120 mm as the width and 240 mm as the
        /// height, and they assume direction is a unit vector.
        /// </summary>
        private static FamilyInstance MemberAlong(XYZ direction, out Line line)
        {
            Document document = new Document();
            FamilySymbol type = FramingType(document, 120, 240);
            line = Line.CreateBound(new XYZ(10, 0, 0), new XYZ(10, 0, 0) + direction * 8);
            FamilyInstance member = Member(document, type, line.GetEndPoint(0), line.GetEndPoint(1));
            return member;
        }

        [Fact]
        public void CalculateDelta_SquareLevelMember_IsTheMainMembersHalfWidth()
        {
            FamilyInstance member = MemberAlong(XYZ.BasisY, out Line line);

            // A level member at right angles to the main line adds nothing of its own, so the
            // result is exactly the 0.3 passed in as the main member's half width.
            Assert.Equal(0.3, SortAndCopeCore.CalculateDelta(MainLine, line, 0.3, member), 9);
        }

        [Fact]
        public void CalculateDelta_ObliqueMember_AddsItsHalfWidthOverTheTangent_AcuteOrObtuse()
        {
            double a = Math.PI / 3;
            // At 60 degrees, 0.3 / sin 60 is about 0.3464. The member's half width of 60 mm over
            // tan 60 (about 1.732) adds about 34.6 mm.
            double expected = 0.3 / Math.Sin(a) + 60 * Mm / Math.Tan(a);

            FamilyInstance at60 = MemberAlong(new XYZ(Math.Cos(a), Math.Sin(a), 0), out Line line60);
            FamilyInstance at120 = MemberAlong(new XYZ(-Math.Cos(a), Math.Sin(a), 0), out Line line120);

            Assert.Equal(expected, SortAndCopeCore.CalculateDelta(MainLine, line60, 0.3, at60), 9);
            // The 120-degree member mirrors the 60-degree one, so it must give the same delta.
            // Acute and obtuse angles are treated alike.
            Assert.Equal(expected, SortAndCopeCore.CalculateDelta(MainLine, line120, 0.3, at120), 9);
        }

        [Fact]
        public void CalculateDelta_SlopedMember_AddsItsHeightTimesTheTangentOfTheSlope()
        {
            double slope = Math.PI / 6;
            FamilyInstance member = MemberAlong(new XYZ(0, Math.Cos(slope), Math.Sin(slope)), out Line line);

            // The member is square to the main line in plan but climbs 30 degrees, so only the
            // height term is added: 240 mm times tan 30, about 138.6 mm.
            Assert.Equal(0.3 + 240 * Mm * Math.Tan(slope), SortAndCopeCore.CalculateDelta(MainLine, line, 0.3, member), 9);
        }

        [Fact]
        public void Tangent_IsOneAtRightAngles_AndTheTangentElsewhere()
        {
            // At plus or minus 90 degrees and at 270 degrees, Tangent returns exactly 1 rather
            // than Math.Tan's huge finite value. Any other angle must match Math.Tan to 12 digits.
            Assert.Equal(1.0, SortAndCopeCore.Tangent(Math.PI / 2));
            Assert.Equal(1.0, SortAndCopeCore.Tangent(-Math.PI / 2));
            Assert.Equal(1.0, SortAndCopeCore.Tangent(3 * Math.PI / 2));
            Assert.Equal(Math.Tan(Math.PI / 3), SortAndCopeCore.Tangent(Math.PI / 3), 12);
        }

        [Fact]
        public void IsBeam_NeedsFramingOnALineUsedAsBeamBraceOrColumn()
        {
            Document document = new Document();
            FamilySymbol type = FramingType(document, 100, 200);
            // Places a 5-unit member along X with the given structural type, so each assertion
            // varies only one property.
            FamilyInstance Placed(StructuralType structuralType) => Member(document, type, XYZ.Zero, new XYZ(5, 0, 0), structuralType);

            Assert.True(SortAndCopeCore.isBeam(Placed(StructuralType.Beam)));
            Assert.True(SortAndCopeCore.isBeam(Placed(StructuralType.Brace)));
            Assert.True(SortAndCopeCore.isBeam(Placed(StructuralType.Column)));
            // Beam, Brace and Column types all count as beams, but NonStructural does not.
            Assert.False(SortAndCopeCore.isBeam(Placed(StructuralType.NonStructural)));

            FamilyInstance onPoint = Placed(StructuralType.Beam);
            // A member on a point location is not a beam even with the Beam type, so a curve
            // location is required.
            onPoint.Location = new LocationPoint(XYZ.Zero);
            Assert.False(SortAndCopeCore.isBeam(onPoint));

            FamilyInstance column = Placed(StructuralType.Beam);
            // The structural columns category overrides the Beam structural type: the member
            // becomes a column and stops being a beam.
            column.Category = new Category(BuiltInCategory.OST_StructuralColumns);
            Assert.False(SortAndCopeCore.isBeam(column));
            Assert.True(SortAndCopeCore.isStructuralColumn(column));

            FamilyInstance uncategorised = Placed(StructuralType.Beam);
            // With no category, the member is neither a beam nor a column. The last line also
            // confirms that an ordinary framing beam is not a column.
            uncategorised.Category = null;
            Assert.False(SortAndCopeCore.isBeam(uncategorised));
            Assert.False(SortAndCopeCore.isStructuralColumn(uncategorised));
            Assert.False(SortAndCopeCore.isStructuralColumn(Placed(StructuralType.Beam)));
        }

        [Fact]
        public void CopeAlong_ExtendsTheEndOnTheMainMember_AndLeavesMembersThatCrossIt()
        {
            Document document = new Document();
            FamilySymbol type = FramingType(document, 200, 300);
            // All four members share the 200 by 300 type. The main member runs from x=0 to 20 on
            // the X axis.
            FamilyInstance main = Member(document, type, XYZ.Zero, new XYZ(20, 0, 0));
            // This member starts on the main member at x=5. The next one ends on it at x=12.
            FamilyInstance startsOnMain = Member(document, type, new XYZ(5, 0, 0), new XYZ(5, 10, 0));
            FamilyInstance endsOnMain = Member(document, type, new XYZ(12, -10, 0), new XYZ(12, 0, 0));
            // This member passes through the main member at x=16, but neither of its ends lies on
            // it.
            FamilyInstance crossing = Member(document, type, new XYZ(16, -5, 0), new XYZ(16, 5, 0));

            using (Transaction transaction = new Transaction(document, "cope"))
            {
                transaction.Start();
                // MakeCopingEPP is called inside a started transaction, with a coping distance of
                // 25 mm.
                ExternalCommandCopingAlong.MakeCopingEPP(document, main, 25 * Mm);
                transaction.Commit();
            }

            // The end that touches the main member gets a cutback of -100 mm, which extends it by
            // the main member's half width of 200 mm. The far end stays at 0.
            Assert.Equal(-100 * Mm, StartCutback(startsOnMain), 9);
            Assert.Equal(0, EndCutback(startsOnMain));
            Assert.Equal(-100 * Mm, EndCutback(endsOnMain), 9);
            Assert.Equal(0, StartCutback(endsOnMain));
            // Each touching member is coped to the main member only, and it carries the 25 mm
            // coping distance.
            Assert.Equal(new[] { main.Id }, startsOnMain.GetCopingIds());
            Assert.Equal(new[] { main.Id }, endsOnMain.GetCopingIds());
            Assert.Equal(25 * Mm, startsOnMain.get_Parameter(BuiltInParameter.STRUCTURAL_COPING_DISTANCE).AsDouble(), 9);

            // The crossing member is left untouched. The main member gets no coping of its own.
            Assert.Empty(crossing.GetCopingIds());
            Assert.Equal(0, StartCutback(crossing));
            Assert.Empty(main.GetCopingIds());
        }
    }
}
