/*
 * Picks the placement rule for T-butt joins: column hosts reuse the L-butt column rule, and every
 * other host gets ButJoinsPlaceDetailsOnSingleSideRule, which checks start/end full locations.
 */
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.Hosts;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace ZenveFen.Revit.InsertExtensions.Intersections.Factories
{
	public class TButtJoinsPlaceDetailsOnSingleSideRuleFactory
	{
		private readonly ElementHost _host;

		public TButtJoinsPlaceDetailsOnSingleSideRuleFactory(ElementHost host)
		{
			_host = host;
		}

		public IPlaceDetailOnConnectionSideWhenDoublePossitionEnds Create(SDRule rule)
		{
			if (_host is StrColumnHost)
				return new LButtJoinsPlaceDetailsOnSingleSideColumnRule(rule);
			return new ButJoinsPlaceDetailsOnSingleSideRule(rule);
		}

	}
}
