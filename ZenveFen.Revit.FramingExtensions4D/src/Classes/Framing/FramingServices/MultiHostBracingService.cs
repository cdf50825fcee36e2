/*
 * Interactive bracing commands for framed walls: adding braces between studs the user picks,
 * editing one brace through a settings dialog, deleting braces, and adding corner braces. Each
 * command turns the picked element into a WallAndFrames pair and works on its first frame,
 * Frames[0]. That frame's BracingManager holds the brace segments, and a segment is found by the
 * unique id of one of its beams. After a change, a full FramingUpdater pass runs only when the
 * global short-update flags are both off. Exceptions are swallowed in each public method, so
 * callers only see Succeeded or Cancelled.
 */
using System;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using ZenveFen.Common.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Actions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using Ac.Mui;
using Ac.ProgressBar;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices {
	public static class MultiHostBracingService {
		/// <summary>
		/// Добавляет распорки между стойками, перед добавлением запрашивает их у пользователя с помощью выбора
		/// </summary>
		/// <param name="uiDoc"></param>
		/// <param name="continious">Добавить непрерывный процесс или только один проход, если true - то бесконечно просто запрашивает выбор</param>
		/// <returns></returns>
		public static Result AddBracingBetweenStudsWithSearch(UIDocument uiDoc, bool continious,
			Bracing.Brace.BraceAddPossiton bracePossition = Bracing.Brace.BraceAddPossiton.ToExternalSide,
			bool isCornerBrace = false)
		{
			try {
				XYZ studLocation;
				FamilyInstance studInst1;

				// A null filter leaves the selection unrestricted; for a corner brace in the wood
				// tool, only horizontal frame elements (plates) can be picked and the prompt
				// changes to match.
				ISelectionFilter f = null;
				var message = FramingLocalizationUtils.GetString("messageSelectStudOrPlate");
				if (isCornerBrace && GLOBAL_STATE.IsWoodTool()) {
					f = new OnlyHorizontalFrameElementSelectionFilter();
					message = FramingLocalizationUtils.GetString("messageSelectPlate");
				}

				WallAndFrames selectedFrame = WallStudSelectionManager
					.GetSingleFrameFromStud(uiDoc, out studInst1, out studLocation, false, message, f);

				SelectionUtils.ClearSelection(uiDoc);
				if (selectedFrame != null) {
					// Arc walls are not handled here, so the command stops before any brace is
					// placed.
					if (selectedFrame.IsArc()) {
						return Result.Cancelled;
					}
					// A frame without a main layer is reported as a changed host structure and
					// nothing is added.
					if (selectedFrame.Frames[0].LayerInfo.MainLayer == null) {
						FrameActionUtils.FrameHostStructureChanged(selectedFrame.FrameHost);
						return Result.Cancelled;
					}
					// Ensures the bracing manager exists, seeding it from the frame's default
					// info, before its settings are read on the next line.
					selectedFrame.Frames[0].InitBracingManagerIfEmpty(selectedFrame.Frames[0].GetDefaultFrameInfo());
					BracingInfo bracingInfo = selectedFrame.Frames[0].BracingManager.BracingSettings;
					// Corner braces use their own settings object; IsCornerBrace and AddToSide are
					// then written onto whichever object was chosen.
					if (isCornerBrace) {
						bracingInfo = selectedFrame.Frames[0].BracingManager.CornerBracingSettings;
					}
					bracingInfo.IsCornerBrace = isCornerBrace;
					bracingInfo.AddToSide = bracePossition;
					// Each successful AddBrace reports the last stud it reached. In continuous
					// mode that stud becomes the next start, which chains braces along the wall;
					// otherwise the user picks a new start stud in the same frame. The loop ends
					// on a non-success result, a null last stud or location, or an empty pick.
					while (BraceUtils.AddBrace(uiDoc, selectedFrame, studInst1, studLocation, out FamilyInstance lastStud, out XYZ lastStudLocation, bracePossition, bracingInfo) == Result.Succeeded) {
						DocumentRefreshUtils.RegenerateWithRefreshActiveView(uiDoc);
						if (lastStud == null || lastStudLocation == null) {
							break;
						}
						studInst1 = lastStud;
						studLocation = lastStudLocation;
						if (!continious) {
							studInst1 = StudSelectionManager.GetSingleStud(uiDoc, selectedFrame, out studLocation);
							if (studInst1 == null) {
								break;
							}
						}
					}
				}
			} catch {
			}
			// Also reached after a swallowed exception.
			return Result.Succeeded;
		}

		/// <summary>
		/// Редактирует существующие распорки
		/// </summary>
		/// <param name="uiDoc"></param>
		/// <returns></returns>
		public static Result PromptToModifyBrace(UIDocument uiDoc, string progressCaption)
		{
			Result result = Result.Succeeded;
			try {
				// Refreshes the global beam type cache from this document, which is then handed to
				// the edit dialog.
				GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document);
				FamilyInstance studInst1;
				WallAndFrames selectedFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out studInst1,
					FramingLocalizationUtils.GetString("messageSelectBrace"), new BraceSelectionFilter(), true, false);
				SelectionUtils.ClearSelection(uiDoc);
				if (studInst1 != null && selectedFrame?.FrameHost != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0) {
					if (selectedFrame.Frames[0].LayerInfo.MainLayer == null) {
						FrameActionUtils.FrameHostStructureChanged(selectedFrame.FrameHost);
						return Result.Cancelled;
					}
					return ModifyBrace(selectedFrame, studInst1, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_STATE.FRAME_HOST_TYPE, progressCaption);
				}
			} catch {
			}
			return result;
		}

		public static Result ModifyBrace(WallAndFrames selectedFrame, Element selectedBrace, BeamTypesCahce beamCache, FrameHostType frameHostType, string progressCaption) {
			try {
				// Requires an existing BracingManager; without one, nothing is edited and the
				// method falls through to Succeeded.
				if (selectedFrame != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0 && selectedFrame.Frames[0].BracingManager != null) {
					Document doc = selectedBrace.Document;
					string braceUid = selectedBrace.UniqueId;
					DiagonalFrameSegment braceSegment = selectedFrame.Frames[0].BracingManager.GetBraceByBeamUid(braceUid);
					if (braceSegment != null) {
						// The updater is taken before editing because its MainLayer is needed when
						// the frame is persisted.
						FramingUpdater updater = FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, selectedFrame.Frames[0]);
						Forms.MainWindow pws = new Forms.MainWindow(frameHostType);
						pws.Init(braceSegment.GetBraceSettings(selectedFrame.Frames[0]), selectedFrame.Frames[0], doc, 787, beamCache);
						pws.SetTitle(progressCaption, doc, selectedFrame.Frames[0]);
						// Hides the configuration panel and uses a fixed height, so only the brace
						// settings are shown.
						pws.configGrid.Visibility = Visibility.Collapsed;
						pws.configBorder.Visibility = Visibility.Collapsed;
						pws.Height = 580;

						ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(pws, "ModifyBraceWindowSettings.xml");
						pws.ShowDialog();
						// Only an OK result applies changes; a false or missing result returns
						// Cancelled.
						if (pws.DialogResult.HasValue) {
							if (pws.DialogResult.Value) {
								try {
									Progress.Show(progressCaption, true);
									Progress.ShowCancelButton();
									Progress.SetComment(FramingLocalizationUtils.GetString("messageUpdatingBracing"));
									// Copies the edited settings into the segment, then persists
									// the frame data on its host.
									braceSegment.SetBraceSettings(selectedFrame.Frames[0]);
									selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost, updater.MainLayer);

									#region Brace update


									WallFramingManager manager = WallFramingManager.GetFrameManager(selectedFrame.FrameHost, selectedFrame.Frames[0]);
									Bracing.Brace.BraceUpdater braceUpdater = new Bracing.Brace.BraceUpdater(manager);
									var boxesNoWH = FrameBoxes.GetOpeningBoxesNoHeightWidth(manager);

									bool needDeletion;
									// needDeletion tells whether the segment must be removed. A
									// true return value exits with Cancelled before slope,
									// formulas and mark are applied.
									bool result = braceUpdater.UpdateBraceSegment(braceSegment, selectedFrame.Frames[0], boxesNoWH, out needDeletion);
									if (result) {
										return Result.Cancelled;
									}
									if (needDeletion) {
										DeleteBrace(braceSegment, doc, braceUid, selectedFrame.Frames[0]);
									} else {
										//Set Slop
										SlopeAngleCalculator.SetSlopeWithGround(manager, doc);
										// The wall's start-to-end direction is passed so that
										// formula parameters are computed relative to the wall.
										BeamAutoParameterFiller.AutoCalculateFormulasIfNeeded(selectedBrace as FamilyInstance, selectedFrame.Frames[0].CommonWallFrameInfo.StartToEndDirection.GetXYZ(), selectedFrame.Frames[0], doc);

										//Mark
										FrameMarker.GetFrameMarker(selectedFrame.Frames[0], selectedFrame.FrameHost).SetFramingMark(selectedBrace, StudType.BracingStud);
										// The segment is updated a second time after marking, with
										// opening boxes recomputed from the manager.
										result = new Bracing.Brace.BraceUpdater(manager).UpdateBraceSegment(braceSegment, selectedFrame.Frames[0], FrameBoxes.GetOpeningBoxesNoHeightWidth(manager), out needDeletion);
									}
									// A full frame update runs only for non-corner braces when
									// both short-update flags are off; if UpdateFrame returns true
									// the result is Cancelled.
									if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && !braceSegment.BracingSettings.IsCornerBrace && !GLOBAL_SETTINGS.BraceOperationsAlwaysForceShortUpdate && FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, selectedFrame.Frames[0]).UpdateFrame(selectedFrame.Frames[0])) {
										return Result.Cancelled;
									}
									#endregion
								} catch {
								}
								return Result.Succeeded;
							}
						}
						return Result.Cancelled;
					}
				}
			} catch {
			}
			finally {
				// Runs on every exit path, including the early returns inside the try, so a shown
				// progress bar is always hidden.
				if (Progress.IsShown) {
					Progress.Hide(true);
				}
			}
			return Result.Succeeded;
		}

		private static void DeleteBrace(DiagonalFrameSegment braceSegment, Document doc, string braceUid,
			TotalFrame frame) {
			// Deletes the segment's beams from the document, then drops from the manager every
			// segment whose beam manager still lists the uid.
			braceSegment.RemoveAllBeams(doc);
			frame.BracingManager.Braces.RemoveAll(
				x => x.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(braceUid) == true);
		}

		public static Result PromptToDeleteBrace(UIDocument uiDoc) {
			Result result = Result.Succeeded;
			try {
				var frameHostAndStuds =
					WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new BraceSelectionFilter(),
						FramingLocalizationUtils.GetString("messageSelectBrace"));
				// Keeps prompting until the selection comes back empty; each pass deletes every
				// selected brace that maps to a segment.
				while (frameHostAndStuds.Any()) {
					foreach (var frameHoostSet in frameHostAndStuds) {
						foreach (var studsInFramePair in frameHoostSet.StudsInFrames) {
							foreach (var studInst in studsInFramePair.Item1) {
								// An element can be gone by now, for example when another selected
								// beam of the same segment was deleted earlier in the pass.
								if (!studInst.IsValidObject) {
									continue;
								}
								string braceUid = studInst.UniqueId;
								var frame = studsInFramePair.Item2;
								DiagonalFrameSegment braceSegment = frame.BracingManager.GetBraceByBeamUid(braceUid);
								if (braceSegment == null) {
									continue;
								}
								DeleteBrace(braceSegment, uiDoc.Document, braceUid, frame);
								// Same rule as in ModifyBrace; a true result from UpdateFrame ends
								// the whole command with Cancelled.
								if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && !GLOBAL_SETTINGS.BraceOperationsAlwaysForceShortUpdate && FramingUpdater.GetUpdaterForFrame(frameHoostSet.FrameHost, frame).UpdateFrame(frame)) {
									return Result.Cancelled;
								}
							}
						}
					}
					frameHostAndStuds = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new BraceSelectionFilter(),
						FramingLocalizationUtils.GetString("messageSelectBrace"),
						associatedElementsRemove: false);
					SelectionUtils.ClearSelection(uiDoc);
				}
			} catch {
			}
			return result;
		}

		public static Result PromptToAddCornerBrace(UIDocument uiDoc, Bracing.Brace.BraceAddPossiton braceSide) {
			// A corner brace is a single, non-continuous pass of the add command with the corner
			// flag set.
			return MultiHostBracingService.AddBracingBetweenStudsWithSearch(uiDoc, false,
				braceSide, true);
		}
	}
}
