/*
 * Defines a profile segment on the top side of a framing profile that wraps a Revit curve. It has
 * a numbered position, a frame side and a unique id, and can be XML-serialized along with its left
 * and right variants.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments {
	/// <summary>
	/// XmlInclude registers the lists of left and right top segment types with XmlSerializer, so it
	/// can handle them when they appear in data typed as TopProfileSegment.
	/// </summary>
	[XmlInclude(typeof(List<LeftTopProfileSegment>))]
	[XmlInclude(typeof(List<RightTopProfileSegment>))]
	public class TopProfileSegment : ProfileSegment {
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor; the properties are filled in
		/// after construction.
		/// </summary>
		public TopProfileSegment() {

		}
		public TopProfileSegment(Autodesk.Revit.DB.Curve curve, int number, FrameSide side) {
			this.ProfileCurve = new ZenveFen.Revit.FramingExtensions4D.Classes.Profile.ProfileCurve(curve);
			this.Number = number;
			this.Side = side;
			// Each call makes a new Guid, so two segments built from the same curve still get
			// different UIDs.
			this.UID = Guid.NewGuid().ToString();
		}
	}
}
