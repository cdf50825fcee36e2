/*
 * Picks the single-side placement rule for L-butt joins by host type: column hosts get
 * LButtJoinsPlaceDetailsOnSingleSideColumnRule, and every other host gets
 * LButtJoinsPlaceDetailsOnSingleSideRule.
 */
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Model.Hosts;

namespace ZenveFen.Revit.InsertExtensions.Intersections.Factories
{
	public class LButtJoinsPlaceDetailsOnSingleSideRuleFactory
	{
		private readonly ElementHost _host;

		public LButtJoinsPlaceDetailsOnSingleSideRuleFactory(ElementHost host)
		{
			_host = host;
		}

		public IPlaceDetailOnConnectionSideWhenDoublePossitionEnds Create(SDRule rule)
		{
			// This is a type test on the host given at construction; a null host fails it and gets
			// the general rule.
			if (_host is StrColumnHost)
				return new LButtJoinsPlaceDetailsOnSingleSideColumnRule(rule);
			return new LButtJoinsPlaceDetailsOnSingleSideRule(rule);
		}

	}
}
