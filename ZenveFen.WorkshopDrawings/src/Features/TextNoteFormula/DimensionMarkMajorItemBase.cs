/*
 * Holds one selectable formula item: an item kind plus prefix and suffix text, with the two
 * selection flags kept out of XML and a caption derived from the kind.
 */
using System.Xml.Serialization;

using ZenveFen.CommonControls.Interfaces.Dimensions;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.WorkshopDrawings.Features.TextNoteFormula
{
	public class DimensionMarkMajorItemBase : BindableBase, ISelectableItemBetweenAvailableAndSelected
	{
		private string _displayName = "";

		public DimensionMarkMajorItemType Parameter;

		public string Prefix { get; set; }

		public string Suffix { get; set; }
		[XmlIgnore]
		public bool IsSelected { get; set; }
		[XmlIgnore]
		public bool IsSelectedSelected { get; set; }

		/// <summary>
		/// Computed on every read from Parameter, so it is never stored and always follows the
		/// current kind.
		/// </summary>
		public string DisplayName => DimensionMarkMajorItemTypeUtils.GetCaption(Parameter);

		/// <summary>
		/// Serialized as the standard xml:space attribute with value preserve, so XML readers keep
		/// whitespace in this element's content, such as Prefix and Suffix.
		/// </summary>
		[XmlAttribute(AttributeName = "xml:space", Namespace = "http://www.w3.org/XML/1998/namespace")] public string Space = "preserve";
	}
}
