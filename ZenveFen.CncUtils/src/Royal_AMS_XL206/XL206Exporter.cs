/*
 * Writes CNC members to comma-separated files, one file per flange-thickness group. ExportData
 * splits members with CncElementsByTfGrouper and hands each group its own path to ExportDataInner.
 * ExportDataInner settles the export format, the .csv extension and the output units, then opens
 * the file in create or append mode. It writes a DETAILS header unless it is appending to an
 * existing file, then emits one line per usable member: a COMPONENT record followed on the same
 * line by its command and distance pairs.
 */
using ZenveFen.CncUtils.HowickV2;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AC = ZenveFen;
using ED = ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using EI = ZenveFen.ElementUtils;
using GA = ZenveFen.Geometry;

namespace ZenveFen.CncUtils.Royal_AMS_XL206
{
	public class XL206Exporter : ICncExporter
	{
		#region Constructors

		public XL206Exporter(CNCElementCollection cncElementCollection)
		{
			this._cncElementCollection = cncElementCollection;
		}

		#endregion



		#region Public Members

		/// <summary>
		/// One file per flange-thickness group, named after filePath with the thickness added;
		/// filePath comes back as the last group's file, or unchanged when there are no members.
		/// </summary>
		public virtual void ExportData<T>(List<T> trussMembers, ref string filePath, string exportFolderName, ED.CncType cncType)
			where T : CNCElement
		{
			var lastFilePath = filePath;
			foreach (var groupedByTf in _byTfGrouper.Group(trussMembers)) {
				// For example, out\W1.txt with group text X gives out\W1-X.txt, which
				// ExportDataInner may turn into out\W1-X.csv through the ref parameter.
				var tfFilePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath)) + "-" + groupedByTf.TfTextRepresentation + Path.GetExtension(filePath);
				ExportDataInner(groupedByTf.CncElements, ref tfFilePath, cncType);
				lastFilePath = tfFilePath;
			}
			filePath = lastFilePath;
		}

		public virtual void ExportDataInner<T>(List<T> trussMembers, ref string filePath, ED.CncType cncType)
			where T : CNCElement
		{
			SetExportFileFormat();
			SetFilePath(ref filePath);
			InitUnits();

			// Checked before opening, since Append mode creates a missing file and File.Exists
			// would then be true; the flag decides whether the DETAILS line is written.
			_appendToExistingFile = GetFileMode() == FileMode.Append && File.Exists(filePath);
			using (var fs = new FileStream(filePath, GetFileMode()))
			using (TextWriter writer = new StreamWriter(fs)) {
				WriteHeader(writer);

				var tsc = new TupleDoubleStringComparer();

				var vecHostLoc = CNCElementCollection.GetLeftToRightVectorOfParentElement(_cncElementCollection.ParentElement);

				foreach (var tm in trussMembers) {
					var member = tm as CNCElement;

					// Members that fail the cast, have a blank sort mark or have no raw commands
					// produce no line at all.
					if (member != null && !string.IsNullOrWhiteSpace(member.FM_SortMark) && member.RawCommandsAndDistances != null) {

						var memberLength = ToOutupUnitsRoundedAsString(member.memberLenght);

						var label = GetLabel(member, vecHostLoc);

						// There is no line break here, so the command pairs below share this line,
						// e.g. COMPONENT,M1,S1,T,NORMAL,1,2400.00.
						writer.Write(String.Format("COMPONENT{0}" + "{1}{2}" + "{3}{4}" + "{5}{6}" + "{7}{8}" + "{9}{10}" + "{11}"
							, Separator
							, member.FM_SortMark, Separator
							, member.InstanceElement.Symbol.Name, Separator
							, member.FramingMemberType, Separator
							, label, Separator
							, "1", Separator //query
							, memberLength)
							);

						AfterComponentLineBeforeCommands(writer, member);


						// Sorts by distance, then by command descending, drops entries the tuple
						// comparer treats as equal, and stores the result back on the member; e.g.
						// (10,B),(5,A),(10,C) becomes (5,A),(10,C),(10,B).
						member.RawCommandsAndDistances =
							member.RawCommandsAndDistances
							.OrderBy(X => X.Item1)
							.ThenByDescending(x => x.Item2)
							.Distinct(tsc)
							.ToList();

						var commadsItm = new List<String>();
						foreach (var comDis in member.RawCommandsAndDistances) {
							// Distances are rounded first, so pairs that differ only past the kept
							// digits become identical strings and are dropped by the later
							// Distinct.
							var dist = ToOutupUnitsRoundedAsString(comDis.Item1);

							commadsItm.Add(
								string.Format("{0}{1}{2}{3}", Separator, comDis.Item2, Separator, dist));
						}

						//to get rid of dupllicated commands and distances
						commadsItm = commadsItm.Distinct().ToList();

						commadsItm.ForEach(x => {
							writer.Write(x);
						});

						writer.Write(writer.NewLine);
					}
				}
			}
		}

		/// <summary>
		/// Get Label of a beam: inverted/normal
		/// </summary>
		public string GetLabel(CNCElement member, XYZ vecOfHostElementLocationLine)
		{
			// INVERTED is the default and is also returned if any step below throws.
			string ret = "INVERTED";
			try {
				//we have to align to host element: column or framing element (currently on walls)
				var vecO = vecOfHostElementLocationLine.CrossProduct(_cncElementCollection.UpDirection);
				// The label stays INVERTED when the member's negated location-line-cross-facing
				// vector equals the host vector crossed with the collection's up direction;
				// otherwise it becomes NORMAL.
				var vecOfE = member.InstanceElement.GetVectorOfElementLocationLine().CrossProduct(member.InstanceElement.FacingOrientation).Negate();
				var cv = vecOfE.IsVectorsEqual(vecO);

				if (!cv) {
					ret = "NORMAL";
				}
			} catch {
			}
			return ret;
		}

		#region Unit Stuff


		protected double ToOutupUnitsRounded(double apiLength)
		{
			double t = 0.0;
			t = MyUnit.CovertFromAPI(_dutForExport, apiLength);
			return Math.Round(t, _numberOfDigitsAfterSeparator);
		}

		protected string ToOutupUnitsRoundedAsString(double apiLength)
		{
			return To3DigitsDecimalPlace(ToOutupUnitsRounded(apiLength));
		}

		#endregion

		protected string To3DigitsDecimalPlace(double coord)
		{
			// Invariant culture keeps a dot as the decimal mark, so values add no extra commas to
			// the CSV line; e.g. 12.5 with two digits prints 12.50.
			if (_numberOfDigitsAfterSeparator == 1) {
				return string.Format(CultureInfo.InvariantCulture, "{0:0.0}", coord);
			} else if (_numberOfDigitsAfterSeparator == 2) {
				return string.Format(CultureInfo.InvariantCulture, "{0:0.00}", coord);
			} else {
				return string.Format(CultureInfo.InvariantCulture, "{0:0.000}", coord);
			}
		}

		/// <summary>
		/// Runs between the COMPONENT fields and the command pairs, so anything written here joins
		/// the same line.
		/// </summary>
		protected virtual void AfterComponentLineBeforeCommands(TextWriter writer, CNCElement member)
		{
		}

		private void WriteHeader(TextWriter writer)
		{
			if (!_appendToExistingFile) {
				writer.WriteLine(String.Format("DETAILS{0}" + "{1}{2}" + "{3}", Separator
								, _cncElementCollection.FM_SortMark, Separator
								, _cncElementCollection._docHolder.GetProjectNumber())
							);
			}
		}

		#endregion

		#region Private and internakl Members



		private void InitUnits()
		{
			// Output is in millimetres with two digits unless the document uses imperial display
			// units, which switch it to decimal inches with three digits.
			_numberOfDigitsAfterSeparator = 2; //mm
			_dutForExport = DisplayUnitType.DUT_MILLIMETERS;
			this._unitCode = "MILLIMETRE";
			if (_cncElementCollection._docHolder.CurrentProjectDocument.GetDocumentDisplayUnits() == DisplayUnit.IMPERIAL) {
				_numberOfDigitsAfterSeparator = 3;
				_dutForExport = DisplayUnitType.DUT_DECIMAL_INCHES;
				this._unitCode = "INCH";
			}
		}

		protected void SetFilePath(ref string filePath)
		{
			// Only Append and CreateNew swap the extension, e.g. out\W1-X.txt becomes
			// out\W1-X.csv.
			if (_cncElementCollection.exportFileFormat == CncExportFileFormat.Append || _cncElementCollection.exportFileFormat == CncExportFileFormat.CreateNew) {
				filePath =
					Path.Combine(Path.GetDirectoryName(filePath)
						, Path.GetFileNameWithoutExtension(filePath)) + ".csv";
			}
		}

		protected void SetExportFileFormat()
		{
			// Written back onto the shared collection, so Default never reaches SetFilePath or
			// GetFileMode.
			if (_cncElementCollection.exportFileFormat == CncExportFileFormat.Default) {
				_cncElementCollection.exportFileFormat = CncExportFileFormat.CreateNew;
			}
		}

		protected FileMode GetFileMode()
		{
			FileMode fm = FileMode.Create;
			if (_cncElementCollection.exportFileFormat == CncExportFileFormat.Append) {
				fm = FileMode.Append;
			}
			return fm;
		}

		#endregion

		#region Fields

		protected string Separator = ",";//CSV

		/// <summary>
		/// Confguration
		/// </summary>
		protected readonly CNCElementCollection _cncElementCollection;

		readonly CncElementsByTfGrouper _byTfGrouper = new CncElementsByTfGrouper();

		/// <summary>
		/// Unit used in exported file
		/// </summary>
		private DisplayUnitType _dutForExport;

		/// <summary>
		/// How accurate we want to be regarding to Unit e.g. Meters is 0.00
		/// </summary>
		protected int _numberOfDigitsAfterSeparator;
		private string _unitCode;

		private bool _appendToExistingFile = false;
		#endregion
	}
}
