/*
 * Lets a user edit the additional framing element that a selected stud belongs to, then rebuilds
 * the framing. PromptToAdditionalElement looks the stud up in the first frame of the selection and
 * resolves horizontal or vertical group data to the group's lead member. Vertical blocks go to
 * their own service; other matches open a MainWindow dialog, and if nothing matches, an end
 * segment is tried instead. After a confirmed dialog the frame is persisted, and then either a
 * short update of just that element or a full frame update runs. UpdateSingleHorAdditionalGroup
 * chooses between these for horizontal groups, and its four-argument overload runs the short
 * update inside a progress window that it hides at the end if still shown.
 */
using Ac.Mui;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using static ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.MultiHostMiscServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using Prism.Events;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
	public static class AdditionalHorizontalElementModify
	{
		/// <summary>
		/// Returns Succeeded when the dialog is cancelled or the rebuild finishes, and Failed when
		/// nothing matching the stud is found, the rebuild is stopped or fails, or any exception is
		/// thrown.
		/// </summary>
		public static Result PromptToAdditionalElement(WallAndFrames selectedFrame, Element selectedStud,
			Framing.FramingServices.MultiHostMiscServices.ModifyAdditionalCaptions captions, BeamTypesCahce beamCache,
			FrameHostType frameHostType)
		{
			try
			{
				// Only Frames[0] is ever used; with no selection, no frames or no
				// CommonWallFrameInfo the method skips everything and returns Failed.
				if (selectedFrame != null && selectedFrame.Frames is { Count: > 0 } &&
				    selectedFrame.Frames[0].CommonWallFrameInfo != null)
				{
					// Default title, kept only when the found data matches none of the types
					// checked below.
					string caption = Localization.GetString("cChageAdditionalElements");
					AdditionalElementType aux;
					Document doc = selectedStud.Document;
					var uid = selectedStud.UniqueId;
					AdditionalElementCreateData addHor = null;
					AdditionalVerticalCreateData addVert = null;
					// aux receives the kind of additional element found and is later passed to the
					// vertical dialog's Init.
					var info = selectedFrame.Frames[0].FindAdditionalElementByStud(uid, out aux);
					if (info is AdditionalElementCreateData)
					{
						addHor = info as AdditionalElementCreateData;
						// Replaces the member the stud belongs to with the group's main element,
						// so the dialog edits the group as a whole.
						addHor = AdditionalHorizontalGroupUpdater.GetMainGroupElementAdditionHorizontal(
							addHor, selectedFrame.Frames[0]);
						caption = captions.ModifyAdditionalHorizontal;
					}
					else if (info is AdditionalVerticalCreateData)
					{
						addVert = info as AdditionalVerticalCreateData;
						caption = captions.ModifyAdditionalStud;
						// For a grouped vertical element the member with the lowest NumberInGroup
						// is edited: members numbered 3, 1 and 4 give member 1. Vertical is
						// searched first; only if it holds one match or none are
						// VerticalSupportStuds searched.
						if (addVert is not null && !string.IsNullOrWhiteSpace(addVert.GroupUid))
						{
							var anotherCreateDatas =
								selectedFrame.Frames[0].AdditionalElementsManager.Vertical.FindAll(x =>
									x.GroupUid == addVert.GroupUid);
							if (anotherCreateDatas.Count > 1)
							{
								var minNumber = anotherCreateDatas.Min(x => x.NumberInGroup);
								addVert = anotherCreateDatas.Find(x => x.NumberInGroup == minNumber);
							}
							else
							{
								var anotherCreateDatasAdd =
									selectedFrame.Frames[0].AdditionalElementsManager.VerticalSupportStuds.FindAll(
										x => x.GroupUid == addVert.GroupUid);
								if (anotherCreateDatasAdd.Count > 1)
								{
									var minNumber = anotherCreateDatasAdd.Min(x => x.NumberInGroup);
									addVert = anotherCreateDatasAdd.Find(x => x.NumberInGroup == minNumber);
								}

								// The support-stud caption is used whenever any support stud
								// shares the GroupUid, even a single one.
								if (anotherCreateDatasAdd.Any())
								{
									caption = captions.ModifyAdditionalSupportStud;
								}
							}
						}
					}
					else if (info is AdditionalVerticalBlock.AdditionalVerticalBlock)
					{
						// Vertical blocks are handled entirely by their own service with its own
						// dialog; its bool maps straight to Succeeded or Failed.
						var isMod = AdditionalVerticalBlockServices.Modify(
							info as AdditionalVerticalBlock.AdditionalVerticalBlock,
							selectedFrame, beamCache, doc,
							Localization.GetString("cChageVerticalBlockElements"));
						if (isMod)
						{
							return Result.Succeeded;
						}

						return Result.Failed;
					}

					if (info != null)
					{
						bool isUpdated = false;
						// Taken before the dialog so its MainLayer is at hand to persist the
						// edited frame.
						var framingUpdater =
							FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, selectedFrame.Frames[0]);
						MainWindow form = new MainWindow(frameHostType);
						if (addHor != null)
						{
							form.Init(addHor, selectedFrame.Frames[0],
								doc, 99, beamCache, FormShowReason.ModifyInstanceConfiguration);
						}
						else
						{
							form.Init(addVert, selectedFrame.Frames[0],
								doc, 999, beamCache, true, aux);
						}


						form.SetTitle(caption, doc, selectedFrame.Frames[0], null);
						// Captured before the dialog so the choice of update path reflects
						// splitting that existed before the edit; if either value is true, the
						// full frame update is used for horizontal groups.
						var horizontalSplittersPriorToChanges =
							VerticalFreeNoggingsFromHorSplitter.HasSplitingHorizontals(selectedFrame.Frames[0]) ||
							selectedFrame.Frames[0].SplitsOfFrame.StudSplits.Splits.Any();
						bool oldIsCrossedStuds = (addHor != null && addHor.SplitCrossedStuds) ||
						                         horizontalSplittersPriorToChanges;
						if (addHor != null)
						{
							// The callback repeats the same Init call with the same arguments; the
							// dialog decides when to invoke it.
							form.ShowDialogModifyAdditional(() =>
							{
								form.Init(addHor, selectedFrame.Frames[0],
									doc, 99, beamCache, FormShowReason.ModifyInstanceConfiguration);
							});
						}
						else
						{
							form.ShowDialogModifySupportStud(() =>
							{
								form.Init(addVert, selectedFrame.Frames[0],
									doc, 999, beamCache, true, aux);
							});
						}


						// Any result other than true, such as a cancel, leaves the model untouched
						// and returns Succeeded.
						if (form.DialogResult == true)
						{
							// Stores the edited configuration on the host before any geometry is
							// rebuilt.
							selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost, framingUpdater.MainLayer);
							if (addHor != null)
							{
								try
								{
									UpdateSingleHorAdditionalGroup(framingUpdater, addHor,
										selectedFrame.Frames[0], selectedFrame.FrameHost, oldIsCrossedStuds);
									// isUpdated becomes true only when the progress window is
									// still shown and the user stopped it.
									isUpdated = Progress.IsShown && Progress.WasTerminatedByUser;
								}
								finally
								{
									if (Progress.IsShown)
									{
										Progress.Hide();
									}
								}
							}
							else if (addVert != null)
							{
								try
								{
									// Short path: only this vertical element is rebuilt, with
									// support-stud data going to the group updater and other
									// vertical data to AdditionalStudUpdater; the full path
									// rebuilds the whole frame without persisting again.
									if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
									{
										FramingUpdater.StartProgress(true);
										Progress.SetComment(Localization.GetString("messageUpdatingAdditionalElements"));
										framingUpdater.Init(selectedFrame.Frames[0]);
										if (addVert is AdditionalVerticalAdditionalStudCreateData)
										{
											new AdditionalVerticalSupportStudGroupUpdater(framingUpdater)
												.UpdateSingleAdditionalVerticalSupportStudAdditionalElement(
													addVert as AdditionalVerticalAdditionalStudCreateData,
													Framing.Studs.FrameBoxes.GetOpeningBoxesNoHeightWidth(
														framingUpdater._frameManager)
													, framingUpdater.GetOpeningBoxesFromElements(true));
										}
										else
										{
											new
												AdditionalStudUpdater(framingUpdater._frameManager.FrameHost.Document)
												.UpdateSingleAdditionalVerticalAdditionalElement(
													framingUpdater,
													addVert,
													selectedFrame.Frames[0],
													framingUpdater._frameManager,
													Framing.Studs.FrameBoxes.GetOpeningBoxesNoHeightWidth(framingUpdater
														._frameManager)
													, framingUpdater.GetOpeningBoxesFromElements(true));
										}

										// CreatedSegment may be null, in which case no beam widths
										// are set.
										addVert.CreatedSegment?.GetAllBeams(doc)
											.ForEach(x => x.SetCurentLayerWidth(selectedFrame.Frames[0]
												.GetCurrentLayerWidth()));
										// Persisted a second time because the short update changed
										// the frame after the save made before the update.
										selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost,
											framingUpdater.MainLayer);
										isUpdated = Progress.IsShown && Progress.WasTerminatedByUser;
									}
									else
									{
										isUpdated = framingUpdater.UpdateFrame(selectedFrame.Frames[0], true,
											persist: false);
									}
								}
								finally
								{
									if (Progress.IsShown)
									{
										Progress.Hide();
									}
								}
							}
							else
							{
								// Reached only when neither horizontal nor vertical data was
								// found, so the whole frame is rebuilt.
								isUpdated = framingUpdater.UpdateFrame(selectedFrame.Frames[0], true, persist: false);
							}

							// A false isUpdated gives Succeeded and a true one gives Failed; on
							// the short paths true means the user stopped the progress window.
							if (!isUpdated)
							{
								return Result.Succeeded;
							}

							return Result.Failed;
						}

						return Result.Succeeded;
					}

					// No additional element contains the stud, so the stud is checked against the
					// frame's end segments.
					var endSegInd = 0;
					var endSegment = selectedFrame.Frames[0].FindEndSegmentByStud(uid, out endSegInd);
					if (endSegment != null)
					{
						bool isUpdated = false;
						var framingUpdater =
							FramingUpdater.GetUpdaterForFrame(selectedFrame.FrameHost, selectedFrame.Frames[0]);
						MainWindow form = new MainWindow(frameHostType);
						// The dialog is widened to 1065 and its configuration grid and border are
						// hidden before it is shown.
						form.Init(endSegment, selectedFrame.Frames[0], doc, 4, beamCache);
						form.Width = 1065;
						form.configGrid.Visibility = System.Windows.Visibility.Collapsed;
						form.configBorder.Visibility = System.Windows.Visibility.Collapsed;
						form.ShowDialog();
						if (form.DialogResult == true)
						{
							selectedFrame.Frames[0].PersistOn(selectedFrame.FrameHost, framingUpdater.MainLayer);
							isUpdated = framingUpdater.UpdateFrame(selectedFrame.Frames[0], true, persist: false);
							if (!isUpdated)
							{
								return Result.Succeeded;
							}

							return Result.Failed;
						}

						return Result.Succeeded;
					}
				}
			}
			catch
			{
			}

			// Reached when the preconditions fail, when neither lookup finds the stud, or after
			// any exception is swallowed.
			return Result.Failed;
		}


		/// <summary>
		/// The short update is used only when the short-update setting is on and nothing split
		/// studs before the change; for example, setting on and flag false gives the short path,
		/// and a flag of true always gives the full update.
		/// </summary>
		public static void UpdateSingleHorAdditionalGroup(FramingUpdater framingUpdater, AdditionalElementCreateData hor,
			TotalFrame frame, FramingHost frameHost, bool horAdditionalIsSplittingStudsPriorToModify)
		{
			var useShortUpdate = !horAdditionalIsSplittingStudsPriorToModify &&
			                     GLOBAL_SETTINGS.UseShortUpdateWerePossible;
			if (useShortUpdate)
			{
				UpdateSingleHorAdditionalGroup(framingUpdater, hor, frame, frameHost);
				// The short update does not apply the frame's current layer width to the group's
				// beams, so it is set on each of them here.
				hor.GetAllBeams(frameHost.Document).ForEach(x =>
					x.SetCurentLayerWidth(frame.GetCurrentLayerWidth()));
				return;
			}

			// persist is false because PromptToAdditionalElement already persisted the frame
			// before calling in.
			framingUpdater.UpdateFrame(frame, true, persist: false);
		}

		public static void UpdateSingleHorAdditionalGroup(FramingUpdater framingUpdater, AdditionalElementCreateData hor,
			TotalFrame frame, FramingHost frameHost)
		{
			try
			{
				FramingUpdater.StartProgress(true);
				Progress.SetComment(Ac.Mui.Localization.GetString("messageUpdatingAdditionalElements"));
				var updater = new AdditionalHorizontalGroupUpdater(framingUpdater);
				// Rebuilds only the members sharing hor.GroupUid, using the frame's opening boxes.
				updater.UpdateSingleAdditionalHorizontalAdditionalElement(hor.GroupUid, frame,
					framingUpdater._frameManager,
					Framing.Studs.FrameBoxes.GetOpeningBoxesNoHeightWidth(framingUpdater._frameManager));
				// When the group splits crossed studs, the vertical free noggings are rebuilt as
				// well: the opening boxes are loaded into the protection bounds with the vertical
				// block boxes, the noggings are updated with an empty second box list, and the new
				// studs are then marked.
				if (hor.SplitCrossedStuds)
				{
					var crossSplittngStudsBoxes =
						framingUpdater._frameManager.Frame.GetOpeningBoxes(framingUpdater._frameManager.FrameHost
							.Document, false, true, true);
					framingUpdater._frameManager.ProtectionBounds.SetOpeningElementBoxes(crossSplittngStudsBoxes);
					framingUpdater._frameManager.ProtectionBounds.SetVerticalBlockBoxes(frame,
						frameHost.Document);
					new UpdateNoggingsProcessManager(framingUpdater).UpdateVerticalFreeNoggings(
						crossSplittngStudsBoxes, new List<OrientedBoundingBoxFromElements>());
					framingUpdater.GetFrameMarker().SetFramingMark(frame.VerticalFreeNoggingManager,
						StudType.VerticalFreeNoggingStud);
				}

				// Persisted inside the try so the progress window is still hidden by the finally
				// block if saving throws.
				frame.PersistOn(frameHost, framingUpdater.MainLayer);
			}
			finally
			{
				if (Progress.IsShown)
				{
					Progress.Hide();
				}
			}
		}
	}
}
