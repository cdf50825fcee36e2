/*
 * Defines the line-based end-faces rule and three numbered variants; each constructor sets the
 * tree node, tab, rule name, base image and a start X-axis location.
 */
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules {
	/// <summary>
	/// XmlInclude lets XmlSerializer write and read the numbered subclasses wherever a LineEndFaces
	/// is declared.
	/// </summary>
	[XmlInclude(typeof(LineEndFaces2))]
	[XmlInclude(typeof(LineEndFaces3))]
	[XmlInclude(typeof(LineEndFaces4))]
	public class LineEndFaces : LineBasedRule {
		public LineEndFaces() {
			SelectedTreeNodeIndex = 1;
			SelectedTabIndex = 0;
			RuleName = "LineEndFaces";
			BaseImage = "LineBasedEndFacesTree_Tab1_2D_X.png";
			XAxis.Location = Location.Start;
		}
	}

	/// <summary>
	/// Derived constructors run after the base one, so they restate the same values and change only
	/// the tab index, here 1.
	/// </summary>
	public class LineEndFaces2 : LineEndFaces {
		public LineEndFaces2() {
			SelectedTreeNodeIndex = 1;
			SelectedTabIndex = 1;
			RuleName = "LineEndFaces";
			BaseImage = "LineBasedEndFacesTree_Tab1_2D_X.png";
			XAxis.Location = Location.Start;
		}
	}

	public class LineEndFaces3 : LineEndFaces {
		public LineEndFaces3() {
			SelectedTreeNodeIndex = 1;
			SelectedTabIndex = 2;
			RuleName = "LineEndFaces";
			BaseImage = "LineBasedEndFacesTree_Tab1_2D_X.png";
			XAxis.Location = Location.Start;
		}
	}

	public class LineEndFaces4 : LineEndFaces {
		public LineEndFaces4() {
			SelectedTreeNodeIndex = 1;
			SelectedTabIndex = 3;
			RuleName = "LineEndFaces";
			BaseImage = "LineBasedEndFacesTree_Tab1_2D_X.png";
			XAxis.Location = Location.Start;
		}
	}
}
