using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace ZenveFen.Revit.InsertExtensions.Intersections.Factories
{
    /// <summary>
    /// The single-side placement at L-T joins for walls and other hosts, made for a rule.
    /// </summary>
    public class LtJoinsLeftRightPlaceDetailsOnSingleSideRule : IPlaceDetailOnConnectionSideWhenDoublePossition
    {
        private readonly SDRule _rule;

        public LtJoinsLeftRightPlaceDetailsOnSingleSideRule(SDRule rule)
        {
            _rule = rule;
        }
    }
}
