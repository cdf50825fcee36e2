/*
 * Holds the rule-name constants, a holder pairing a rule with a name and configuration, and the
 * side-face point rule. That rule uses tree node 4, has subclasses for tabs 1 to 3, and puts the X
 * axis on the left.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
	/// <summary>
	/// Most values come from nameof, so each string follows its class name and changes if the class
	/// is renamed. RN_LineTopBottomBasedCopy is a fixed literal instead.
	/// </summary>
	public class SDRuleConstants
	{
		public const string RN_LineVerticalSideFaces = nameof( LineVerticalSideFaces ) ;
		public const string RN_PointBased            = nameof( PointBased ) ;
		public const string RN_PointEndFaces         = nameof( PointEndFaces ) ;
		public const string RN_PointSideFaces        = nameof( PointSideFaces ) ;
		public const string RN_LineTopBottomBased    = nameof( LineTopBottomBased ) ;
		public const string RN_LineTopBottomBasedCopy = "LineTopBottomBasedCopy";
		public const string RN_LineSideFaces         = nameof( LineSideFaces ) ;
		public const string RN_LineEndFaces          = nameof( LineEndFaces ) ;
	}

	/// <summary>
	/// Plain carrier with no logic that keeps a rule, a name string and a SmartDetailsConfiguration
	/// together.
	/// </summary>
	public class SDRuleWithGroupName
	{
		public SDRuleWithGroupName()
		{ }

		public SDRule                    rule            { get ; set ; }
		public string                    Name             { get ; set ; }
		public SmartDetailsConfiguration DetailsConfig    { get ; set ; }
	}

	/// <summary>
	/// XmlInclude registers the tab subclasses so XmlSerializer can store and restore them through
	/// a PointSideFaces reference.
	/// </summary>
	[XmlInclude( typeof( PointSideFaces2 ) )]
	[XmlInclude( typeof( PointSideFaces3 ) )]
	[XmlInclude( typeof( PointSideFaces4 ) )]
	public class PointSideFaces : PointBasedRule
	{
		
		public PointSideFaces()
		{
			SelectedTreeNodeIndex = 4 ;
			SelectedTabIndex = 0 ;
			RuleName           =  nameof( PointSideFaces ) ;
			BaseImage          = "PointSideFacesTree_Tab1_2D_X.png" ;
			
			XAxis.Location = WorkShop.Location.Left ;
		}

	}

	/// <summary>
	/// Repeats the base constructor's values after it has run. SelectedTabIndex is the only one
	/// that differs.
	/// </summary>
	public class PointSideFaces2 : PointSideFaces
	{
		public PointSideFaces2()
		{
			SelectedTreeNodeIndex = 4 ;
			SelectedTabIndex = 1 ;
			RuleName           =  nameof( PointSideFaces ) ;
			BaseImage          = "PointSideFacesTree_Tab1_2D_X.png" ;

			XAxis.Location = WorkShop.Location.Left ;
		}


	}

	public class PointSideFaces3 : PointSideFaces
	{
		public PointSideFaces3()
		{
			SelectedTreeNodeIndex = 4 ;
			SelectedTabIndex = 2 ;
			RuleName           =  nameof( PointSideFaces ) ;
			BaseImage          = "PointSideFacesTree_Tab1_2D_X.png" ;

			XAxis.Location = WorkShop.Location.Left ;
		}
	}

	public class PointSideFaces4 : PointSideFaces
	{
		public PointSideFaces4()
		{
			SelectedTreeNodeIndex = 4 ;
			SelectedTabIndex = 3 ;
			RuleName           =  nameof( PointSideFaces ) ;
			BaseImage          = "PointSideFacesTree_Tab1_2D_X.png" ;

			XAxis.Location = WorkShop.Location.Left ;
		}


	}

}
