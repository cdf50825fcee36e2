/*
 * Splits a wall frame's top plates, bottom plates, top covers and bottom pads at frame verticals
 * so that no piece is longer than the configured split length. The static entry points run it for
 * one selected frame or for every frame in the project. Each one builds a splitter through
 * AutoPlateSpliterFactory, appends the calculated splits to the frame's SplitsOfFrame, and then
 * rebuilds the frame with FramingUpdater. CalculateAutoSplitsOfPlates sets, per row, the plate end
 * that splitting starts from. CalculateAutoSplitInfo and GetSplit then walk along each plate and
 * choose the farthest vertical within reach for each cut.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split.PlateSplit {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Ac.Mui;
	using Ac.ProgressBar;
	using Autodesk.Revit.DB;
	using Autodesk.Revit.UI;
	using ZenveFen.Common;
	using Brite.Controls;
	using ZenveFen.Common.UI;
	using ZenveFen.Geometry;
	using ZenveFen.Revit.Extentions.InsertElements;
	using ZenveFen.Revit.Extentions.Utilities;
	using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
	using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
	using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
	using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
	using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
	using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
	using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
	using ZenveFen.Utilities;
	using ZenveFen.Utilities.AppDomainUtils;
	public class AutoPlateSplitter : IAutoPlateSplitter {
		/// <summary>
		/// Supplies the frame, its host and datum plane for all instance calculations; fixed at
		/// construction.
		/// </summary>
		readonly WallFramingManager _wallFramingMngr;

		public AutoPlateSplitter(WallFramingManager wallFramingManager) {
			this._wallFramingMngr = wallFramingManager;
		}

		public static Result AutoSplitTopBottomPlates(UIDocument uiDoc) {
			try {
				// Only the first frame of the host found from the selected stud is processed, and
				// arc walls are left unchanged.
				WallAndFrames wallAndFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, false);

				if (wallAndFrame != null) {
					if (!wallAndFrame.IsArc(false)) {
						TotalFrame enumerable = wallAndFrame.Frames.First();
						WallFramingManager frameMngr = WallFramingManager.GetFrameManager(wallAndFrame.FrameHost, enumerable);

						// True from the update (stopped, or an error in it) is reported as Cancelled;
						// other errors are swallowed and reported as Succeeded.
						bool stopped = AutoSplitAndUpdate(frameMngr, true);
						if (stopped) {
							return Result.Cancelled;
						}
					}
				}
			} catch { }
			return Result.Succeeded;
		}


		public static bool AutoSplitAndUpdate(WallFramingManager frameManager, bool startProgress) {
			try {
				// The factory result is used through CalculateAutoSplitsOfPlates, so the created
				// splitter may differ from this class.
				var splitter = new AutoPlateSpliterFactory(frameManager).Create();
				List<SegmentSplitInfo> splits = splitter.CalculateAutoSplitsOfPlates();
				// New splits are appended after any existing ones, not substituted for them,
				// before the frame is regenerated.
				frameManager.Frame.SplitsOfFrame.Splits.AddRange(splits);

				var frameUpdater = new FramingUpdater(frameManager.FrameHost, frameManager.Frame);
				bool result = frameUpdater.UpdateFrame(frameManager.Frame, startProgress, null, false, null, false);

				return result;
			} catch { }

			// Reached only when an exception occurs; callers read true as a stop, so a failed
			// split reports Cancelled upstream.
			return true;
		}

		public static Result AutoSplitAllFramesTopBottomPlates(UIDocument uiDoc) {
			try {
				Progress.Show("Auto Splitting Frames", true);
				ProgressUtilities.SetStatus(FramingLocalizationUtils.GetString("globalCaptionCollectingFrames", ""));
				Progress.ShowCancelButton();

				List<WallAndFrames> wallAndFramesList = AllProjectFrames.GetAllProjectFramesGroupedByHost(uiDoc.Document);
				int ii = 1;
				// The total counts every frame, including those of arc hosts. Those frames are
				// skipped without advancing ii, so the shown index can stay below the total.
				int totalCount = wallAndFramesList.Sum(x => x.Frames.Count);
				bool isAllArcFrames = false;
				// Declining the confirmation skips the loop and falls through to the final
				// Cancelled result.
				if (UserAllowsToContinue(totalCount)) {
					foreach (WallAndFrames wallAndFrames in wallAndFramesList) {
						// Once any arc host has been met, every later IsArc call receives true.
						if (!wallAndFrames.IsArc(isAllArcFrames)) {
							foreach (var frame in wallAndFrames.Frames) {
								Progress.SetTitle(string.Format("Auto Splitting Frames. {0} of {1}", ii++, totalCount));

								var frameMngr = new WallFramingManager(wallAndFrames.FrameHost, frame.LayerInfo.MainLayer, frame.DefaultFrameInfo, null);
								var splitter = new AutoPlateSpliterFactory(frameMngr).Create();
								List<SegmentSplitInfo> splits = splitter.CalculateAutoSplitsOfPlates();
								// Frames with no calculated splits are neither updated nor
								// committed.
								if (splits.Any()) {
									frame.SplitsOfFrame.Splits.AddRange(splits);

									var frameUpdater = new FramingUpdater(wallAndFrames.FrameHost, frame);
									bool stopped = frameUpdater.UpdateFrame(frame, false, null, false, null, false);
									// A stopped update ends the whole batch as cancelled;
									// otherwise the pending transaction is committed and the loop
									// continues.
									if (stopped) {
										return Result.Cancelled;
									} else {
										GlobalTransaction.CommitTransactionWallPlus();
									}
								}
							}
						} else {
							isAllArcFrames = true;
						}
					}
					return Result.Succeeded;
				}
			} catch { } finally {
				if (Progress.IsShown) {
					Progress.Hide(true);
				}
			}

			return Result.Cancelled;
		}

		/// <summary>
		/// Asks for confirmation with the frame count in the message; returns true only when the
		/// button keyed "OK" is chosen.
		/// </summary>
		private static bool UserAllowsToContinue(int totalCount) {
			string message = string.Format(
				Localization.GetString("globalMessageContinueToSplitTopBottomPlatesForAllFrames"),
				totalCount);

			var boxConfig = new MessageBoxExInfo {
				FormOwner = new RevitOwnerWindowHandler(),
				Text = message,
				Title = ConfigAppDomain.GetComponentDisplayName(),
				Icon = MessageBoxExIcons.Question,
				Buttons = new List<MessageBoxExButton>
				{
					new MessageBoxExButton("OK", "_"+Localization.GetString("buttonOK")),
					new MessageBoxExButton("Cancel", Localization.GetString("buttonCancel"))},
				UseOptionCheck = false
			};

			// The progress window is hidden while the modal box is open and shown again
			// afterwards.
			if (Progress.IsShown) {
				Progress.Hide(false);
			}
			string answer = MessageBoxExWPF.Show(
				boxConfig,
				new Forms.SmartAssemblies.MessageBoxWpfTemplates.SmartAssembliesMessageData() { Zero = message, Tag = "Normal" });
			if (Progress.IsShown) {
				Progress.Show(false);
			}

			return answer == "OK";
		}

		/// <summary>
		/// Collects the splits for all four plate groups in order: top plates, bottom plates, top
		/// covers, bottom pads. Any exception returns the splits gathered before it.
		/// </summary>
		public List<SegmentSplitInfo> CalculateAutoSplitsOfPlates() {
			var result = new List<SegmentSplitInfo>();
			try {
				Document doc = this._wallFramingMngr.FrameHost.Document;

				TotalFrame frame = this._wallFramingMngr.Frame;
				List<LineBeamAndSegmentUID> frameVerticals = TotalFrameUtils.GetFrameVerticalsForSplitPurposes(frame, doc);
				var commonWallFrameInfo = frame.CommonWallFrameInfo;
				DataClasses.DefaultConfig.ViewModel.ToolSettings toolSettings = commonWallFrameInfo.ToolsSettings;
				var settings = new AutoSplitSettings(toolSettings, false);

				List<Tuple<int, List<List<FamilyInstance>>>> topPlatesRows = frame.GetTopProfileBeamsInRows(doc);
				List<Tuple<int, List<List<FamilyInstance>>>> bottomPlatesRows = frame.GetBottomProfileBeamsInRows(doc);
				List<Tuple<int, List<List<FamilyInstance>>>> topCoverRows = frame.GetTopCoverBeamsInRows(doc);
				List<Tuple<int, List<List<FamilyInstance>>>> bottomPadRows = frame.GetBottomPadBeamsInRows(doc);

				int topRowCount = 0;
				if (topPlatesRows.Any()) {
					// Row indices come from Item1, so the count is the highest index plus one, not
					// the number of tuples.
					topRowCount = topPlatesRows.Max(x => x.Item1) + 1;
				}
				int bottomRowCount = 0;
				if (bottomPlatesRows.Any()) {
					bottomRowCount = bottomPlatesRows.Max(x => x.Item1) + 1;
				}
				// Maps a row index to the plate end (0 or 1) that splitting starts from, so
				// neighbouring rows start from opposite ends. With two top rows, row 0 gives
				// (0+1)%2 = 1 and row 1 gives 0. With one top row and one bottom row, the index is
				// raised first, so top row 0 gives 1 while bottom row 0 also gives 1.
				Func<int, int> calculateTopRowResidual = (rowNumber) => {
					if (topRowCount == 1 && bottomRowCount == 1) {
						rowNumber++;
					}
					if (topRowCount % 2 == 0) {
						return (rowNumber + 1) % 2;
					}
					return (rowNumber) % 2;
				};
				// Same alternation as the top rows, keyed only by the bottom row count; for three
				// rows the indices 0, 1, 2 give 0, 1, 0.
				Func<int, int> calculateBottomRowResidual = (rowNumber) => {
					if (bottomRowCount % 2 == 0) {
						return (rowNumber + 1) % 2;
					} else {
						return (rowNumber) % 2;
					}
				};

				foreach (Tuple<int, List<List<FamilyInstance>>> topPlatesRow in topPlatesRows) {
					if (this.IsSplitRowAllowed(topPlatesRow, true)) {
						settings.SplitFromEndPoint = calculateTopRowResidual(topPlatesRow.Item1);
						foreach (List<FamilyInstance> topPlements in topPlatesRow.Item2) {
							foreach (FamilyInstance plate in topPlements) {
								List<SegmentSplitInfo> autoSplits = this.CalculateAutoSplitInfo(plate, frameVerticals, settings, topPlatesRow.Item1, settings.SplitLength);
								if (autoSplits.Any()) {
									// Marks each split as belonging to the top side so later
									// processing can tell top cuts from bottom cuts.
									autoSplits.ForEach(x => x.Settings.Add(SettingsConstants.SplitTop, true));
									result.AddRange(autoSplits);
								}
							}
						}
					}
				}

				foreach (Tuple<int, List<List<FamilyInstance>>> bottomPlatesRow in bottomPlatesRows) {
					if (this.IsSplitRowAllowed(bottomPlatesRow, false)) {
						settings.SplitFromEndPoint = calculateBottomRowResidual(bottomPlatesRow.Item1);
						foreach (List<FamilyInstance> bottomPlements in bottomPlatesRow.Item2) {
							foreach (FamilyInstance plate in bottomPlements) {
								List<SegmentSplitInfo> autoSplits = this.CalculateAutoSplitInfo(plate, frameVerticals, settings, bottomPlatesRow.Item1, settings.SplitLength);
								if (autoSplits.Any()) {
									autoSplits.ForEach(x => x.Settings.Add(SettingsConstants.SplitBottom, true));
									result.AddRange(autoSplits);
								}
							}
						}
					}
				}

				// Cover rows continue the top-plate alternation: when top plates exist, cover row
				// 0 is treated as index 1, so it starts from the opposite end to plate row 0.
				int rowAdjustTopCover = 1;
				if (topRowCount == 0) {
					rowAdjustTopCover = 0;
				}
				// Covers and pads use settings built with the second argument true, and this
				// instance is shared by the pad loop below.
				settings = new AutoSplitSettings(toolSettings, true);
				foreach (Tuple<int, List<List<FamilyInstance>>> topCoverRow in topCoverRows) {
					settings.SplitFromEndPoint = calculateTopRowResidual(topCoverRow.Item1 + rowAdjustTopCover);
					foreach (List<FamilyInstance> tcs in topCoverRow.Item2) {
						foreach (FamilyInstance plate in tcs) {
							// The stored row number continues after the plate rows; with two top
							// plate rows, cover row 0 is recorded as row 2.
							List<SegmentSplitInfo> autoSplits = this.CalculateAutoSplitInfo(plate, frameVerticals, settings, topRowCount + topCoverRow.Item1, settings.SplitLength);
							if (autoSplits.Any()) {
								autoSplits.ForEach(x => x.Settings.Add(SettingsConstants.SplitTop, true));
								result.AddRange(autoSplits);
							}
						}
					}
				}

				// The pad offset is 1 only when the number of pad rows is odd and bottom plates
				// exist; otherwise pad indices go in unchanged.
				int rowAdjustBottomPad = 1;
				if (bottomPadRows.Count % 2 == 0) {
					rowAdjustBottomPad = 0;
				}
				if (bottomRowCount == 0) {
					rowAdjustBottomPad = 0;
				}
				foreach (Tuple<int, List<List<FamilyInstance>>> bottomPadRow in bottomPadRows) {
					settings.SplitFromEndPoint = calculateBottomRowResidual(bottomPadRow.Item1 + rowAdjustBottomPad);
					foreach (List<FamilyInstance> bpds in bottomPadRow.Item2) {
						foreach (FamilyInstance plate in bpds) {
							List<SegmentSplitInfo> autoSplits = this.CalculateAutoSplitInfo(plate, frameVerticals, settings, bottomRowCount + bottomPadRow.Item1, settings.SplitLength);
							if (autoSplits.Any()) {
								autoSplits.ForEach(x => x.Settings.Add(SettingsConstants.SplitBottom, true));
								result.AddRange(autoSplits);
							}
						}
					}
				}
			} catch { }
			return result;
		}

		private bool IsSplitRowAllowed(Tuple<int, List<List<FamilyInstance>>> row, bool top) {
			if (top) {
				return !HasTSpintsInTopRow(this._wallFramingMngr.Frame, row.Item1);
			} else {
				return !HasTSpintsInBottomRow(this._wallFramingMngr.Frame, row.Item1);
			}
		}

		public static bool HasTSpintsInTopRow(TotalFrame frame, int row) {
			try {
			} catch {
			}
			return false;
		}

		public static bool HasTSpintsInBottomRow(TotalFrame frame, int row) {
			try {
			} catch {
			}
			return false;
		}


		/// <summary>
		/// Walks along one plate from the chosen end, cutting at verticals until the rest fits
		/// within splitLength. Example: splitLength 16, lengthening 1, total 40, verticals every 4.
		/// The first reach is 15, so the cut is at 12 and 28 remains. The next reach is 16, so the
		/// cut is at 16 and 12 remains, which stops the loop with two splits.
		/// </summary>
		private List<SegmentSplitInfo> CalculateAutoSplitInfo(FamilyInstance plate, List<LineBeamAndSegmentUID> frameVerticals, AutoSplitSettings autoSplitSettings, int rowNumber, Double splitLength) {
			var result = new List<SegmentSplitInfo>();
			try {
				Curve baseLine = plate.GetLocationCurveCurve();

				var splitPlateStartEndLengthener = new SplitPlateStartEndLengthener(plate);
				// The measured length includes the start and end lengthening reported for the
				// plate, not only its location curve.
				double remainingBeamLength = baseLine.Length + splitPlateStartEndLengthener.GetStartLengthen() + splitPlateStartEndLengthener.GetEndLengthen();
				if (remainingBeamLength > splitLength) {
					// Unit direction from the chosen end toward the opposite end;
					// (SplitFromEndPoint + 1) % 2 selects the other end.
					XYZ baseVectorUnreliable = baseLine.GetEndPoint(autoSplitSettings.SplitFromEndPoint).GetVector(baseLine.GetEndPoint((autoSplitSettings.SplitFromEndPoint + 1) % 2));
					// Direction along the frame's LeftToRight axis, or its reverse, that GetSplit
					// uses as the projection axis.
					XYZ splitVector = this.PickBaseVector(baseVectorUnreliable, this._wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
					XYZ splitStartPoint = baseLine.GetEndPoint(autoSplitSettings.SplitFromEndPoint);

					// Moves the start point outward past the chosen end by that end's lengthening,
					// so distances are measured from the extended plate end.
					if (autoSplitSettings.SplitFromEndPoint == 0) {
						splitStartPoint = splitStartPoint + baseVectorUnreliable.Negate() * splitPlateStartEndLengthener.GetStartLengthen();
					} else {
						splitStartPoint = splitStartPoint + baseVectorUnreliable.Negate() * splitPlateStartEndLengthener.GetEndLengthen();
					}

					bool isFirstSplit = true;
					bool repeat = true;
					while (repeat) {
						Double localSplitLenth = splitLength;
						if (isFirstSplit) {
							isFirstSplit = false;
							// The first piece is shortened by SplitLengthening, matching the
							// lengthening that each cut adds to its piece.
							localSplitLenth = splitLength - autoSplitSettings.SplitLengthening;
						}

						SegmentSplitInfo split = this.GetSplit(frameVerticals, autoSplitSettings, rowNumber, baseVectorUnreliable, splitStartPoint, splitVector, out var splitDistance, localSplitLenth, remainingBeamLength);
						if (split != null) {
							// A vertical found at distance zero lies at the current start point;
							// cutting there would not advance, so the walk stops.
							if (splitDistance.Value.IsZero()) {
								repeat = false;
							} else {
								result.Add(split);
								splitStartPoint =
									splitStartPoint + baseVectorUnreliable * splitDistance.Value;
								remainingBeamLength -= splitDistance.Value;
								if (remainingBeamLength.IsLessOrEqual(splitLength)) {
									repeat = false;
								}
							}
						} else {
							repeat = false;
						}
					}

					// Each cut is expanded into a pair, so the returned list holds twice as many
					// entries as the cuts found.
					return CalculateAdditionalDataAndMirroredSplits(autoSplitSettings, result);
				}
			} catch { }
			return result;
		}

		/// <summary>
		/// Attaches lengthening data to each split and adds a copy carrying the reversed data. Both
		/// entries of a pair share the split plane, and the entry whose lengthening faces the
		/// walk's start comes first.
		/// </summary>
		public static List<SegmentSplitInfo> CalculateAdditionalDataAndMirroredSplits(AutoSplitSettings autoSplitSettings, List<SegmentSplitInfo> splits) {
			var list = new List<SegmentSplitInfo>();
			for (int ii = 0; ii < splits.Count; ii++) {
				var setting = new AutoSplitPlateData();
				if (ii == 0) {
					if (autoSplitSettings.SplitFromEndPoint == 0) {
						// Splitting from end 0 lengthens the piece's End side; splitting from end
						// 1 lengthens its Start side.
						setting.LengthenEnds = LengthenEndType.End;
						setting.LengthenEnd = autoSplitSettings.SplitLengthening;
					} else {
						setting.LengthenEnds = LengthenEndType.Start;
						setting.LengthenStart = autoSplitSettings.SplitLengthening;
					}
				} else {
					if (autoSplitSettings.SplitFromEndPoint == 0) {
						setting.LengthenEnds = LengthenEndType.End;
						setting.LengthenEnd = autoSplitSettings.SplitLengthening;
					} else {
						setting.LengthenEnds = LengthenEndType.Start;
						setting.LengthenStart = autoSplitSettings.SplitLengthening;
					}
				}
				splits[ii].SetSerializedSetting(SettingsConstants.SplitFromAutoSplitPlateSettings, setting);


				// The clone is a deep copy through XML serialization, so its settings can change
				// without touching the original. Its SplitPlane is then taken directly from the
				// original.
				SegmentSplitInfo mirroredSplit = ZenveFen.Utilities.SerializationUtils.Serializer.CloneObjectByXmlSerialization(splits[ii]);
				mirroredSplit.SplitPlane = splits[ii].SplitPlane;
				var mirroredSetting = setting.GetReversed();
				mirroredSplit.SetSerializedSetting(SettingsConstants.SplitFromAutoSplitPlateSettings, mirroredSetting);
				if (autoSplitSettings.SplitFromEndPoint == 0) {
					list.Add(splits[ii]);
					list.Add(mirroredSplit);
				} else {
					list.Add(mirroredSplit);
					list.Add(splits[ii]);
				}
			}
			return list;
		}


		/// <summary>
		/// Here splitVector receives the plate direction and baseVector the frame axis chosen by
		/// PickBaseVector. Returns a split at the farthest vertical that lies within splitLength of
		/// the start point and still leaves at least MinimalTimberLength after lengthening. The out
		/// distance is set only when a vertical qualifies.
		/// </summary>
		private SegmentSplitInfo GetSplit(List<LineBeamAndSegmentUID> frameVerticals, AutoSplitSettings autoSplitSettings, int rowNumber, XYZ splitVector, XYZ splitStartPoint, XYZ baseVector, out Double? splitDistanceFromSplitPoint, Double splitLength, Double remainingBeamLength) {
			splitDistanceFromSplitPoint = null;
			try {
				Dictionary<Double, List<LineBeamAndSegmentUID>> linesDictionary = frameVerticals
					.GroupBy(x => GetDistanceOnSlope(splitVector, splitStartPoint, x.SegmentLine.GetMiddlePointOfCurve(), baseVector))
					.ToDictionary(x => x.Key, x => x.ToList());
				List<KeyValuePair<Double, List<LineBeamAndSegmentUID>>> linesList = linesDictionary.OrderBy(x => x.Key).ToList();

				// Verticals behind the start point are discarded so the walk moves forward only.
				linesList.RemoveAll(x => x.Key < 0.0);

				LineBeamAndSegmentUID lsSingle = null;

				foreach (KeyValuePair<Double, List<LineBeamAndSegmentUID>> line in linesList) {
					// Because the keys are in ascending order, each qualifying vertical overwrites
					// the last one, so the largest qualifying distance wins. A distance equal to
					// splitLength within tolerance is accepted.
					if ((line.Key >= 0.0 && line.Key < splitLength) || line.Key.IsDoublesEqual(splitLength)) {
						if ((remainingBeamLength - line.Key - autoSplitSettings.SplitLengthening).IsMoreOrEqual(autoSplitSettings.MinimalTimberLength)) {
							splitDistanceFromSplitPoint = line.Key;
							lsSingle = line.Value.FirstOrDefault();
						}
					}
				}

				if (splitDistanceFromSplitPoint.HasValue && lsSingle != null) {
					var split = new SegmentSplitInfo();
					if (lsSingle.SegmentLine != null) {
						split.SplitPlateType = SplitPlateTypes.All;
						split.SplitReason = SplitReasons.TopBottomPlateSplit;
						// The cut plane is built from the datum plane's LeftToRight vector and the
						// first end point of the chosen vertical.
						split.SplitPlane = new FrameDatumPlane(this._wallFramingMngr.FrameHost, PlaneUtils.NewPlane(this._wallFramingMngr.DatumPlane.LeftToRight, lsSingle.SegmentLine.GetEndPoint(0)));
						split.Settings.Add(SettingsConstants.SplitingStudUID, lsSingle.SegmentBeamUID);
						split.Settings.Add(SettingsConstants.PlateRowNumber, rowNumber);
						split.Settings.Add(SettingsConstants.SplitReasonIsAutoPlateSplit, true);
					}
					return split;
				}
			} catch {
			}
			return null;
		}

		private XYZ PickBaseVector(XYZ splitVector, XYZ baseVector) {
			// The result is always the frame axis or its reverse, picked by IsVectorPointingToSide
			// against the plate direction.
			if (splitVector.IsVectorPointingToSide(baseVector)) {
				return baseVector;
			} else {
				return baseVector.Negate();
			}
		}

		/// <summary>
		/// Converts the distance to a point, measured along the base axis, into a distance along
		/// the sloped plate by dividing by the cosine between the plate direction and the axis.
		/// Example: a projection of 1.5 on a plate at 60 degrees to the axis, where the dot product
		/// is 0.5, gives 3.
		/// </summary>
		public Double GetDistanceOnSlope(XYZ slopeVector, XYZ otherSlopeP0, XYZ otherSlopeP1, XYZ baseVector) {
			Double lineLength = GetLengthOnBaseVector(otherSlopeP0, otherSlopeP1, baseVector);

			Double result = lineLength / slopeVector.DotProduct(baseVector);

			return result;
		}

		public XYZ GetLenghtVectorOnBaseVector(XYZ slopeP0, XYZ slopeP1, XYZ baseVector) {
			Double lineLength = GetLengthOnBaseVector(slopeP0, slopeP1, baseVector);

			// Subtracting slopeP0 cancels, so the result is baseVector scaled by the projected
			// length.
			XYZ result = (slopeP0 + baseVector * lineLength) - slopeP0;

			return result;
		}

		public static Double GetLengthOnBaseVector(XYZ slopeP0, XYZ slopeP1, XYZ baseVector) {
			XYZ slopeVector = slopeP0.GetVector(slopeP1);

			Double dotProduct = slopeVector.DotProduct(baseVector);

			// Multiplies the distance between the points by the dot product of their direction
			// with baseVector. For a unit direction this is the signed length projected onto
			// baseVector, which is negative for points behind slopeP0.
			Double result = slopeP0.DistanceTo(slopeP1) * dotProduct;

			return result;
		}
	}
}
