/*
 * Picks the placement rule for LT joins by host type, handing column and structural framing hosts
 * one rule and every other host the left/right rule.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using ZenveFen.Revit.InsertExtensions.Model.Hosts;

namespace ZenveFen.Revit.InsertExtensions.Intersections.Factories
{
	public class LTJoinsPlaceDetailOnConnectionSideWhenDoublePossitionnFactory
	{
		private readonly ElementHost _host;

		public LTJoinsPlaceDetailOnConnectionSideWhenDoublePossitionnFactory(ElementHost host)
		{
			_host = host;
		}

		public IPlaceDetailOnConnectionSideWhenDoublePossition Create(SDRule rule)
		{
			// Unlike the L-butt and T-butt factories, structural framing hosts also get the column
			// variant here.
			if (_host is StrColumnHost || _host is StructuralFramingHost)
				return new LtJoinsPlaceDetailsOnSingleSideColumnRule(rule);
			return new LtJoinsLeftRightPlaceDetailsOnSingleSideRule(rule);
		}
	}
}
