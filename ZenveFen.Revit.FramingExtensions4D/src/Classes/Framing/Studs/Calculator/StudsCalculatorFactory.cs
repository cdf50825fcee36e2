/*
 * Picks the between-openings calculator when the frame's tool settings align studs by openings and
 * the frame has openings; otherwise it picks the by-spacing calculator.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    public static class StudsCalculatorFactory
    {
        public static IStudsCalculator Create(WallFramingManager frameManager)
        {
            if (StudsBetweenOpeningOptions.IsAlignByOpenings(frameManager?.Frame))
                return new BetweenOpeningsStudsCalculator(frameManager);

            return new BySpacingStudCalculator(frameManager);
        }
    }
}
