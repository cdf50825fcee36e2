/*
 * Sets up the line-based top/bottom faces rule with tree node 2, the first tab and an X axis at
 * the bottom; the XmlInclude attributes register its numbered variants for XmlSerializer.
 */
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules {
	[XmlInclude(typeof(LineTopBottomBased2))]
	[XmlInclude(typeof(LineTopBottomBased3))]
	[XmlInclude(typeof(LineTopBottomBased4))]
	public class LineTopBottomBased : LineBasedRule {
		public LineTopBottomBased() {
			SelectedTreeNodeIndex = 2;
			SelectedTabIndex = 0;
			RuleName = "LineTopBottomBased";
			BaseImage = "LineBasedTopBottomFacesTree_Tab1_2D_X.png";
			XAxis.Location = Location.Bottom;
		}
	}
}
