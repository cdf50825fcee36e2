using Xunit;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Tests.FramingExtensions4D.Framing
{
    /// <summary>The distance from a frame end to its last stud, as the framing window works it out.</summary>
    public class StudEndDistanceTests
    {
        [Fact]
        public void TheLastDistance_IsWhatTheStudSpacingLeavesOfTheWidth()
        {
            // width 3000, offsets 50 and 50, first distance 600: 2300 remain, studs at 600 leave 500
            Assert.Equal(500, CommonFrameInfo.RecalculateDglrFromSpacing(2300, 600, true, false), 6);
            // nothing left: 0 for a spacing (the window then takes a whole spacing), a whole one otherwise
            Assert.Equal(0, CommonFrameInfo.RecalculateDglrFromSpacing(2400, 600, true, false), 6);
            Assert.Equal(600, CommonFrameInfo.RecalculateDglrFromSpacing(2400, 600, false, false), 6);
        }
    }
}
