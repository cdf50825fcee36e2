/*
 * Writes Howick CSV cut files for the members of a CNC element collection. ExportData splits
 * members into TF groups, each written to its own file. ExportDataInner writes a header (unit,
 * profile, frameset), then one line per member: COMPONENT fields and the member's commands as code
 * and distance pairs. Before writing, plates and studs with angled ends gain blind-fixing
 * commands. The commands are then sorted, de-duplicated and stripped of "none", dimple ends are
 * offset, dimples are replaced by custom commands, and the list is optionally mirrored. Virtual
 * hooks let subclasses add fields after the component fields and a line after the unit header.
 */
using Autodesk.Revit.DB;
using ZenveFen.CncUtils.OrcaCnc.Model;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Revit.FramingExtensions4D;
using System;
using ZenveFen.ElementExtentions;
using System.IO;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.CncUtils.Shared;

namespace ZenveFen.CncUtils.HowickV2
{
	public class HowickExporter : ICncExporter
	{
		protected readonly CNCElementCollection _cncElementCollection;
		private readonly CncElementsByTfGrouper _byTfGrouper = new CncElementsByTfGrouper();
		/// <summary>
		/// Defaults kept unless the command-info lookup belongs to a CncConfig with non-empty
		/// values.
		/// </summary>
		protected string Separator = ",";
		protected string DefaultProfile = "DEFAULT_PROFILE";
		protected DisplayUnitType _dutForExport;
		protected int _numberOfDigitsAfterSeparator;
		private string _unitCode;
		/// <summary>
		/// Set per file in ExportDataInner and read by WriteHeader; true suppresses the header.
		/// </summary>
		private bool _appendToExistingFile;
		private readonly HowickDimpleToCustomCommandReplacer _dimpleToCustomCommandReplacer;
		private readonly HowickAdditionalStartEndDimpleOffset _startEndDimpleOffseter;
		private readonly bool _isInverseLabels;
		private readonly bool _isInverseCommands;
		private readonly HowickMemberCommandsReverser _commandsReverser = new HowickMemberCommandsReverser();

		public HowickExporter(CNCElementCollection cncElementCollection, bool isInverseLabels, bool isInverseCommands)
		{
			_cncElementCollection = cncElementCollection;
			_isInverseLabels = isInverseLabels;
			_isInverseCommands = isInverseCommands;
			// The null-conditionals mean dimpleCode can be null, and both helpers then receive
			// null.
			var dimpleCode =_cncElementCollection?.GetCncCommandInfo.Invoke(CncCommand.DimpleOrIndentOrHoleXy)?.CommandCode;
			_dimpleToCustomCommandReplacer = new HowickDimpleToCustomCommandReplacer(dimpleCode);
			_startEndDimpleOffseter = new HowickAdditionalStartEndDimpleOffset(dimpleCode);
			SetSeparatorAndDefaultProfile();

		}

		private void SetSeparatorAndDefaultProfile()
		{
			// Separator and profile come from the config only when the command-info delegate's
			// target is a CncConfig; empty values keep the defaults.
			if ((_cncElementCollection.GetCncCommandInfo.Target as CncConfig) is CncConfig cncConfig)
			{
				if (!string.IsNullOrEmpty(cncConfig.DefaultSeparator))
				{
					Separator = cncConfig.DefaultSeparator;
				}

				if (!string.IsNullOrEmpty(cncConfig.DefaultProfile))
				{
					DefaultProfile = cncConfig.DefaultProfile;
				}
			}
		}



		/// <summary>
		/// The ref filePath ends as the last written group's path, or stays as passed in when there
		/// are no groups.
		/// </summary>
		public virtual void ExportData<T>(List<T> trussMembers, ref string filePath, string exportFolderName, CncType cncType) where T : CNCElement
		{

			var startName = filePath;

			foreach (var groupedByTf in _byTfGrouper.Group(trussMembers))
			{
				// A suffix is added before the extension: with filePath out\W1.csv and TF text
				// 1.0, the group goes to out\W1-1.0.csv.
				var tfFilePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath)) + "-" + groupedByTf.TfTextRepresentation + Path.GetExtension(filePath);
				ExportDataInner(groupedByTf.CncElements, ref tfFilePath, cncType);

				startName = tfFilePath;
			}

			filePath = startName;
		}

		/// <summary>
		/// The order matters: the format must be settled before SetFilePath and GetFileMode read
		/// it, and units must be set before any length is formatted.
		/// </summary>
		public virtual void ExportDataInner<T>(List<T> trussMembers, ref string filePath, CncType cncType) where T : CNCElement
		{
			SetExportFileFormat();
			SetFilePath(ref filePath);
			InitUnits();
			// Checked before opening, so the header is left out only when appending to a
			// file that already exists.
			_appendToExistingFile = GetFileMode() == FileMode.Append && File.Exists(filePath);
			// Single-file CSV opens for append, so repeated exports add to the same file; other
			// formats recreate it.
			using (FileStream fs = new FileStream(filePath, GetFileMode()))
			{
				using (TextWriter writer = new StreamWriter(fs))
				{
					{
						WriteHeader(writer);

						var comparer = new TupleDoubleStringComparer();
						// Computed once per file and passed to GetLabel for every member.
						var leftToRigthVectorConsiderdingRotationgOfFrameUsingStartPointAtBelongBottomLefrtc=CNCElementCollection.GetLeftToRightVectorOfParentElement(_cncElementCollection.ParentElement);
						foreach (var cncElement in trussMembers)
						{
							var member = cncElement as CNCElement;
							// Members without a sort mark or without a command list are skipped,
							// and no line is written for them.
							if (member != null && !string.IsNullOrWhiteSpace(member.FM_SortMark) && member.RawCommandsAndDistances!=null)
							{
								var memberLengthRounded = ToOutupUnitsRoundedAsString(member.memberLenght);
                                string label = _cncElementCollection.GetLabel(member, leftToRigthVectorConsiderdingRotationgOfFrameUsingStartPointAtBelongBottomLefrtc, _isInverseLabels);
								// Quantity is always 1, e.g. COMPONENT,S1,label,1,2400.00 with the
								// default separator in millimetres.
								writer.Write(string.Format("COMPONENT"+Separator + "{0}" + Separator + "{1}" + Separator + "{2}" + Separator + "{3}"
										   , member.FM_SortMark,
										   label, 1,
										   memberLengthRounded));
                                AfterComponentLineBeforeCommands(writer, member);
								
								// A non-zero start angle adds a blind fixing at
								// DimensionFromStartEnd, and a non-zero end angle adds one that
								// far back from the end; e.g. length 3000 and offset 50 gives 50
								// and 2950.
								if (CNCElementTypeUtils.IsPlate(member.MemberType) || CNCElementTypeUtils.IsStud(member.MemberType))
								{
									if (((FamilyInstanceCurve)member).InstanceElement.GetParameterValueAsDoubleNotNullable(GlobalSettings.CUT_ANGLE_START) != 0)
									{
										var cmdInfo = _cncElementCollection.GetCncCommandInfo(CncCommand.BlindFixing);
										member.RawCommandsAndDistances.Add(new Tuple<double, string>(cmdInfo.DimensionFromStartEnd,cmdInfo.CommandCode));
									}

									if (((FamilyInstanceCurve)member).InstanceElement.GetParameterValueAsDoubleNotNullable(GlobalSettings.CUT_ANGLE_END) != 0)
									{
										var cmdInfo = _cncElementCollection.GetCncCommandInfo(CncCommand.BlindFixing);
										member.RawCommandsAndDistances.Add(new Tuple<double, string>(member.memberLenght - cmdInfo.DimensionFromStartEnd, cmdInfo.CommandCode));
									}

								}

								// Sorts by distance and removes duplicates with
								// TupleDoubleStringComparer; the result replaces the member's own
								// list, so these changes stay on the member.
								member.RawCommandsAndDistances = (member.RawCommandsAndDistances.OrderBy(X => X.Item1)).Distinct(comparer).ToList();
								try
								{
									// Case-insensitive removal of "none" codes; a null code makes
									// ToLower throw, and the exception is swallowed.
									member.RawCommandsAndDistances.RemoveAll(x => x.Item2.ToLower() == "none");
								}
								catch
								{

								}
									
								// The offset runs while dimple entries still carry the dimple
								// code, because the replacer rewrites them next; mirroring comes
								// last.
								_startEndDimpleOffseter.Offset(member);
								_dimpleToCustomCommandReplacer.Replace(member);
								if (_isInverseCommands)
								{
									member.RawCommandsAndDistances = _commandsReverser.Reverse(member);
								}
								var commands = new List<string> ();
								foreach (var cmd in member.RawCommandsAndDistances)
								{
									var cmdString = ToOutupUnitsRoundedAsString(cmd.Item1);
									commands.Add(Separator + cmd.Item2 + Separator + cmdString);
								}

								// De-duplicated again after rounding, so two commands that round
								// to the same text are written once.
								commands = commands.Distinct().ToList();
								commands.ForEach(x =>
								{
									writer.Write(x);

								});
								// Errors anywhere in this method propagate to the caller.
								writer.Write(writer.NewLine);
							}

						}
					}


				}
			}
		}

		protected double ToOutupUnitsRounded(double apiLength)
		{
			// Converts to the export unit, then rounds to the current digit count; e.g. a
			// converted 12.3456 with two digits gives 12.35.
			return Math.Round(MyUnit.CovertFromAPI(_dutForExport, apiLength), _numberOfDigitsAfterSeparator);
		}

		protected string ToOutupUnitsRoundedAsString(double apiLength)
		{
			return To3DigitsDecimalPlace(ToOutupUnitsRounded(apiLength));
		}
		/// <summary>
		/// Only 1 and 2 get their own patterns; any other count, including imperial's 3, prints
		/// three decimals. The invariant culture keeps a dot as the decimal mark, so it cannot
		/// clash with a comma separator.
		/// </summary>
		protected string To3DigitsDecimalPlace(double coord)
		{
			if (_numberOfDigitsAfterSeparator==1)
			{
				return string.Format(CultureInfo.InvariantCulture, "{0:0.0}", coord);
			}
			else
			{
				if (_numberOfDigitsAfterSeparator == 2)
				{
					return string.Format(CultureInfo.InvariantCulture, "{0:0.00}", coord);
				}
				else
				{
					return string.Format(CultureInfo.InvariantCulture, "{0:0.000}", coord);
				}
			}
		}

        /// <summary>
        /// Called right after the COMPONENT fields, on the same line, before the commands.
        /// </summary>
        protected virtual void AfterComponentLineBeforeCommands(TextWriter writer, CNCElement member)
        {
        }

        private void WriteHeader(TextWriter writer)
		{
			if (!_appendToExistingFile)
			{
				writer.WriteLine("UNIT" + Separator + _unitCode);
				AfterUnitsHeader(writer);
				writer.WriteLine("PROFILE" + Separator + DefaultProfile);
				// Carries the collection's sort mark and the project number.
				writer.WriteLine(string.Format("FRAMESET" + Separator + "{0}" + Separator + "{1}"
											   , _cncElementCollection.FM_SortMark,
											   _cncElementCollection._docHolder.GetProjectNumber()));
			}
		}

		/// <summary>
		/// Called between the UNIT and PROFILE lines.
		/// </summary>
		protected virtual void AfterUnitsHeader(TextWriter writer)
		{

		}

		/// <summary>
		/// Metric by default, millimetres with two decimals; imperial documents switch to decimal
		/// inches with three. Reset for every file.
		/// </summary>
		private void InitUnits()
		{
			_numberOfDigitsAfterSeparator = 2;
			_dutForExport = DisplayUnitType.DUT_MILLIMETERS;
			_unitCode = "MILLIMETRE";
			if (_cncElementCollection._docHolder.CurrentProjectDocument.GetDocumentDisplayUnits() == DisplayUnit.IMPERIAL)
			{
				_numberOfDigitsAfterSeparator = 3;
				_dutForExport = DisplayUnitType.DUT_DECIMAL_INCHES;
				_unitCode = "INCH";
			}
		}
		protected void SetFilePath(ref string filePath)
		{
			// Both CSV formats force a .csv extension, e.g. out\W1.txt becomes out\W1.csv.
			if (_cncElementCollection.exportFileFormat == CncExportFileFormat.csvAsciiCrLfSingleFile || _cncElementCollection.exportFileFormat == CncExportFileFormat.csvAsciiCrLfOnePerFile)
			{
				filePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath)) + ".csv";
			}
		}


		protected void SetExportFileFormat()
		{
			// Writes the change back to the shared collection, so later calls and GetFileMode see
			// single-file CSV, which means append.
			if (_cncElementCollection.exportFileFormat == CncExportFileFormat.Default)
			{
				_cncElementCollection.exportFileFormat = CncExportFileFormat.csvAsciiCrLfSingleFile;
			}
		}

		/// <summary>
		/// Only single-file CSV appends; every other format overwrites.
		/// </summary>
		protected FileMode GetFileMode()
		{
			var fileMode = FileMode.Create;
			if (_cncElementCollection.exportFileFormat == CncExportFileFormat.csvAsciiCrLfSingleFile)
			{
				fileMode = FileMode.Append;
			}
			return fileMode;
		}


	}
}
