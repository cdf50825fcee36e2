/*
 * Defines the point-based rule for tree node 6 and three subclasses for tabs 1 to 3. The base also
 * carries two runtime-only inputs, a list of candidate structural types and a category id, and
 * both are left out of XML.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
	/// <summary>
	/// XmlInclude lets XmlSerializer write and read the subclasses where a PointBased is expected.
	/// </summary>
	[XmlInclude( typeof( PointBased2 ) )]
	[XmlInclude( typeof( PointBased3 ) )]
	[XmlInclude( typeof( PointBased4 ) )]
	public class PointBased : PointBasedRule
	{
		[XmlIgnore]
		public List<ElementAndIdAndName> PointBasedStructuralTypes
		{
			get => _pointBasedStructuralTypes ;
			set => _pointBasedStructuralTypes = value ;
		}  

		[XmlIgnore]
		public ElementId FilteredCatId
		{
			get => filteredCatId ;
			set => filteredCatId = value ;
		}

		[XmlIgnore]
		private List<ElementAndIdAndName> _pointBasedStructuralTypes = new List<ElementAndIdAndName>() ;

		/// <summary>
		/// Defaults to structural connections. Deserialization runs the constructor, so a loaded
		/// rule also starts with this category and an empty type list.
		/// </summary>
		private ElementId filteredCatId = new ElementId( BuiltInCategory.OST_StructConnections ) ;

		public PointBased()
		{
			SelectedTreeNodeIndex = 6 ;
			RuleName           =  nameof( PointBased ) ;
			BaseImage          = "PointTopBottomFacesTree_Tab1_2D_X.png" ;

			XAxis.Location = WorkShop.Location.Bottom ;
		}

	}

	/// <summary>
	/// PointBased() runs first, so this constructor restates the same node, name, image and axis
	/// and only changes SelectedTabIndex.
	/// </summary>
	public class PointBased2 : PointBased
	{
		public PointBased2()
		{
			SelectedTreeNodeIndex = 6 ;
			SelectedTabIndex = 1 ;
			RuleName           =  nameof( PointBased ) ;
			BaseImage          = "PointTopBottomFacesTree_Tab1_2D_X.png" ;

			XAxis.Location = WorkShop.Location.Bottom ;
		}


	}

	public class PointBased3 : PointBased
	{
		public PointBased3()
		{
			SelectedTreeNodeIndex = 6 ;
			SelectedTabIndex = 2 ;
			RuleName           =  nameof( PointBased ) ;
			BaseImage          = "PointTopBottomFacesTree_Tab1_2D_X.png" ;

			XAxis.Location = WorkShop.Location.Bottom ;
		}
	}

	public class PointBased4 : PointBased
	{
		public PointBased4()
		{
			SelectedTreeNodeIndex = 6 ;
			SelectedTabIndex = 3 ;
			RuleName           =  nameof( PointBased ) ;
			BaseImage          = "PointTopBottomFacesTree_Tab1_2D_X.png" ;

			XAxis.Location = WorkShop.Location.Bottom ;
		}
	}

}
