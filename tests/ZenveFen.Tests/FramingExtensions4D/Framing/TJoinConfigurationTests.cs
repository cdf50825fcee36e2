using Autodesk.Revit.DB.Structure;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>
    /// The studs of a T join (where another wall meets the frame) are read from the name of its
    /// configuration: the studs along the wall before "Y", the studs across it before "X" and the
    /// side they stand at after it.
    /// </summary>
    public class TJoinConfigurationTests
    {
        [Theory]
        [InlineData(TJoinType.T2YE1XSA, 2, 1, 3, 0.7)]
        [InlineData(TJoinType.T1YC0X0Z, 1, 0, 1, 0.2)]
        [InlineData(TJoinType.T0Y0X0Z, 0, 0, 0, 0.0)]
        [InlineData(TJoinType.T2YE2XSA, 2, 2, 4, 0.7)]
        public void StudsAlongAndAcrossTheWall_AndTheLengthTheyTake_AreReadFromTheConfigurationName(TJoinType type, int along, int across, int total, double length)
        {
            Assert.Equal(along, TJoinTypeUtilities.GetCountInYDirectionFirst(type));
            Assert.Equal(across, TJoinTypeUtilities.GetCountAndSindeInXDirection(type, out _));
            Assert.Equal(total, TJoinTypeUtilities.GetTotalBeamCount(type));
            // b = 0.2 along the wall for each stud, h = 0.3 once for the studs across it.
            Assert.Equal(length, TJoinTypeUtilities.GetConfigLength(type, 0.2, 0.3), 9);
        }

        [Fact]
        public void TheStudsAcrossTheWall_StandAtTheSideThatFollowsTheirCount()
        {
            TJoinTypeUtilities.GetCountAndSindeInXDirection(TJoinType.T2YE1XSA, out FrameSide sided);
            TJoinTypeUtilities.GetCountAndSindeInXDirection(TJoinType.T2YP0X1ZB, out FrameSide none);

            Assert.Equal(FrameSide.Sided, sided);
            Assert.Equal(FrameSide.Undefined, none);
            Assert.Equal(1, TJoinTypeUtilities.GetCountInXDirectionSidedAutomatic(TJoinType.T2YE1XSA));
            Assert.Equal(2, TJoinTypeUtilities.GetCountInYDirectionExternalFirst(TJoinType.T2YE1XSA));
            Assert.Equal(0, TJoinTypeUtilities.GetCountInYDirectionExternalFirst(TJoinType.T1YC0X0Z));
        }

        [Fact]
        public void SteelFramesTakeOnlyTheMetalJoins_OtherMaterialsOnlyTheWoodenOnes_AndBothTheCustomJoin()
        {
            Assert.True(TJoinTypeUtilities.IsConfigurationAllowed(TJoinType.T2YE1XSAMetal, StructuralMaterialType.Steel));
            Assert.False(TJoinTypeUtilities.IsConfigurationAllowed(TJoinType.T2YE1XSA, StructuralMaterialType.Steel));
            Assert.True(TJoinTypeUtilities.IsConfigurationAllowed(TJoinType.T2YE1XSA, StructuralMaterialType.Wood));
            Assert.False(TJoinTypeUtilities.IsConfigurationAllowed(TJoinType.T2YE1XSAMetal, StructuralMaterialType.Wood));
            Assert.True(TJoinTypeUtilities.IsConfigurationAllowed(TJoinType._CustomJoin, StructuralMaterialType.Steel));
            Assert.True(TJoinTypeUtilities.IsConfigurationAllowed(TJoinType._CustomJoin, StructuralMaterialType.Wood));
        }
    }
}
