using System;
using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>
    /// A member's end formulas run for the ends asked for; the formulas' angle functions give 0
    /// where they have no value, so one bad angle does not spread through a member's formulas.
    /// </summary>
    public class FormulaEndsTests
    {
        [Theory]
        [InlineData(CalculateFormulasForEnds.Both, true, true)]
        [InlineData(CalculateFormulasForEnds.Start, true, false)]
        [InlineData(CalculateFormulasForEnds.End, false, true)]
        public void TheEndsAskedFor_AreCalculated(CalculateFormulasForEnds ends, bool start, bool end)
        {
            Assert.Equal(start, ends.IsStartCalculatable());
            Assert.Equal(end, ends.IsEndCalculatable());
        }

        [Fact]
        public void AnglesWithoutAValue_GiveZero_OthersTheirFunction()
        {
            Assert.Equal(0, AutoFormulaManagerBase.sin(double.PositiveInfinity));
            Assert.Equal(0, AutoFormulaManagerBase.cos(double.NaN));
            Assert.Equal(1, AutoFormulaManagerBase.tan(Math.PI / 4), 9);
            Assert.Equal(0.5, AutoFormulaManagerBase.sin(Math.PI / 6), 9);
        }
    }
}
