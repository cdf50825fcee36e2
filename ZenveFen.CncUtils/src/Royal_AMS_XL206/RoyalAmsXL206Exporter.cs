/*
 * Extends the XL206 CSV export so each COMPONENT line also carries the member's start and end
 * point in the frame's or truss's own 2D coordinates, plus the member's width. The constructor
 * chosen decides the mapping: a wall frame goes through ScottsdaleCncFrame and a truss through
 * ScottsdaleTrussCncFrame. The base exporter calls the override after each COMPONENT line and
 * before the command pairs, so these five fields sit between member length and the commands.
 */
using ZenveFen.CncUtils.ScottsdaleCnc.Model;
using ZenveFen.CncUtils.HowickV2;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using AC = ZenveFen;
using ED = ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using EI = ZenveFen.ElementUtils;
using GA = ZenveFen.Geometry;
using Rev=ZenveFen.Revit.FramingExtensions4D.Classes;
using System.IO;

namespace ZenveFen.CncUtils.Royal_AMS_XL206
{
	/// <summary>
	/// Adds the start and end XY coordinates and the width to each COMPONENT line, in frame or
	/// truss coordinates.
	/// </summary>
	public class RoyalAmsXL206Exporter : XL206Exporter
	{
		#region Constructors

		public RoyalAmsXL206Exporter(CNCElementCollection cncElementCollection, Autodesk.Revit.DB.Document doc,
			Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame frame)
			: base(cncElementCollection)
		{
			_scottsdaleCncFrame = new ScottsdaleCncFrame(doc, frame, Rev.Framing.WallFramingManager.GetFrameManager(frame.CommonWallFrameInfo.GetFrameHost(doc), frame));
		}

		public RoyalAmsXL206Exporter(CNCElementCollection cncElementCollection, Truss truss)
			: base(cncElementCollection)
		{
			_scottsdaleCncFrame = new ScottsdaleTrussCncFrame(truss.Document, truss);
		}

		#endregion

		#region Overrides

		protected override void AfterComponentLineBeforeCommands(TextWriter writer, CNCElement member)
		{
			try {
				var beamWidth = ToOutupUnitsRoundedAsString(EI.BeamUtils.GetB(member.InstanceElement));

				//fist point
				var bm = new AC.CncUtils.OrcaCnc.Model.BeamModel(member.LenghtenedLine.GetEndPoint(0), member.LenghtenedLine.GetEndPoint(0),
															member.LenghtenedLine.GetEndPoint(1), member.LenghtenedLine.GetEndPoint(1));

				// The model has zero width, with two corners at each end of the lengthened
				// location line, so the mapped corners give the line's ends in frame coordinates.
				var tm = this._scottsdaleCncFrame.PrepareBeamModelCoordinates(bm);

				var xo = GetCoord(tm.BottomLeft.X);
				var yo = GetCoord(tm.BottomLeft.Y);

				var xt = GetCoord(tm.BottomRight.X);
				var yt = GetCoord(tm.BottomRight.Y);

				// The coordinates are in the unit that InitUnits picks for the other values, with its
				// number of decimal places.
				writer.Write(String.Format(",{0},{1},{2},{3}", To3DigitsDecimalPlace(xo), To3DigitsDecimalPlace(yo), To3DigitsDecimalPlace(xt), To3DigitsDecimalPlace(yt)));
				writer.Write(String.Format(",{0}", beamWidth));
			} catch {
				// Any failure still writes five empty fields, so every row keeps the same column
				// count as a successful one.
				writer.Write(",,,,,");
			}
		}

		private double GetCoord(double coord2d)
		{
			return ToOutupUnitsRounded(coord2d);
		}

		#endregion

		#region Fields

		/// <summary>
		/// Set only in the constructors and used for every member of the export.
		/// </summary>
		private readonly IScottsdaleCncFrame _scottsdaleCncFrame;

		#endregion
	}
}
