/*
 * Holds settings that apply to one opening instance rather than the defaults; at present that is
 * only the rule for resolving where the ends of opening framing intersect.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using CsvHelper;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening {
	/// <summary>
	/// Local appliable settings of openings 
	/// </summary>
	public class OpeningInstanceSettings {
		/// <summary>
		/// The public parameterless constructor lets the settings be created empty and filled
		/// through the property setter.
		/// </summary>
		public OpeningInstanceSettings() {

		}
		//1.6
		public OpeningFrameEndIntersectsResolveType FrameEndIntersectionResolveType { get; set; }
	}
}
