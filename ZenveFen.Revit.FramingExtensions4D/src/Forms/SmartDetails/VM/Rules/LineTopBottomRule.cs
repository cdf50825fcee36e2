/*
 * Three tab variants of the line top-and-bottom rule: each sets tree node 2, its own tab index (1,
 * 2 or 3), the shared name and image, and a bottom X axis.
 */
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
	public class LineTopBottomBased2 : LineTopBottomBased
	{
		public LineTopBottomBased2()
		{
			SelectedTreeNodeIndex = 2;
			SelectedTabIndex = 1;
			// Matches SDRuleConstants.RN_LineTopBottomBased, so the variants share the base name
			// and differ only by tab index.
			RuleName = "LineTopBottomBased";
			BaseImage = "LineBasedTopBottomFacesTree_Tab1_2D_X.png";
			XAxis.Location = WorkShop.Location.Bottom;
		}
	}

	public class LineTopBottomBased3 : LineTopBottomBased
	{
		public LineTopBottomBased3()
		{
			SelectedTreeNodeIndex = 2;
			SelectedTabIndex = 2;
			RuleName = "LineTopBottomBased";
			BaseImage = "LineBasedTopBottomFacesTree_Tab1_2D_X.png";
			XAxis.Location = WorkShop.Location.Bottom;
		}
	}

	public class LineTopBottomBased4 : LineTopBottomBased
	{
		public LineTopBottomBased4()
		{
			SelectedTreeNodeIndex = 2;
			SelectedTabIndex = 3;
			RuleName = "LineTopBottomBased";
			BaseImage = "LineBasedTopBottomFacesTree_Tab1_2D_X.png";
			XAxis.Location = WorkShop.Location.Bottom;
		}
	}
}
