using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace ZenveFen.Revit.InsertExtensions.Intersections.Factories
{
    /// <summary>
    /// The single-side placement at L-T joins for columns and framing, made for a rule.
    /// </summary>
    public class LtJoinsPlaceDetailsOnSingleSideColumnRule : IPlaceDetailOnConnectionSideWhenDoublePossition
    {
        private readonly SDRule _rule;

        public LtJoinsPlaceDetailsOnSingleSideColumnRule(SDRule rule)
        {
            _rule = rule;
        }
    }
}
