/*
 * Checks the angle and offset arithmetic of TopBottomVJoinExtender for V joins of top and bottom
 * plates.
 */
using System;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    public class TopBottomVJoinExtenderTests
    {
        [Fact]
        public void RecalculateJoinAngleT_DoublesTheHalfAngle()
        {
            Assert.Equal(Math.PI / 2, TopBottomVJoinExtender.RecalculateJoinAngleT(Math.PI / 4), 9);
        }

        [Fact]
        public void CalculateVMoveDelta_AtARightAngle_IsHalfTheHeight_AheadOrBehind()
        {
            // The enum's default, zero value; these cases do not vary the join type.
            var joinType = default(WallJoinType);

            // At 90° the bisector is 45° off each wall: (1 / 2) / tan 45° = 0.5; the last argument
            // picks the sign.
            Assert.Equal(0.5, TopBottomVJoinExtender.CalculateVMoveDelta(Math.PI / 2, 1, joinType, true), 9);
            Assert.Equal(-0.5, TopBottomVJoinExtender.CalculateVMoveDelta(Math.PI / 2, 1, joinType, false), 9);
        }

        [Fact]
        public void CalculateVMoveDelta_GrowsAsTheJoinAngleNarrows()
        {
            var joinType = default(WallJoinType);

            // At 60 degrees the bisector is 30 degrees off each wall: (h/2) / tan(30°) = 0.5 * sqrt(3).
            Assert.Equal(0.5 * Math.Sqrt(3), TopBottomVJoinExtender.CalculateVMoveDelta(Math.PI / 3, 1, joinType, true), 9);
        }
    }
}
