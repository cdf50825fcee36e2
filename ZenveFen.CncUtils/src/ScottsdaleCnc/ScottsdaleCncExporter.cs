/*
 * Exports the CNC data of one wall, floor or roof frame, or of one truss. It either writes the
 * members to a text file or passes them to the exporter's screw calculation. The constructors
 * collect the host's members and try to create the export directory. ExportWall or ExportTruss
 * then drops the run if any member lacks a sort mark, collects each member's commands and, for
 * CSV_FILE output, calls ExportData. ExportData orders the members and trims each member's face
 * line against the members joined to it. It writes a header, four corner coordinates per member
 * and that member's work features, ordered along the member, with coordinates in millimetres.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ZenveFen.CncUtils.OrcaCnc.Model;
using ZenveFen.CncUtils.ScottsdaleCnc.Controller;
using ZenveFen.CncUtils.ScottsdaleCnc.Model;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;
using ZenveFen.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;

namespace ZenveFen.CncUtils.ScottsdaleCnc{
	public class ScottsdaleCncExporter{
		readonly Document _doc;
		/// <summary>
		/// Member collection built at construction; its FM_SortMark becomes the frame mark in every
		/// written block, and non-file destinations pass members to its screw calculation.
		/// </summary>
		readonly CNCElementCollection _cncFrame;
		readonly CncExporter _cncExporter;
		/// <summary>
		/// Set only by the wall constructor and left null for trusses; SortMembers uses this to
		/// decide whether the frame numbering order applies.
		/// </summary>
		readonly TotalFrame _frame;
		/// <summary>
		/// Result of the directory creation done in the private constructor; both export methods
		/// return false at once when it is false.
		/// </summary>
		readonly bool _exportDirectoryCreated;
		readonly ExportType _exportHostType;
		readonly CncConfig _cncExportConfiguration;
		readonly Element _frameHost;

		/// <summary>
		/// The chained private constructor runs first, so _cncExporter, _doc and the directory flag
		/// are already set when the member collection is built here.
		/// </summary>
		public ScottsdaleCncExporter(Element frameHost, TotalFrame wallFrame, CncConfig cncExportConfiguration, CncExporter cncExporter, ExportType exportHostType):this(cncExportConfiguration, cncExporter, exportHostType, frameHost){
			_frameHost = frameHost;
			_frame = wallFrame;
			_cncFrame = cncExporter.InitAndCollectCncFrame(frameHost, wallFrame, cncExportConfiguration);
		}

		/// <summary>
		/// The truss path needs no wall frame, so _frame stays null; _cncExporter is already
		/// assigned by the chained constructor when its formatters are read on the next lines.
		/// </summary>
		public ScottsdaleCncExporter(Truss truss, CncConfig cncExportConfiguration, CncExporter cncExporter):this(cncExportConfiguration, cncExporter, ExportType.Truss, truss){
			_frameHost = truss;
			_cncFrame = new TrussMembers(truss, _cncExporter._elementIdentityFormater, _cncExporter._fileNameFormater);
		}

		private ScottsdaleCncExporter(CncConfig cncExportConfiguration, CncExporter cncExporter, ExportType exportHostType, Element frameHost){
			_cncExporter = cncExporter;
			_cncExportConfiguration = cncExportConfiguration;
			_exportHostType = exportHostType;
			_doc = cncExporter._docHolder.CurrentProjectDocument;
			_exportDirectoryCreated = _cncExporter.CreateDirectoryForExporting(exportHostType, "", true, cncExportConfiguration.CNC_Type, frameHost);
		}

		/// <summary>
		/// Returns false when the directory is missing, a plate or stud lacks FM_SortMark, or
		/// anything throws; a non-blank exportFile is used as given and suppresses the finished
		/// message.
		/// </summary>
		public bool ExportWall(string exportFile = ""){
			try{
				if(!_exportDirectoryCreated){
					return false;
				}

				// Members are collected again here rather than taken from _cncFrame, and the
				// plates and studs below come from this fresh collection.
				var cncWallFrame = _cncExporter.InitAndCollectCncFrame(_frameHost, _frame, _cncExportConfiguration);

				var createNewFile = !string.IsNullOrWhiteSpace(exportFile);
				if(!createNewFile){
					// The default name is a localized host word, an underscore and the frame's
					// sort mark, placed in the exporter's directory; the Floor and Roof branches
					// replace the wall word.
					exportFile = Localization.GetString("globalConstantWall") + "_" + cncWallFrame.FM_SortMark + ".txt";
					if(_exportHostType == ExportType.Floor)
						exportFile = Localization.GetString("globalConstantFloor") + "_" + cncWallFrame.FM_SortMark + ".txt";
					else if(_exportHostType == ExportType.Roof)
						exportFile = Localization.GetString("globalConstantRoof") + "_" + cncWallFrame.FM_SortMark + ".txt";
					exportFile = Path.Combine(_cncExporter.DirectoryPath, exportFile);
				}

				// plates
				var plates = cncWallFrame.Plates;
				if(plates != null && plates.Count > 0){
					var total = plates.Count;
					// Unmarked plates are kept aside before removal so their distinct family and
					// type names can be listed in the warning, one per line.
					var leftPlates = plates.FindAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark)).ToList();
					plates.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark));
					var available = plates.Count;
					// Any difference in count means at least one plate had no sort mark, and the
					// whole export is abandoned rather than writing a partial frame.
					if(total != available){
						var wrongTypes = "";
						leftPlates.Select(x => x.InstanceElement.GetFamilyAndTypeName())
							.Distinct().ForEachExt(x => { wrongTypes += x + "\n"; });
						MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("messageFrameElementsLacksSortMarkWall"), "FM SortMark", _frameHost.GetFamilyAndTypeName(), _frameHost.GetParameterValueString(BuiltInParameter.ALL_MODEL_MARK), _frameHost.Id, wrongTypes), System.Windows.Forms.MessageBoxIcon.Warning);
						return false;
					}
				}

				// studs
				var studs = cncWallFrame.Studs;
				// Same check as for plates: one stud without FM_SortMark stops the export.
				if(studs != null && studs.Count > 0){
					var total = studs.Count;
					var leftStuds = studs.FindAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark)).ToList();
					studs.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark));
					var available = studs.Count;
					if(total != available){
						var wrongTypes = "";
						leftStuds.Select(x => x.InstanceElement.GetFamilyAndTypeName())
							.Distinct().ForEachExt(x => { wrongTypes += x + "\n"; });
						MessageBoxUtilities.ShowMessage(string.Format(Localization.GetString("messageFrameElementsLacksSortMarkWall"), "FM SortMark", _frameHost.GetFamilyAndTypeName(), _frameHost.GetParameterValueString(BuiltInParameter.ALL_MODEL_MARK), _frameHost.Id, wrongTypes), System.Windows.Forms.MessageBoxIcon.Warning);
						return false;
					}
				}

				// Plates go in before studs, but ExportData sorts the combined list again, so this
				// order does not reach the file.
				var forExport = new List<WallFrameElement>();
				if(plates != null && plates.Count > 0){
					cncWallFrame.CollectTrussFramingElementCommands<WallFrameElement>(plates, _cncExporter.DutForExport, CNCElementType.GEOMETRY, false);
					forExport.AddRange(plates);
				}

				if(studs != null && studs.Count > 0){
					cncWallFrame.CollectTrussFramingElementCommands<WallFrameElement>(studs, _cncExporter.DutForExport, CNCElementType.GEOMETRY, false);
					forExport.AddRange(studs);
				}

				// Only CSV_FILE output writes a file; any other destination sends the members to
				// _cncFrame's screw calculation instead.
				if(_cncExporter.ExportDestination == TypeOfCncExport.CSV_FILE){
					ExportData(forExport, exportFile, new ScottsdaleCncFrame(_doc, _frame, WallFramingManager.GetFrameManager(_frame.CommonWallFrameInfo.GetFrameHost(_doc), _frame)), _frame.CommonWallFrameInfo.FrameV);
					if(!createNewFile)
						ShowFinishedExportMessage(exportFile);
				} else{
					_cncFrame.ExportCalculateSrews(forExport);
				}
			} catch(Exception e){ return false; }
			// An exception above makes the method return false, so true is returned only when
			// the export ran to the end.
			return true;
		}

		/// <summary>
		/// Shown only when the file name was built by the exporter, not when the caller supplied a
		/// path.
		/// </summary>
		public static void ShowFinishedExportMessage(string exportFile){
			MessageBoxUtilities.ShowMessage("CNC Export finnished.\n\n" +
			                                 "Exported file:\n" +
			                                 exportFile, System.Windows.Forms.MessageBoxIcon.Information);
		}

		/// <summary>
		/// Needs the truss constructor; otherwise the cast yields null, the next line throws, and
		/// the catch turns that into false.
		/// </summary>
		public bool ExportTruss(string exportFile = ""){
			try{
				if(!_exportDirectoryCreated){
					return false;
				}

				var cncFrame = _cncFrame as TrussMembers;
				// The settings from here down are copied onto the truss collection before
				// CollectTrussMembers runs.
				cncFrame.exportFileFormat = _cncExportConfiguration.ExportFileFormat;

				// The truss itself must carry FM_SortMark; it is the frame mark in the file name
				// and in every written block.
				if(string.IsNullOrWhiteSpace(cncFrame.FM_SortMark)){
					MessageBoxUtilities.ShowMessage(String.Format(Localization.GetString("messageFrameElementsLacksSortMark"), _frameHost.GetFamilyAndTypeName(), _frameHost.Id), System.Windows.Forms.MessageBoxIcon.Warning);
					return false;
				}

				cncFrame._docHolder = _cncExporter._docHolder;
				cncFrame.GetCncCommandInfo = _cncExportConfiguration.GetCncCommandInfo;
				cncFrame.ScrewCountCoeficient = _cncExportConfiguration.NumberOfScrewsCoeficient;
				cncFrame.IncludeEndToEndOnSameLineConnection = _cncExportConfiguration.IsEndToEndOnSameLineConnetionEnabled;
				cncFrame.CncExportType = _cncExportConfiguration.CNC_Type;
				cncFrame.CncExportDestination = _cncExporter.ExportDestination;
				cncFrame.CollectTrussMembers();

				if(string.IsNullOrWhiteSpace(exportFile)){
					exportFile = Localization.GetString("globalConstantTruss") + "_" + cncFrame.FM_SortMark + ".txt";
					exportFile = Path.Combine(_cncExporter.DirectoryPath, exportFile);
				}

				if(cncFrame.Chords != null && cncFrame.Chords.Count > 0){
					var total = cncFrame.Chords.Count;
					// A chord is rejected if either its own mark or its host member mark is blank;
					// any rejection aborts the export.
					cncFrame.Chords.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark));
					var available = cncFrame.Chords.Count;
					if(total != available){
						MessageBoxUtilities.ShowMessage(String.Format(Localization.GetString("messageFrameElementsLacksSortMark"), _frameHost.GetFamilyAndTypeName(), _frameHost.Id), System.Windows.Forms.MessageBoxIcon.Warning);
						return false;
					}
				}
				if(cncFrame.Webs != null && cncFrame.Webs.Count > 0){
					var total = cncFrame.Webs.Count;
					cncFrame.Webs.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark));
					var available = cncFrame.Webs.Count;
					if(total != available){
						MessageBoxUtilities.ShowMessage(String.Format(Localization.GetString("messageFrameElementsLacksSortMark"), _frameHost.GetFamilyAndTypeName(), _frameHost.Id), System.Windows.Forms.MessageBoxIcon.Warning);
						return false;
					}
				}

				if(cncFrame.Chords != null && cncFrame.Chords.Count > 0){
					cncFrame.CollectTrussFramingElementCommands(cncFrame.Chords, _cncExporter.DutForExport, CNCElementType.TRUSS, false);
				}
				if(cncFrame.Webs != null && cncFrame.Webs.Count > 0){
					cncFrame.CollectTrussFramingElementCommands(cncFrame.Webs, _cncExporter.DutForExport, CNCElementType.TRUSS, false);
				}

				var forExport = new List<TrussMember>();
				forExport.AddRange(cncFrame.Chords);
				forExport.AddRange(cncFrame.Webs);

				if(_cncExporter.ExportDestination == TypeOfCncExport.CSV_FILE){
					// The frame axes come from the truss's location line: for example, LeftToRight
					// (1,0,0) and BottomToTop (0,0,1) give Normal (1,0,0)×(0,0,1) = (0,-1,0).
					var frameInfo = new FrameVectorBase{
						LeftToRight = _frameHost.GetVectorOfElementLocationCurve(),
						BottomToTop = _frameHost.GetLocationCurveLine().GetPerpendicularVectorToCurveUp(),
					};
					frameInfo.Normal = frameInfo.LeftToRight.CrossProduct(frameInfo.BottomToTop);
					ExportData(forExport, exportFile, new ScottsdaleTrussCncFrame(_doc, _frameHost as Autodesk.Revit.DB.Structure.Truss), frameInfo);
				} else{
					_cncFrame.ExportCalculateSrews(forExport);
				}
				// Any exception is swallowed by the empty catch and falls through to return false.
				return true;
			} catch(Exception e){ }
			return false;
		}

		/// <summary>
		/// Sorts the members, then writes them in that order, appending to filePath so that a
		/// repeated export adds another block after the existing text.
		/// </summary>
		public void ExportData<T>(List<T> trussMembers, string filePath, IScottsdaleCncFrame scottsdaleCncFrame, FrameVectorBase fv) where T : CNCElement{
			var leftToRightComparer = new XYZ_ByDirectionComparer(fv.LeftToRight);
			var bottomToTopComparer = new XYZ_ByDirectionComparer(fv.BottomToTop);
			var backToFrontSurfaceNormal = fv.Normal;
			trussMembers = SortMembers(trussMembers, leftToRightComparer, bottomToTopComparer);

			// Header lines in order: unit, the version text, the frame sort mark and a flag, each
			// on its own line.
			var units = "mm";
			var inVersion = "10.2";
			var frameSortMark = _cncFrame.FM_SortMark;
			var otherFlag = "1";
			var newLine = Environment.NewLine;

			var headerFormat = "{0}" + newLine
			                         + "{1}" + newLine
			                         + "{2}" + newLine
			                         + "{3}" + newLine;

			var headerFormatWebChord = "{0}" + newLine
			                                 + "{1}" + newLine;

			// Members after the first repeat the frame mark before their own mark and web or chord
			// text; the first member omits it because the header already carries it.
			var memberFormat = "{0}" + newLine
			                         + "{1}" + newLine
			                         + "{2}" + newLine;

			// Eight tab-indented values: X and Y of the bottom-left, bottom-right, top-right and
			// top-left corners.
			var memberFormatOffsets = "\t{0}" + newLine
			                                  + "\t{1}" + newLine
			                                  + "\t{2}" + newLine
			                                  + "\t{3}" + newLine
			                                  + "\t{4}" + newLine
			                                  + "\t{5}" + newLine
			                                  + "\t{6}" + newLine
			                                  + "\t{7}" + newLine;

			// Each work feature is the frame mark, the member mark and the command code, followed
			// by two tab-indented coordinates.
			var cncWorkFeatureFormat = "{0}" + newLine
			                                 + "{1}" + newLine
			                                 + "{2}" + newLine;

			var cncWorkFeatureOffsets = "\t{0}" + newLine
			                                    + "\t{1}" + newLine;

			using(var stream = new FileStream(filePath, FileMode.Append))
			using(TextWriter textWriter = new StreamWriter(stream)){
				var writeHeader = string.Format(headerFormat, units, inVersion, frameSortMark, otherFlag);
				textWriter.Write(writeHeader);

				var index = 0;

				foreach(var beamModelOfCenterLine in trussMembers){
					var centerLine = ScottsdaleCncBeamModelFactory.GetFaceLine(beamModelOfCenterLine.InstanceElement);

					var innerConnectedElemList = new List<CNCElement>();
					if(beamModelOfCenterLine.ConnectedElements != null && beamModelOfCenterLine.ConnectedElements.Count > 0){
						foreach(var otherMember in beamModelOfCenterLine.ConnectedElements){
							// Only end-to-end, end-point-to-middle and unclassified joints can cut
							// this member's line; other connection types are never used for
							// trimming.
							if(otherMember.TypeOfConnection.IsEndToEndConnection()
							   || otherMember.TypeOfConnection.IsEndPointToMiddleConnection()
							   || otherMember.TypeOfConnection == CncConnectionType.NONE){
								var distances1 = beamModelOfCenterLine.CurveOfInstance.GetEndPoint(0).GetDistance(otherMember.CurveOfInstance.GetPointProjected(beamModelOfCenterLine.CurveOfInstance.GetEndPoint(0)), 99);
								var distances2 = beamModelOfCenterLine.CurveOfInstance.GetEndPoint(1).GetDistance(otherMember.CurveOfInstance.GetPointProjected(beamModelOfCenterLine.CurveOfInstance.GetEndPoint(1)), 99);

								// A joined member trims this one when either end lies within 0.05
								// internal units of it; Revit's internal unit is the foot, so that
								// is about 15 mm.
								if(distances1 < 0.05 || distances2 < 0.05){
									innerConnectedElemList.Add(otherMember);
								}
							}
						}
					}

					var innerConnectedElementLines = innerConnectedElemList.Select(x => ScottsdaleCncBeamModelFactory.GetFaceLine(x.InstanceElement)).ToList();
					// The face line is cut back to the face lines of those members, using the
					// frame normal, and the four corners written below come from this trimmed
					// line.
					var trimmedLine = LineUtils.TrimmLineToCurvesV2(centerLine, innerConnectedElementLines, backToFrontSurfaceNormal);

					var newBeamModelOfCenterLine = ScottsdaleCncBeamModelFactory.FromFaceLineToBeamModel(beamModelOfCenterLine.InstanceElement, trimmedLine);

					var offsetsCoords = scottsdaleCncFrame.PrepareBeamModelCoordinates(newBeamModelOfCenterLine);
					var x1 = GetCoord(offsetsCoords.BottomLeft.X);
					var y1 = GetCoord(offsetsCoords.BottomLeft.Y);
					var x2 = GetCoord(offsetsCoords.BottomRight.X);
					var y2 = GetCoord(offsetsCoords.BottomRight.Y);
					var x3 = GetCoord(offsetsCoords.TopRight.X);
					var y3 = GetCoord(offsetsCoords.TopRight.Y);
					var x4 = GetCoord(offsetsCoords.TopLeft.X);
					var y4 = GetCoord(offsetsCoords.TopLeft.Y);

					var writeOffsets = string.Format(memberFormatOffsets, To3DigitsDecimalPlace(x1), To3DigitsDecimalPlace(y1), To3DigitsDecimalPlace(x2), To3DigitsDecimalPlace(y2), To3DigitsDecimalPlace(x3), To3DigitsDecimalPlace(y3), To3DigitsDecimalPlace(x4), To3DigitsDecimalPlace(y4));
					var writeMember = string.Format(memberFormat, frameSortMark, beamModelOfCenterLine.FM_SortMark, scottsdaleCncFrame.GetWebChord(beamModelOfCenterLine.InstanceElement));
					// Index 0 selects the two-line form that leaves out the frame mark.
					if(index == 0){
						writeMember = string.Format(headerFormatWebChord, beamModelOfCenterLine.FM_SortMark, scottsdaleCncFrame.GetWebChord(beamModelOfCenterLine.InstanceElement));
					}

					textWriter.Write(writeMember);
					textWriter.Write(writeOffsets);

					if(beamModelOfCenterLine.ConnectedElements != null){
						var cl = CurveUtils.MakeUnbound(centerLine) as Line;

						var connectedCncElementCommands = new List<Tuple<double, Tuple<XYZ, String>>>();
						// Connected elements with no external command code write nothing, so they
						// are skipped here.
						foreach(var connectedElement in beamModelOfCenterLine.ConnectedElements.FindAll(x => !string.IsNullOrWhiteSpace(x.ExternalCommandCode))){ //must filter those without CommandCode
							var connectedElementPoint = connectedElement.PointOfInstance;
							XYZ innerConnPoint;

							var vectorOfInnerConnected = beamModelOfCenterLine.CurveOfInstance.GetVectorOfCurve();
							// The measuring origin is end 0 moved back along the member by
							// startLenght, so feature distances are taken from that point, not
							// from the curve's endpoint.
							var pointOfInnerConnectedMemberStart = beamModelOfCenterLine.CurveOfInstance.GetEndPoint(0) + vectorOfInnerConnected.Negate() * beamModelOfCenterLine.startLenght;
							var distancesOfInnerConn = pointOfInnerConnectedMemberStart.GetDistance(connectedElementPoint, vectorOfInnerConnected, 0);
							innerConnPoint = pointOfInnerConnectedMemberStart + vectorOfInnerConnected * distancesOfInnerConn;

							// The feature point is projected onto the unbounded face line, so it
							// lands on the member's line even beyond the face line's ends, and
							// then goes into the frame's CNC XY system.
							var coord = cl.GetPointProjected(innerConnPoint);
							var cncCoord = scottsdaleCncFrame.ApplyTransformToXY(coord);

							connectedCncElementCommands.Add(new Tuple<double, Tuple<XYZ, String>>(distancesOfInnerConn, new Tuple<XYZ, string>(cncCoord, connectedElement.ExternalCommandCode)));
						}

						// Sorting by the measured distance writes the features in the order they
						// occur along the member from its start.
						connectedCncElementCommands = connectedCncElementCommands.OrderBy(x => x.Item1).ToList();
						foreach(var globalCncElementCommand in connectedCncElementCommands){
							var workCoordinates = globalCncElementCommand.Item2.Item1;
							var ecCode = globalCncElementCommand.Item2.Item2;
							var x5 = GetCoord(workCoordinates.X);
							var y5 = GetCoord(workCoordinates.Y);

							var workFeatureWhole = string.Format(cncWorkFeatureFormat, frameSortMark, beamModelOfCenterLine.FM_SortMark, ecCode);
							var workFeatureCoordinates = string.Format(cncWorkFeatureOffsets, To3DigitsDecimalPlace(x5), To3DigitsDecimalPlace(y5));
							textWriter.Write(workFeatureWhole);
							textWriter.Write(workFeatureCoordinates);
						}
					}

					index++;
				}
			}
		}

		/// <summary>
		/// Sorts by start point along LeftToRight, then along BottomToTop; for walls, members known
		/// to the frame numbering take its order and the rest follow in the direction order.
		/// </summary>
		private List<T> SortMembers<T>(List<T> trussMembers, XYZ_ByDirectionComparer leftToRightComparer, XYZ_ByDirectionComparer bottomToTopComparer) where T : CNCElement{
			var res = trussMembers.OrderBy(x => x.CurveOfInstance.GetEndPoint(0), leftToRightComparer)
				.ThenBy(x => x.CurveOfInstance.GetEndPoint(0), bottomToTopComparer)
				.ToList();
			try{
				var target = new List<T>();
				// Trusses have no _frame, so they keep the plain direction order.
				if(_frame != null){
					var st = new NumberByLeftThenByTopSpecialCaseKings(
						_frame,
						_doc,
						_frame.CommonWallFrameInfo.FrameV.LeftToRight,
						_frame.CommonWallFrameInfo.FrameV.BottomToTop);

					var orderedByNewSystem = new SortNumberElementsInFrame(_frame, _doc, st)
						.SortNumber().OrderBy(x => x.NumberInt).ToList();

					// koji su u novom sistemu, poredjasj po novom sistemu
					var existingInNewSystem
						= res.Where(x => orderedByNewSystem.Any(y => y.Element.Id == x.InstanceElement.Id)).ToList();

					// koji nisu u novom sistemu, poredjaj po starom sistemu
					var notExistingInNewSystem
						= res.Where(x => orderedByNewSystem.All(y => y.Element.Id != x.InstanceElement.Id)).ToList();

					// Walking the numbered list keeps the numbering order; for example, res
					// [A,B,C] numbered as [C,A] gives target [C,A,B].
					foreach(var itemInNewSystem in orderedByNewSystem){
						var item = existingInNewSystem
							.Find(x => x.InstanceElement?.Id == itemInNewSystem.Element.Id);
						if(item != null){
							target.Add(item);
						}
					}

					target.AddRange(notExistingInNewSystem);

					return target;
				}
			} catch(Exception e){ }

			return res;
		}

		/// <summary>
		/// The value is always written with exactly three decimals, so 304.8 becomes "304.800". The
		/// decimal separator is always a point, whatever the current culture.
		/// </summary>
		static string To3DigitsDecimalPlace(double coord) => string.Format(CultureInfo.InvariantCulture, "{0:0.000}", coord);

		/// <summary>
		/// Converts internal units to millimetres and rounds to three decimals; for example, 0.5
		/// becomes 152.4.
		/// </summary>
		private static double GetCoord(double coord2d) => Math.Round(UnitUtils.ConvertFromInternalUnits(coord2d, DisplayUnitType.DUT_MILLIMETERS), 3);
	}
}
