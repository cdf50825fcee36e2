/*
 * Defines the end-face point rule for tree node 5 with tab 0, plus three subclasses for tabs 1 to
 * 3. All of them set the same name and image and start the X axis at the element start.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{


	/// <summary>
	/// These attributes let XmlSerializer round-trip a subclass through a field typed as
	/// PointEndFaces.
	/// </summary>
	[XmlInclude( typeof( PointEndFaces2 ) )]
	[XmlInclude( typeof( PointEndFaces3 ) )]
	[XmlInclude( typeof( PointEndFaces4 ) )]
	public class PointEndFaces : PointBasedRule
	{

		public PointEndFaces()
		{
			SelectedTreeNodeIndex = 5 ;
			SelectedTabIndex = 0 ;
			RuleName           = nameof( PointEndFaces ) ;
			BaseImage          = "PointEndFacesTree_Tab1_2D_X.png" ;

			XAxis.Location = WorkShop.Location.Start ;
		}
	}

	/// <summary>
	/// The base constructor runs first and sets the same values, so only the tab index here changes
	/// the result.
	/// </summary>
	public class PointEndFaces2 : PointEndFaces
	{
		public PointEndFaces2()
		{
			SelectedTreeNodeIndex = 5 ;
			SelectedTabIndex = 1 ;
			RuleName           = nameof( PointEndFaces ) ;
			BaseImage          = "PointEndFacesTree_Tab1_2D_X.png" ;

			XAxis.Location = WorkShop.Location.Start ;
		}
	}
	public class PointEndFaces3 : PointEndFaces
	{
		public PointEndFaces3()
		{
			SelectedTreeNodeIndex = 5 ;
			SelectedTabIndex = 2 ;
			RuleName           = nameof( PointEndFaces ) ;
			BaseImage          = "PointEndFacesTree_Tab1_2D_X.png" ;

			XAxis.Location = WorkShop.Location.Start ;
		}
	}

	public class PointEndFaces4 : PointEndFaces
	{
		public PointEndFaces4()
		{
			SelectedTreeNodeIndex = 5 ;
			SelectedTabIndex = 3 ;
			RuleName           = nameof( PointEndFaces ) ;
			BaseImage          = "PointEndFacesTree_Tab1_2D_X.png" ;

			XAxis.Location = WorkShop.Location.Start ;
		}


	}

}
