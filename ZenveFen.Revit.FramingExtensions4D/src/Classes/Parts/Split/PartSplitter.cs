/*
 * Splits the parts of framed host objects into sheathing and panel pieces. Both public entry
 * points, for a batch of walls or for parts the user picks, reset the parts to their original
 * state and load the layer configuration for the host type. They then fill the shared base-class
 * state (FrameHost, FramesInHost, SelectedFrameHostLayersConfig) through InitData and call Apply
 * for external, internal and non-sheathing layers in that order. OffsetPart offsets one part and
 * then runs Split, which picks a dividing strategy and hands the division curves to a two-round or
 * N-round splitter. PostSplit then cuts the pieces with frame beams, records the applied
 * configuration and commits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Merge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SpliSinglePart;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ZenveFen.WorkshopDrawings.Model;
using Ac.Mui;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.ElementUtils.SelectionFilter;


using ZenveFen.ElementUtils.CutUtils;
using Ac.ProgressBar;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split
{
	public class PartSplitter : SheatingPartManagerBase
    {
	    private  Document _doc;

		public static bool NewNRoundSplitingAlgorithm = true;

        public PartSplitter(Document doc) : base(doc)
        {
	        _doc = doc;
        }




		/// <summary>
		/// Builds the wall list from the current selection. Selected entries are reduced to one per
		/// parent host id, so a host picked through several frames is split only once.
		/// </summary>
		public Result SplitParts(UIDocument uiDoc, string progressCaption)
		{
			List<WallAndFrames> selectedWalls = GetWallsAndFrames(uiDoc).DistinctByExt(x=>x.FrameHost.ParentHost.Id).ToList();
			return SplitParts(progressCaption, selectedWalls);
		}

		/// <summary>
		/// Returns Cancelled only when a reset is cancelled or the user stops the progress window.
		/// A null or empty list, and any exception (which is swallowed and ends the loop), still
		/// return Succeeded.
		/// </summary>
		public Result SplitParts(string progressCaption, List<WallAndFrames> selectedWalls)
		{



			if (selectedWalls?.Count > 0)
			{


				// A caller may already have opened the progress window. Remembering this lets the
				// finally block hide the window only when this call opened it, so an outer
				// progress display survives.
				bool progressWasActive = Progress.IsShown;

				try
				{

					if (progressWasActive == false)
					{

						Progress.Show(progressCaption, true);
						Progress.ShowCancelButton();
					}


					int count = 0;
					foreach (WallAndFrames wallAndFrames in selectedWalls)
					{

						// Parts of walls T-connected to this wall are created before this wall's
						// own parts are reset and split.
						Classes.Parts.Split.TConnectedWallsPartCreator.CreatePartsForTConnectedWallToThisWall(wallAndFrames);

						// The counter is incremented inside the format call, so the first wall is
						// shown as 1 of N rather than 0 of N.
						Progress.SetStatus(progressCaption + Environment.NewLine + string.Format(Localization.GetString("messageSplitingframeHostParts"),++count, selectedWalls.Count, wallAndFrames.FrameHost.ParentHost.GetMark()));

						List<Part> uspParts = ResetPartsManager.GetAllPartsWithSheathingPartsResetedToOriginal(wallAndFrames.FrameHost);

						if (ResetPartsManager.IsCanceled())
						{
							return Result.Cancelled;
						}

						// When the reset yields no parts, the host has not been divided into parts
						// yet. A part maker is created only if none is associated, and the
						// document is regenerated so the new parts can be read back. Errors here
						// are swallowed, and if no parts appear the wall is skipped.
						if (!uspParts.Any())
						{
							try
							{
								PartMaker pm = PartUtils.GetAssociatedPartMaker(wallAndFrames.FrameHost.Document,
									wallAndFrames.FrameHost.ParentHost.Id);
								if (pm == null)
								{
									PartUtils.CreateParts(wallAndFrames.FrameHost.Document,
										new List<ElementId> { wallAndFrames.FrameHost.ParentHost.Id });
								}

								wallAndFrames.FrameHost.Document.RegenerateDocument();

							}
							catch
							{
								// ignored
							}

							uspParts = PartUtilities.GetAllParts(wallAndFrames.FrameHost.DirectFrameHost);
						}
						else
						{
							// Parts already existed and were reset, so the reset work is committed
							// before the new split starts.
							GlobalTransaction.CommitTransactionWallPlus();
						}

						if (uspParts.Count > 0)
						{


							// The layer configuration is looked up by host type. A null result
							// means the type has no configuration, and the wall is then left
							// unsplit.
							SelectedFrameHostLayersConfig = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo
								.GetHostObjectLinkInfoUpdatedLightweightVersion(wallAndFrames.FrameHost.ParentHost.GetHostObjectType(), null);
							if (SelectedFrameHostLayersConfig != null)
							{

								// Both arguments get the full part list here. The single-part path
								// below passes only the selected part first and the host's full
								// part list second.
								FrameHost = InitData(uspParts, uspParts, wallAndFrames.FrameHost
									);

								FramesInHost = wallAndFrames.FrameHost.GetTotalFramesFromElement();

                                // Parts on hidden layers are hidden before the three Apply passes
                                // run.
                                HidePartsOfHiddenLayers(uspParts);

                                // Only the internal sheathing pass gets true for the last
                                // argument. The order of the passes is external, internal, then
                                // non-sheathing.
                                Apply(FrameHost, ExternalSheathingLayersAndParts, false);
								Apply(FrameHost, InternalSheathingLayersAndParts, true);
								Apply(FrameHost, NonSheathingLayersAndParts, false);

							}
						}

						// Cancellation is checked only after a whole wall is processed, so a wall
						// in progress is always finished.
						if (Progress.IsShown && Progress.WasTerminatedByUser)
						{
							return Result.Cancelled;
						}




					}
				}
				catch
				{
					// ignored
				}
				finally
				{
					// Runs on success, cancellation and swallowed exceptions alike. The window is
					// hidden only when this call showed it.
					if (Progress.IsShown && progressWasActive == false)
					{

						Progress.Hide(true);
					}
				}
			}



			
			return Result.Succeeded;
		}





		/// <summary>
		/// Shows the split form and keeps asking the user for parts while the form is open. Each
		/// picked part is reset and split. A cancelled reset closes the form and ends the command
		/// with Cancelled.
		/// </summary>
		public Result SplitSelectedPart(UIDocument uiDoc)
		{

			SplitSingleVM vm = new SplitSingleVM();

			if (vm.ShowSpliPartForm())
			{
				// Limits picking to elements of the Parts category.
				ZenveFen.ElementUtils.SelectionFilter.ElementCategoryFilter elementCategoryFilter = new ZenveFen.ElementUtils.SelectionFilter.ElementCategoryFilter(BuiltInCategory.OST_Parts);

				SelectionUtils.ClearSelection(uiDoc);

				// The loop ends only when the form is no longer shown. Closing the form is the
				// normal way out; cancelling a reset is the other.
				while (SplitSingleVM.IsFormShowing())
				{

					List<Part> parts = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, elementCategoryFilter, Localization.GetString("globalMessageSelectPartToSplit")).Cast<Part>().ToList();


					if (parts.Count > 0)
					{
						foreach (Part part in parts)
						{
							if (ResetAndSplitSelectedPart(part, uiDoc.Document) == Result.Cancelled)
							{
								vm.Close();
								return Result.Cancelled;
							}
						}
					}



				}

			}
			return Result.Succeeded;
		}


		/// <summary>
		/// Resets the top-most parent of the given part, so splitting always starts from the
		/// undivided original and not from an earlier piece. Cancel or skip in the reset manager
		/// returns Cancelled. A null reset result returns Succeeded without splitting anything.
		/// </summary>
		public Result ResetAndSplitSelectedPart(Part part, Document document)
		{

			
				Part loggedPart = ResetPartsManager.ResetSinglePart(part.GetPartsMostParentPart());

				if (ResetPartsManager.IsCanceled() || ResetPartsManager.IsSkip())
				{
					return Result.Cancelled;
				}

				if (loggedPart != null)
				{
					// The reset is committed and the view regenerated before splitting, so the
					// split works on the reset geometry. The split is then committed too.
					GlobalTransaction.CommitTransactionWallPlus();
					document.RegenerateWithRefreshActiveView();
					SplitSelectedPart(loggedPart);
					document.RegenerateWithRefreshActiveView();
					GlobalTransaction.CommitTransactionWallPlus();
				}

			return Result.Succeeded;
		}

		/// <summary>
		/// Only parts whose parent is a HostObject are processed. The selected part becomes the
		/// part to split, while all parts of the host are passed to InitData as context.
		/// </summary>
		private void SplitSelectedPart(Part part)
		{
			Element hostObject = part.GetPartParent();

			if (hostObject is HostObject)
			{
				WallAndFrames wallAndFrames = new WallAndFrames(hostObject as HostObject);

				wallAndFrames.Frames = (hostObject as HostObject).GetTotalFramesFromElement();

				SelectedFrameHostLayersConfig = Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(wallAndFrames.FrameHost
					.ParentHost.GetHostObjectType(), null);
				if (SelectedFrameHostLayersConfig != null)
				{
					FrameHost = InitData(new List<Part> {part}, ((HostObject) hostObject).GetAllParts(), wallAndFrames.FrameHost
						);

					FramesInHost = wallAndFrames.Frames;

					// The single-part path marks every layer entry for splitting before Apply
					// runs.
					SetSplitPartForAllPartAsModifyPartIsInProgress();

					Apply(FrameHost, ExternalSheathingLayersAndParts, false);
					Apply(FrameHost, InternalSheathingLayersAndParts, true);
					Apply(FrameHost, NonSheathingLayersAndParts, false);
				}



			}
		}


		/// <summary>
		/// Sets SplitParts to true on each entry of the three layer lists. A null list is skipped
		/// through the null-conditional call, and any exception is swallowed.
		/// </summary>
		private void SetSplitPartForAllPartAsModifyPartIsInProgress()
		{
			try
			{
				ExternalSheathingLayersAndParts?.ForEach(x => { x.SplitParts = true; });

				InternalSheathingLayersAndParts?.ForEach(x => { x.SplitParts = true; });

				NonSheathingLayersAndParts?.ForEach(x => { x.SplitParts = true; });
			}
			catch
			{
				// ignored
			}

		}



		/// <summary>
		/// Reads the layout, opening offset and start/end connection settings that the
		/// configuration gives for this join, and applies the offsets. The part is split only if
		/// Revit accepts it for division and it belongs to one of the known sheathing layers. Any
		/// exception is swallowed, which can leave a part offset but unsplit.
		/// </summary>
		public override void OffsetPart(Part sheetingPart,
			PartOrSheathingConfiguration sheathingConfig, PartJoinInfo partJoinInfo,  XYZ starToEndDirection)
		{
			try
			{
				
				SheathingLayout sheathingLayout = sheathingConfig.GetSheathingLayout(partJoinInfo);

				SheathingOpeningOffset sheathingOpeningOffsetAdditional = sheathingConfig.GetSheathingOpeningOffsetAdditional(partJoinInfo);

				// The start side uses the join type of StartJoinInfo with true, and the end side
				// uses EndJoinInfo with false. The same two settings are later passed to the
				// splitters for the part ends.
				PartConnectionSettings startConnectionSettings = sheathingConfig.GetPartEndConnectionSettings(partJoinInfo, partJoinInfo.StartJoinInfo._wall0JoinType, true);

				PartConnectionSettings endConnectionSettings = sheathingConfig.GetPartEndConnectionSettings(partJoinInfo, partJoinInfo.EndJoinInfo._wall0JoinType, false);

				SetPartOffsets(sheetingPart, starToEndDirection, sheathingLayout,
					startConnectionSettings, endConnectionSettings, partJoinInfo, sheathingOpeningOffsetAdditional
					, sheathingConfig.GetStudMarkParameters(partJoinInfo));




				List<ElementId> partsToDivideIds = new List<ElementId> { sheetingPart.Id };

				if (PartUtils.ArePartsValidForDivide(Doc, partsToDivideIds))
				{
					// The part is matched by element id against the parts of each sheathing layer.
					// The first layer that contains it decides the compound layer used to find
					// split frames.
					LayerAndParts currentLayerWithParts =
						SheathingLayersAndParts.Find(x => x.Parts.Any(y => y.Id == sheetingPart.Id));


					if (currentLayerWithParts != null)
					{

						Split(sheetingPart, sheathingConfig, partJoinInfo, starToEndDirection, currentLayerWithParts, sheathingLayout, partsToDivideIds,
							startConnectionSettings, endConnectionSettings, out List<SplitByFrame> centersOfClosestFrameToSplitBy);
						
						// PostSplit receives the frames found during Split, so that beam cutting
						// uses the same frames that guided the division.
						PostSplit(sheetingPart, centersOfClosestFrameToSplitBy, sheathingLayout, sheathingConfig);


					}
				}
			}
			catch (Exception)
			{
				// ignored
			}

		}

		/// <summary>
		/// Finishes a split part. It applies instance naming for both configurations, cuts the
		/// pieces with frame beams when the layout asks for it, resets the dimension flips, stores
		/// the applied configuration on the top-most parent part, applies build-in-place and
		/// commits. Any exception is swallowed.
		/// </summary>
		private void PostSplit(Part sheetingPart, List<SplitByFrame> splitByFrames, SheathingLayout sheathingLayout, PartOrSheathingConfiguration sheathingConfig)
        {
            try
            {


				sheathingConfig.MakePartOrSheatingConfigInstanceNaming(sheathingConfig.SheathingConfiguration);
				sheathingConfig.MakePartOrSheatingConfigInstanceNaming(sheathingConfig.PanelingConfiguration);




				// After a division the part has child pieces. If there are none, the part was not
				// divided and is itself the only piece to cut and mark.
				List<Part> allParts = sheetingPart.GetAllParts();

				if (allParts.Count == 0)
				{
					allParts.Add(sheetingPart);
				}

				if (splitByFrames != null && splitByFrames.Any())
				{

					if (sheathingLayout.CutPartsWithVerticalFrameElements ||
						sheathingLayout.CutPartsWithHorizontalFrameElements)
					{
						{
							// Frames in the same layer as the sheathing are preferred for cutting.
							// Only when there are none are all found frames used.
							List<SplitByFrame> centerOfClosestFrameSameLayerAsSheatingPart =
								splitByFrames.FindAll(x => x.FrameIsInSameLayerAsParts);

							if (!centerOfClosestFrameSameLayerAsSheatingPart.Any())
							{
								centerOfClosestFrameSameLayerAsSheatingPart = splitByFrames;
							}

							IEnumerable<FamilyInstance> beams = centerOfClosestFrameSameLayerAsSheatingPart.SelectMany(x=>x.Frame.GetAllFrameBeams(Doc, false));

							if (beams.Any())
							{

								// Direction vectors are taken from the first frame's host. They
								// classify beams as vertical (parallel to BottomToTop either way)
								// or horizontal.
								FrameVectors fv = splitByFrames[0].FrameHost.Fv;

								// The outer check guarantees at least one flag is set. With
								// vertical cutting on and horizontal off, only the beams parallel
								// to BottomToTop remain. With horizontal on and vertical off,
								// those beams are removed. With both on, every beam is kept.
								if (!sheathingLayout.CutPartsWithVerticalFrameElements)
								{
									beams = beams.Where(beam =>!beam.GetVectorOfElementLocationCurve().IsVectorsEqualAnySide(fv.BottomToTop));
										
								}

								if (!sheathingLayout.CutPartsWithHorizontalFrameElements)
								{
									beams = beams.Where(beam => beam.GetVectorOfElementLocationCurve().IsVectorsEqualAnySide(fv.BottomToTop));
										
								}


								// Materialises the lazy filter once, so the beam query is not
								// re-run for every part.
								List<FamilyInstance> beamsToCutWith = beams.ToList();

								foreach (Part part in allParts)
								{

									CutPartWithBeams(part, beamsToCutWith);

								}
							}
						}
					}
				}

				// Clears the flip state of both sheathing dimensions after the split has used
				// them.
				sheathingConfig.GetSheathingDimensions().Vertical.Flip(false);
				sheathingConfig.GetSheathingDimensions().Horizontal.Flip(false);


				PartSplitInfoProvider psiProvider = new PartSplitInfoProvider();

				// The record is stored on the top-most parent part, so it stays with the original
				// part however many pieces the split produced.
				PartSplitInfo curInfo = new PartSplitInfo()
					{AppliedSplitConfiguration = sheathingConfig.GetConfgiurationIdentity(), Configuration = sheathingConfig};
				psiProvider.SetValue(sheetingPart.GetPartsMostParentPart(), curInfo);

				// Build-in-place is only ever switched on here, never off. A layout with it off
				// leaves the pieces as they are.
				if (sheathingLayout.BuildInPlace)
				{
					allParts.ForEach(part => { BeamCreator.SetBuildInPlace(part, sheathingLayout.BuildInPlace); });

				}

				GlobalTransaction.CommitTransactionWallPlus();

			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Cuts the part with a void from each beam, but only if the part can be cut with a void.
		/// The try wraps the whole loop, so a failure on one beam also skips the beams after it.
		/// </summary>
		public static void CutPartWithBeams(Part part, List<FamilyInstance> beamsToCutWith)
		{
			try
			{
				if (InstanceVoidCutUtils.CanBeCutWithVoid(part))
				{
					foreach (FamilyInstance beam in beamsToCutWith)
					{
						CutUtils.CutWithVoid(part, beam);
					}
				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Finds the frames to split by. If none are returned, nothing is divided and nothing is
		/// committed. Otherwise it sets the split priority, chooses a strategy that generates the
		/// division curves and runs the matching splitter. The found frames are returned through
		/// the out parameter for PostSplit.
		/// </summary>
		private void Split(Part sheetingPart, PartOrSheathingConfiguration sheathingConfig, PartJoinInfo partJoinInfo,
			XYZ starToEndDirection, LayerAndParts currentLayerWithParts,
			SheathingLayout sheathingLayout,
			List<ElementId> partsToDivideIds, PartConnectionSettings startConnectionSettings,
			PartConnectionSettings endConnectionSettings, out List<SplitByFrame> closestFrameToSplitBy)
		{
			CompoundStructureLayerInfo currentLayer = currentLayerWithParts.Layer;

			closestFrameToSplitBy = FindFramesToSplitBy(FrameHost, AllLayers, currentLayer);

			if (closestFrameToSplitBy != null)
			{

				SplitPriorityMode splitPriorityMode = GetSplitPriorityMode(sheathingLayout);

				// SplitInSingleRound overrides the mode worked out from the layout. This is the
				// only path in this file that selects TwoRoundsByPriority.
				if (sheathingLayout.SplitInSingleRound)
				{
					splitPriorityMode = SplitPriorityMode.TwoRoundsByPriority;
				}

				// Opening profile curves are cleared, except in TwoRoundsByPriority, in three
				// cases: a frame lies in the sheathing layer, the layout neither aligns with studs
				// nor uses secondary studs, or the mode is HorizontalFirst.
				List<SplittingCurve> openingProfileSplitCurves = OpeningProfileSplitCurves;
				if (closestFrameToSplitBy.Any(x=>x.FrameIsInSameLayerAsParts) ||
					(!sheathingLayout.AllignWithStuds && !sheathingLayout.IncludeSecondaryStudSystemToPartSplitAsBlockCenter) ||
					splitPriorityMode == SplitPriorityMode.HorizontalFirst)
				{
					if (splitPriorityMode != SplitPriorityMode.TwoRoundsByPriority)
					{
						openingProfileSplitCurves = new List<SplittingCurve>();
					}
				}

				// When a division symbol exists for the direction split first, special start/end
				// split lines are switched on. This is written onto the layout object, so the
				// change stays on the configuration after this call.
				if (splitPriorityMode == SplitPriorityMode.VerticaFirst)
				{
					if (sheathingLayout.GetVerticalDivisionSymbol() != null)
					{
						sheathingLayout.SpecialStartEndSplitLinesEnd = true;
						sheathingLayout.SpecialStartEndSplitLines = true;
					}

				}
				else if (splitPriorityMode == SplitPriorityMode.HorizontalFirst)
				{
					if (sheathingLayout.GetHorizontalDivisionSymbol() != null)
					{
						sheathingLayout.SpecialStartEndSplitLinesEnd = true;
						sheathingLayout.SpecialStartEndSplitLines = true;
					}
				}

				SplitLinesGenerator splitLinesGenerator = new SplitLinesGenerator(sheetingPart, FrameHost.Fv);

				IPartDividingStrategy partDividingStrategy;
				// TwoRoundsByPriority always uses the one-go beam strategy. Otherwise studs
				// decide: attach to studs when aligning with them or using secondary studs, and
				// free vertical lines when neither applies.
				if (splitPriorityMode == SplitPriorityMode.TwoRoundsByPriority)
				{
					partDividingStrategy = new PartSplitByBeamsOneGo(splitLinesGenerator, FrameHost,
						closestFrameToSplitBy,
						sheathingConfig, partJoinInfo,
						openingProfileSplitCurves, splitPriorityMode);
				}
				else
				{
					if (sheathingLayout.AllignWithStuds || sheathingLayout.IncludeSecondaryStudSystemToPartSplitAsBlockCenter)
					{
						partDividingStrategy = new PartDividingAttachToStuds(splitLinesGenerator,
							FrameHost, closestFrameToSplitBy, sheathingConfig, partJoinInfo, openingProfileSplitCurves,
							splitPriorityMode);
					}
					else
					{
						partDividingStrategy = new PartDividingFreeLinesVertically(splitLinesGenerator, FrameHost,
							closestFrameToSplitBy,
							sheathingConfig, partJoinInfo, openingProfileSplitCurves, splitPriorityMode);
					}
				}

				(partDividingStrategy
						 as PartDividingAttachToStuds).SplitOutVerticalCurvesIntersectingHeaderSill =
					 splitPriorityMode != SplitPriorityMode.HorizontalFirst;

				(partDividingStrategy
						 as PartDividingAttachToStuds).AddJoinedOpeningTopBottomLines = sheathingConfig.IsSheathingConfiguration();


				

				
				List<SplittingCurve> divisionCurves = partDividingStrategy.GenerateDivisionCurves(sheetingPart);

			

				// TwoRoundsByPriority hands the curves to the two-round splitter. All other modes
				// can merge curves, add the staggered overlap, and then divide in N rounds.
				if (splitPriorityMode == SplitPriorityMode.TwoRoundsByPriority)
				{
					PartSplitTwoRoundsByPriority psttrbp = new PartSplitTwoRoundsByPriority(FrameHost);

					psttrbp.TwoRoundsByPriority(sheetingPart, partJoinInfo, starToEndDirection, sheathingLayout, startConnectionSettings, endConnectionSettings
						, divisionCurves, sheathingConfig);

				}
				else
				{


					if (sheathingLayout.PartMergeType.IsMergeEnabled())
					{

						divisionCurves = SplitCurvesAfterMergerProvider.MergeAtDivisionCurvesLevel(sheetingPart, FrameHost, sheathingConfig, partJoinInfo, starToEndDirection,
							sheathingLayout, startConnectionSettings, endConnectionSettings, divisionCurves, splitPriorityMode);

					}

					// The staggered overlap is added only when its distance is above zero and the
					// layout runs parallel to the studs or joists. With the distance above zero,
					// GetSplitPriorityMode has already chosen HorizontalFirst.
					if (sheathingLayout.SecondRowOverlapDistance.IsMoreThenZero() && sheathingLayout.ParallelToStudJoist)
						divisionCurves = GetVerticalOverlapDivisionCurves(divisionCurves,
							sheathingLayout.SecondRowOverlapDistance, FrameHost.Fv.BottomToTop,
							FrameHost.Fv.LeftToRight);



					NRoundsPartSpliter nRoundsPartSpliter = new NRoundsPartSpliter(FrameHost, startConnectionSettings, endConnectionSettings, partJoinInfo, starToEndDirection, sheathingLayout);

					nRoundsPartSpliter.SplitNRounds(sheetingPart, divisionCurves, splitPriorityMode);


				}
			
				// The split is committed and the view regenerated, then committed again, so the
				// regenerated state is stored before PostSplit reads the pieces.
				GlobalTransaction.CommitTransactionWallPlus();
				FrameHost.Document.RegenerateWithRefreshActiveView();
				GlobalTransaction.CommitTransactionWallPlus();
			}
		}


		/// <summary>
		/// Staggers horizontal joints between columns. Horizontal curves are cut into segments
		/// where the vertical curves cross them, and the segments are grouped into columns bounded
		/// by those vertical curves. Every second column is then moved up by the overlap distance.
		/// If anything throws, or the one-vertical case cannot form two sides, the input list is
		/// returned unchanged.
		/// </summary>
		private List<SplittingCurve> GetVerticalOverlapDivisionCurves(
			List<SplittingCurve> divisionCurves, double secondRowOverlapDistance,
			XYZ bottomToTopDirection, XYZ leftToRightDirection)
		{
			List<SplittingCurve> genertedDivisionCurves = divisionCurves;
			try
			{
				// Tagged horizontal curves, apart from those tagged HoriznotalSplit, are removed
				// from processing and appended unchanged at the end.
				List<SplittingCurve> intersectingCurvesLeftToRight = divisionCurves
					.Where(x => x.SplitCurve.AreParallel(leftToRightDirection) && x.Tag != "HoriznotalSplit" && !String.IsNullOrEmpty(x.Tag)).ToList();

				// Tagged non-horizontal curves stay in processing but are also appended at the
				// end. Vertical bounds equal to them are therefore dropped before output, so they
				// are not emitted twice.
				List<SplittingCurve> intersectingCurvesLeftToRightParallelOpening = divisionCurves
					.Where(x => !x.SplitCurve.AreParallel(leftToRightDirection) && !String.IsNullOrEmpty(x.Tag)).ToList();

				divisionCurves = divisionCurves.Except(intersectingCurvesLeftToRight).ToList();

				List<Curve> splitCurves = new List<Curve>();

				divisionCurves.ForEach(x=> splitCurves.Add(x.SplitCurve));

				splitCurves = splitCurves.ConnectecConnectedParallelCurves();


				List<Curve> horizontal = splitCurves
					.Where(x => x.AreParallel(leftToRightDirection)).ToList();
				List<Curve> vertical = splitCurves
					.Where(x => !x.AreParallel(leftToRightDirection)).ToList();

					List<XYZ> points = new List<XYZ>();

				// Collects every crossing of each horizontal curve with the vertical curves. These
				// points are both the cut points and the way the column bounds are found.
				horizontal.ForEach(x => { points.AddRange(vertical.GetIntersectionsWithCurves(x)); });

				List<Curve> splittedHorizontalCurves = new List<Curve>();

				horizontal.ForEach(x => { splittedHorizontalCurves.AddRange(SplitCurve(x, points)); });



				// Walks the crossings from left to right and records the first remaining vertical
				// curve through each point. That curve is removed before the next point, so each
				// vertical is recorded at most once, in left-to-right order of its first crossing.
				List<XYZ> pointsSortedLeftToRight = points.SortPointsInDirection(leftToRightDirection);

				List<Curve> verticalCurvesBelongingToBounds = new List<Curve>();

				Curve prev = null;

				foreach (XYZ pointSortedLeftToRight in pointsSortedLeftToRight)
				{


					if (prev != null)
					{
						int prevIndex = vertical.IndexOf(prev);
						if (prevIndex != -1)
						{
							vertical.RemoveAt(prevIndex);
						}

						prev = null;
					}

					foreach (Curve v in vertical)
					{
						if (v.IsPointOnCurve(pointSortedLeftToRight))
						{
							verticalCurvesBelongingToBounds.Add(v);
							prev = v;
							break;
						}
					}





				}



				List<List<Curve>> curveLists = new List<List<Curve>>();

				List<List<Curve>> curveListsParallel = new List<List<Curve>>();

				// With one vertical, a copy of it shifted 0.05 to the right picks the segments on
				// its right side. The rest lie on the left. The left list is added first, so the
				// right side gets odd index 1 and is raised. If either side is empty, the input is
				// returned.
				if (verticalCurvesBelongingToBounds.Count() == 1)
				{

					Line newTemporaryLineByLeftToRightDirection = (verticalCurvesBelongingToBounds[0] as Line).MoveLine(leftToRightDirection * 0.05);

					List<Curve> curvesBelongingToBound1 = splittedHorizontalCurves.Where(x =>
						x.IsCurvesIntersectingInAnyWay(newTemporaryLineByLeftToRightDirection)).ToList();

					List<Curve> curvesBelongingToBound2 = splittedHorizontalCurves.Except(curvesBelongingToBound1).ToList();


					if (!curvesBelongingToBound2.Any() || !curvesBelongingToBound1.Any())
					{
						return genertedDivisionCurves;
					}

					curveLists.Add(curvesBelongingToBound2);

					curveLists.Add(curvesBelongingToBound1);
				}
				else
				{
					// With several verticals, each one collects every segment it touches. This
					// includes the segments on both of its sides.
					foreach (Curve vcBelongingToBounds in verticalCurvesBelongingToBounds)
					{
						List<Curve> currentCurveList = new List<Curve>();

						foreach (Curve ch in splittedHorizontalCurves)
						{
							if (vcBelongingToBounds.IsCurvesIntersectingInAnyWay(ch))
							{
								currentCurveList.Add(ch);
							}
						}

						curveListsParallel.Add(currentCurveList);
					}



				

				// A segment touching vertical i but not vertical i+1 lies left of vertical i. For
				// the last vertical, segments shared with the previous one lie between them and
				// the rest lie to its right. With verticals A and B the lists are left of A,
				// between A and B, and right of B. This branch always has at least two verticals,
				// so index i-1 is valid.
				for (int i = 0; i < curveListsParallel.Count(); i++)
				{
					if (i == curveListsParallel.Count() - 1)
					{
						List<Curve> sl1 = curveListsParallel[i].Except(curveListsParallel[i - 1]).ToList();

						List<Curve> sl2 = curveListsParallel[i].Except(sl1).ToList();

						curveLists.Add(sl2);
						curveLists.Add(sl1);
					}
					else
					{
						curveLists.Add(curveListsParallel[i].Except(curveListsParallel[i + 1]).ToList());
					}
				}
				}



				// Odd-indexed columns move along BottomToTop by the overlap distance. With an
				// overlap of 0.5 and three columns, only the middle column's segments are raised
				// by 0.5. The segments are cast to Line for the move.
				for (int i = 0; i < curveLists.Count(); i++)
				{
					if (i % 2 != 0)
					{
						List<Curve> curves = new List<Curve>();

						foreach (Curve c in curveLists[i])
						{
							curves.Add((c as Line).MoveLine(bottomToTopDirection * secondRowOverlapDistance));
						}

						curveLists[i] = curves;
					}
				}

				List<Curve> verticalSpecialCurves = new List<Curve>();

				intersectingCurvesLeftToRightParallelOpening
					.ForEach(x => verticalSpecialCurves.Add(x.SplitCurve));

				List<Curve> verticalCurvesChoosen = new List<Curve>();

				foreach (Curve vert in verticalCurvesBelongingToBounds)
				{
					if (vert.IsCurvesEqualAnyDirection(verticalSpecialCurves))
					{
						verticalCurvesChoosen.Add(vert);
					}
				}

				verticalCurvesBelongingToBounds = verticalCurvesBelongingToBounds.Except(verticalCurvesChoosen).ToList();

				splittedHorizontalCurves.AddRange(verticalCurvesBelongingToBounds);

				// Untagged output is rebuilt from the column segments and the remaining vertical
				// bounds, each wrapped with an empty tag. The tagged curves set aside earlier
				// follow it.
				List<Curve> allForOutput = curveLists.SelectMany(x=>x.ToList()).ToList();
				allForOutput.AddRange(verticalCurvesBelongingToBounds);
				
				divisionCurves = new List<SplittingCurve>();


				allForOutput.ForEach(x=> divisionCurves.Add(new SplittingCurve(x, string.Empty, false, false, null)));


				divisionCurves.AddRange(intersectingCurvesLeftToRight);
				divisionCurves.AddRange(intersectingCurvesLeftToRightParallelOpening);
			}
			catch
			{
				return genertedDivisionCurves;
			}

			return divisionCurves;
		}

		/// <summary>
		/// Starts from the single curve. It repeatedly finds the first point and piece pair where
		/// the piece splits at that point within a fixed tolerance, and replaces the piece with the
		/// split result. The search restarts after each replacement and stops when no pair splits.
		/// If no point splits the curve, the result is just the original curve.
		/// </summary>
		private List<Curve> SplitCurve(Curve curve, List<XYZ> points)
		{
			List<Curve> result = new List<Curve>();

			Curve prev = null;

			List<Curve> splitedCurves = new List<Curve>();

			result.Add(curve);

			bool splitFound = true;

			while (splitFound)
			{
				if (prev != null)
				{
					int prevIndex = result.IndexOf(prev);
					if (prevIndex >= 0)
					{
						result.RemoveAt(prevIndex);
					}
				}

				if (splitedCurves.Any())
				{
					result.AddRange(splitedCurves);
				}

				splitFound = false;

				foreach (XYZ cPoint in points)
				{
					foreach (Curve c in result)
					{
						// A null result from the split extension is treated as no split.
						splitedCurves = c.SplitCurve(cPoint, 0.0025602645572916664, true) ?? new List<Curve>();

						if (splitedCurves.Any())
						{
							prev = c;
							splitFound = true;
							break;
						}
					}

					if (splitFound)
					{
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// VerticaFirst is the default. Running parallel to studs or joists, or any second-row
		/// overlap above zero, switches to HorizontalFirst. This method never returns
		/// HorizontalAndVerticalTogether or TwoRoundsByPriority.
		/// </summary>
		private static SplitPriorityMode GetSplitPriorityMode(SheathingLayout sheathingLayout)
		{
			SplitPriorityMode result = SplitPriorityMode.VerticaFirst;
			if (sheathingLayout.ParallelToStudJoist)
			{
				result = SplitPriorityMode.HorizontalFirst;
			}

			if (sheathingLayout.SecondRowOverlapDistance.IsMoreThenZero())
			{
				result = SplitPriorityMode.HorizontalFirst;
			}


			return result;
		}


		public enum SplitPriorityMode
		{
			HorizontalAndVerticalTogether,
			HorizontalFirst,
			VerticaFirst,
			TwoRoundsByPriority
		}

		/// <summary>
		/// Divides each piece of the part vertically inside the horizontal band that contains the
		/// piece's midpoint. Vertical curves in that band are stretched to the band's full height
		/// and kept only inside the piece's width. Pieces with no band or no remaining curve are
		/// left whole. Errors are swallowed for each piece.
		/// </summary>
		private void SplitVerticallySecond(Part sheetingPart, XYZ starToEndDirection,
			SheathingLayout sheathingLayout,
			PartConnectionSettings startConnectionSettings, PartConnectionSettings endConnectionSettings,
			List<SplittingCurve> divisionCurves, List<TwoBoundingPlanes> boundingPlanes, PartJoinInfo partJoinInfo)
		{
			try
			{
				IEnumerable<Part> parts = PartUtilities.GetAllParts(FrameHost.ParentHost)
					.Where(x => x.GetPartsMostParentPart().Id == sheetingPart.Id);

				List<SplittingCurve> verticalDivisionCurves = divisionCurves.FindAll(x =>
					x.SplitCurve.GetVector().IsVectorsEqualAnySide(FrameHost.Fv.BottomToTop));



				// Marks every band as bounded by the original bottom and top. This changes the
				// caller's band objects.
				boundingPlanes.ForEach(x =>
				{

					x.Plane1IsBottomOfOriginal = true;
					x.Plane2IsTopOfOriginal = true;

				});

				// When the layout demands it, SplitChecker filters the vertical curves against the
				// bands before any piece is processed.
				if (sheathingLayout.SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds)
				{
					SplitChecker spliiter = new SplitChecker();

					verticalDivisionCurves = spliiter.ProcessDivisionCurves(verticalDivisionCurves, boundingPlanes);
				}
				
				

				foreach (Part part in parts)
				{
					try
					{
						List<ElementId> partsToDivideIds = new List<ElementId> { part.Id };

						XYZ partMid = part.GetBoundingBoxMidPoint();


						TwoBoundingPlanes bp =
							boundingPlanes.Find(x => x.IsPointBetweenBounds(partMid));

						if (bp != null)
						{

							List<SplittingCurve> divisionCurvesBelongingToBounds =
								new List<SplittingCurve>();

							List<SplittingCurve> divisionCurvesBelongingToBoundsTotal =
								new List<SplittingCurve>();

							bool planesBound = false;

							foreach (SplittingCurve divisionCurvesBit in verticalDivisionCurves)
							{
								// The out flag sorts each curve into one of two lists. Both lists
								// are then rebuilt the same way and joined, with the second list
								// first.
								if (bp.IsLineBetweenBounds(divisionCurvesBit.SplitCurve as Line, out planesBound))
								{
									if (planesBound)
									{
										divisionCurvesBelongingToBounds.Add(divisionCurvesBit);
									}
									else
									{
										divisionCurvesBelongingToBoundsTotal.Add(divisionCurvesBit);
									}
								}
							}

							{
								// Each curve is replaced by the band-height line through its start
								// point, keeping the original curve and tag.
								divisionCurvesBelongingToBounds = divisionCurvesBelongingToBounds
									.Select(x => new SplittingCurve( bp.GetLineBetweenBounds(x.SplitCurve.GetEndPoint(0))
										, x.OriginalCurve, x.Tag)).ToList();

								divisionCurvesBelongingToBoundsTotal = divisionCurvesBelongingToBoundsTotal
									.Select(x => new SplittingCurve(
										bp.GetLineBetweenBounds(x.SplitCurve.GetEndPoint(0))
										, x.OriginalCurve, x.Tag)).ToList();

								List<SplittingCurve> verticalDivisionCurvesBelongingToBounds = new List<SplittingCurve>();
								verticalDivisionCurvesBelongingToBounds.AddRange(divisionCurvesBelongingToBoundsTotal);
								verticalDivisionCurvesBelongingToBounds.AddRange(divisionCurvesBelongingToBounds);

								if (verticalDivisionCurvesBelongingToBounds.Any())
								{
									XYZ min1 = null;
									XYZ max1 = null;
									XYZ min2 = null;
									XYZ max2 = null;

									part.GetMostDistantPointsOfElement(FrameHost.Fv.LeftToRight, FrameHost.Fv.Normal,
										FrameHost.Fv.BottomToTop, out min1, out max1,
											out min2, out max2);

									// Two planes normal to the start-to-end direction, through the
									// extreme points of the piece along LeftToRight. A curve is
									// kept only if its start point lies between them.
									TwoBoundingPlanes bpPartWidth = new TwoBoundingPlanes
									{
										Plane1 = starToEndDirection.NewPlane(min1),
										Plane2 = starToEndDirection.NewPlane(max1),
										Plane1IsBottomOfOriginal = true,
										Plane2IsTopOfOriginal = true
									};

									List<SplittingCurve> usefullCurves = verticalDivisionCurvesBelongingToBounds.Where(x => bpPartWidth.IsPointBetweenBounds(x.SplitCurve.GetEndPoint(0)))
											.ToList();

									if (usefullCurves.Any())
									{
										IList<ElementId> joinPartsToDivideIds =
											new List<ElementId>();

										// A new sketch plane, normal to the host and through the
										// host origin, is created for each division.
										SketchPlane sketchPlane = SketchPlane.Create(Doc,
											Plane.CreateByNormalAndOrigin(FrameHost.Fv.Normal,
												FrameHost.ParentHost.GetHostObjectOrigin()));


										PartMaker joinPartMaker = PartUtils.DivideParts(Doc, partsToDivideIds,
											joinPartsToDivideIds, GetDivisionCurves(usefullCurves)
											, sketchPlane.Id);

										Doc.RegenerateDocument();

										SetBuildInPlaceForSplitterPart(sheetingPart, starToEndDirection,
											startConnectionSettings,
											endConnectionSettings, partJoinInfo);

										// After division and regeneration, the end connection
										// settings are reapplied to the new pieces, and the
										// vertical gap and profile are set on the part maker.
										PartSplittingUtils.SetVerticalGapAndDivisionProfile(joinPartMaker,
											sheathingLayout);
									}
								}


							}
						}
					}
					catch
					{
						// ignored
					}


				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Extracts the split curves and drops duplicates using CurveComparer, so the same line is
		/// not passed twice to a part division.
		/// </summary>
		public static List<Curve> GetDivisionCurves(
			List<SplittingCurve> verticalDivisionCurvesBelongingToBounds)
		{
			return (from p in verticalDivisionCurvesBelongingToBounds
				select p.SplitCurve).DistinctByExt(x => x, new CurveComparer()).ToList();
		}

		/// <summary>
		/// Selects vertical curves with the band nearest the bottom, but stretches them to the
		/// full-height band. A line chosen in the bottom row therefore cuts the whole height of
		/// each piece. A null bottom band means no piece is divided.
		/// </summary>
		private void SplitVerticallyFirst(Part sheetingPart, XYZ starToEndDirection,
			SheathingLayout sheathingLayout,
			PartConnectionSettings startConnectionSettings, PartConnectionSettings endConnectionSettings,
			List<SplittingCurve> divisionCurves, TwoBoundingPlanes firstFromBotromBoundingPlane, TwoBoundingPlanes totalHeightBoundingPlane, PartJoinInfo partJoinInfo)
		{
			try
			{
				IEnumerable<Part> parts = PartUtilities.GetAllParts(FrameHost.ParentHost)
					.Where(x => x.GetPartsMostParentPart().Id == sheetingPart.Id);

				List<SplittingCurve> verticalDivisionCurves = divisionCurves.FindAll(x =>
					x.SplitCurve.GetVector().IsVectorsEqualAnySide(FrameHost.Fv.BottomToTop));

				bool planesBound = false;

				foreach (Part part in parts)
				{

					try
					{
						List<ElementId> partsToDivideIds = new List<ElementId> { part.Id };

						if (firstFromBotromBoundingPlane != null)
						{
							List<SplittingCurve> divisionCurvesBelongingToBounds =
								new List<SplittingCurve>();

							List<SplittingCurve> divisionCurvesBelongingToBoundsTotal =
								new List<SplittingCurve>();

							foreach (SplittingCurve divisionCurvesBit in verticalDivisionCurves)
							{
								if (firstFromBotromBoundingPlane.IsLineBetweenBounds(
									divisionCurvesBit.SplitCurve as Line, out planesBound))
								{
									if (planesBound)
									{
										divisionCurvesBelongingToBounds.Add(divisionCurvesBit);
									}
									else
									{
										divisionCurvesBelongingToBoundsTotal.Add(divisionCurvesBit);
									}
								}
							}

							divisionCurvesBelongingToBounds = divisionCurvesBelongingToBounds
								.Select(x => new SplittingCurve(totalHeightBoundingPlane.GetLineBetweenBounds(x.SplitCurve.GetEndPoint(0))
									, x.OriginalCurve, x.Tag)).ToList();

							divisionCurvesBelongingToBoundsTotal = divisionCurvesBelongingToBoundsTotal
								.Select(x => new SplittingCurve(
									totalHeightBoundingPlane.GetLineBetweenBounds(x.SplitCurve.GetEndPoint(0))
									, x.OriginalCurve, x.Tag)).ToList();

							List<SplittingCurve> verticalDivisionCurvesBelongingToBounds = new List<SplittingCurve>();
							verticalDivisionCurvesBelongingToBounds.AddRange(divisionCurvesBelongingToBoundsTotal);
							verticalDivisionCurvesBelongingToBounds.AddRange(divisionCurvesBelongingToBounds);

							if (verticalDivisionCurvesBelongingToBounds.Any())
							{
								XYZ min1 = null;
								XYZ max1 = null;
								XYZ min2 = null;
								XYZ max2 = null;

								part.GetMostDistantPointsOfElement(FrameHost.Fv.LeftToRight, FrameHost.Fv.Normal,
									FrameHost.Fv.BottomToTop, out min1, out max1,
									out min2, out max2);

								TwoBoundingPlanes bpPartWidth = new TwoBoundingPlanes
								{
									Plane1 = starToEndDirection.NewPlane(min1),
									Plane2 = starToEndDirection.NewPlane(max1),
									Plane1IsBottomOfOriginal = true,
									Plane2IsTopOfOriginal = true
								};

								verticalDivisionCurvesBelongingToBounds = verticalDivisionCurvesBelongingToBounds.Where(x => bpPartWidth.IsPointBetweenBounds(x.SplitCurve.GetEndPoint(0))).ToList();
										

								if (verticalDivisionCurvesBelongingToBounds.Any())
								{
									IList<ElementId> joinPartsToDivideIds =
										new List<ElementId>();

									SketchPlane sketchPlane = SketchPlane.Create(Doc,
										Plane.CreateByNormalAndOrigin(FrameHost.Fv.Normal,
											FrameHost.ParentHost.GetHostObjectOrigin()));


									PartMaker joinPartMaker = PartUtils.DivideParts(Doc, partsToDivideIds,
										joinPartsToDivideIds, GetDivisionCurves(verticalDivisionCurvesBelongingToBounds), sketchPlane.Id);

									Doc.RegenerateDocument();

									SetBuildInPlaceForSplitterPart(sheetingPart, starToEndDirection,
										startConnectionSettings,
										endConnectionSettings, partJoinInfo);

									PartSplittingUtils.SetVerticalGapAndDivisionProfile(joinPartMaker,
										sheathingLayout);
								}
							}
						}
					}
					catch
					{
						// ignored
					}


				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Computes the width bounds of each piece before dividing, then filters the horizontal
		/// curves once against all of them. Each piece is divided by the curves lying within its
		/// own width, trimmed to that width, and then gets the horizontal gap and profile.
		/// </summary>
		private void SplitHorizontalySecond(Part sheetingPart, XYZ starToEndDirection,
			SheathingLayout sheathingLayout,
			PartConnectionSettings startConnectionSettings, PartConnectionSettings endConnectionSettings,
			List<SplittingCurve> divisionCurves, PartJoinInfo partJoinInfo)
		{
			try
			{
				IEnumerable<Part> parts = PartUtilities.GetAllParts(FrameHost.ParentHost)
					.Where(x => x.GetPartsMostParentPart().Id == sheetingPart.Id);

				List<SplittingCurve> horizontalDivisionCurves = divisionCurves.FindAll(x =>
					x.SplitCurve.GetVector().IsVectorsEqualAnySide(FrameHost.Fv.LeftToRight));

				List<PartAndItsBounds> partsAndBounds = new List<PartAndItsBounds>();
				foreach (Part part in parts)
				{
					try
					{
						XYZ min1 = null;
						XYZ max1 = null;
						XYZ min2 = null;
						XYZ max2 = null;

						part.GetMostDistantPointsOfElement(FrameHost.Fv.LeftToRight, FrameHost.Fv.Normal,
							FrameHost.Fv.BottomToTop, out min1, out max1, out min2, out max2);

						TwoBoundingPlanes bpPartWidth = new TwoBoundingPlanes
						{
							Plane1 = starToEndDirection.NewPlane(min1),
							Plane2 = starToEndDirection.NewPlane(max1), Plane1IsBottomOfOriginal = true,
							Plane2IsTopOfOriginal = true
						};

						partsAndBounds.Add(new PartAndItsBounds(part, bpPartWidth));

					}
					catch
					{
						// ignored
					}
				}

				// Without the layout rule, only curves whose original spans a single piece's width
				// are kept, checked with a tolerance of half the vertical gap.
				if (sheathingLayout.SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds)
				{
					SplitChecker spliiter = new SplitChecker();
					
					horizontalDivisionCurves = 
					spliiter.ProcessDivisionCurves(horizontalDivisionCurves, partsAndBounds.Select(x => x.Bounds).ToList());

				}
				else
				{
					List<SplittingCurve> divisionCurvesOnSingleBounds = horizontalDivisionCurves.FindAll(c => IsOriginalOnSingleBound(partsAndBounds, c, sheathingLayout.VerticalGap / 2));

					// The kept curves are reset to their original geometry on the shared objects,
					// which also changes the caller's list. Duplicates are then dropped with
					// SplittingCurveComparer.
					divisionCurvesOnSingleBounds.ForEach(x => x.SplitCurve = x.OriginalCurve);

					horizontalDivisionCurves = divisionCurvesOnSingleBounds.Distinct(new SplittingCurveComparer()).ToList();
				}

				bool planesBound = false;

				foreach (PartAndItsBounds partAndItsBound in partsAndBounds)
				{
					try
					{
						List<ElementId> partsToDivideIds = new List<ElementId> { partAndItsBound.Part.Id };

						List<SplittingCurve> divisionCurvesBelongingToBounds =
							new List<SplittingCurve>();

						List<SplittingCurve> divisionCurvesBelongingToBoundsTotal =
							new List<SplittingCurve>();

						foreach (SplittingCurve divisionCurvesBit in horizontalDivisionCurves)
						{
							if (partAndItsBound.Bounds.IsLineBetweenBounds(divisionCurvesBit.SplitCurve as Line, out planesBound, true))
							{
								if (planesBound)
								{
									divisionCurvesBelongingToBounds.Add(divisionCurvesBit);
								}
								else
								{
									divisionCurvesBelongingToBoundsTotal.Add(divisionCurvesBit);
								}
							}
						}

						{
							divisionCurvesBelongingToBounds = divisionCurvesBelongingToBounds
								.Select(x => new SplittingCurve(partAndItsBound.Bounds.GetLineBetweenBounds(x.SplitCurve.GetEndPoint(0))
									, x.OriginalCurve, x.Tag)).ToList();

							divisionCurvesBelongingToBoundsTotal = divisionCurvesBelongingToBoundsTotal
								.Select(x => new SplittingCurve(
									partAndItsBound.Bounds.GetLineBetweenBounds(x.SplitCurve.GetEndPoint(0))
									, x.OriginalCurve, x.Tag)).ToList();

							List<SplittingCurve> verticalDivisionCurvesBelongingToBounds = new List<SplittingCurve>();
							verticalDivisionCurvesBelongingToBounds.AddRange(divisionCurvesBelongingToBoundsTotal);
							verticalDivisionCurvesBelongingToBounds.AddRange(divisionCurvesBelongingToBounds);

							if (verticalDivisionCurvesBelongingToBounds.Any())
							{
								IList<ElementId> joinPartsToDivideIds =
									new List<ElementId>();

								SketchPlane sketchPlane = SketchPlane.Create(Doc,
									Plane.CreateByNormalAndOrigin(FrameHost.Fv.Normal,
										FrameHost.ParentHost.GetHostObjectOrigin()));

									PartMaker joinPartMaker = PartUtils.DivideParts(Doc, partsToDivideIds,
									joinPartsToDivideIds, GetDivisionCurves (verticalDivisionCurvesBelongingToBounds),
									sketchPlane.Id);

								Doc.RegenerateDocument();

								SetBuildInPlaceForSplitterPart(sheetingPart, starToEndDirection,
									startConnectionSettings,
									endConnectionSettings, partJoinInfo);

								PartSplittingUtils.SetHorizontalGapAndDivisionProfile(joinPartMaker,
									sheathingLayout);
							}
						}
					}
					catch
					{
						// ignored
					}
				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Projects the pieces to their width bounds and delegates to the overload below.
		/// </summary>
		private static bool IsOriginalOnSingleBound(List<PartAndItsBounds> partsAndBounds, SplittingCurve c, double boundOffset)
		{
			return IsOriginalOnSingleBound(partsAndBounds?.Select(x => x.Bounds), c, boundOffset);
		}

		/// <summary>
		/// True when the original curve has an end on each plane of one bound. The first check is
		/// exact. The second covers only bounds the line crosses and allows the given offset, so a
		/// curve ending just short of both planes, by less than the offset, still passes. A null
		/// original curve or any exception gives false.
		/// </summary>
		private static bool IsOriginalOnSingleBound(IEnumerable<TwoBoundingPlanes> bounds, SplittingCurve c, double boundOffset)
		{
			try
			{
				if (c.OriginalCurve != null)
				{
					XYZ startPoint = c.OriginalCurve.GetEndPoint(0);
					XYZ endPoint = c.OriginalCurve.GetEndPoint(1);

					bool touchesBothPlanes = bounds.Any(x =>
						(PlaneUtils.IsPointOnPlane(startPoint, x.Plane1) || PlaneUtils.IsPointOnPlane(endPoint, x.Plane1)) &&
						(PlaneUtils.IsPointOnPlane(startPoint, x.Plane2) || PlaneUtils.IsPointOnPlane(endPoint, x.Plane2)));

					if (touchesBothPlanes)
					{
						return true;
					}

					bool intersectsBothPlanes = false;

					IEnumerable<TwoBoundingPlanes> crossedBounds = bounds.Where(x =>
						x.IsLineBetweenBounds(c.OriginalCurve as Line, out intersectsBothPlanes, true));

					if (crossedBounds.Any())
					{
						return crossedBounds.Any(x =>
							(PlaneUtils.IsPointOnPlane(startPoint, x.Plane1, boundOffset) || PlaneUtils.IsPointOnPlane(endPoint, x.Plane1, boundOffset)) &&
							(PlaneUtils.IsPointOnPlane(startPoint, x.Plane2, boundOffset) || PlaneUtils.IsPointOnPlane(endPoint, x.Plane2, boundOffset)));
					}
				}
			}
			catch
			{
				// ignored
			}

			return false;
		}

		/// <summary>
		/// For each offsetable planar end face of each child piece, applies the end settings when
		/// the face normal points along start-to-end and the start settings when it points against
		/// it. Walls also handle V faces by the side they point to. A piece with several matching
		/// faces keeps the settings of the last one.
		/// </summary>
		public static void SetBuildInPlaceForSplitterPart(Part sheetingPart, XYZ starToEndDirection,
			PartConnectionSettings startConnectionSettings, PartConnectionSettings endConnectionSettings,
			PartJoinInfo partJoinInfo)
		{
			try
			{
				List<Part> childParts = PartUtilities.GetAllParts(sheetingPart);

				foreach (Part childPart in childParts)
				{
					List<Face> childPartFaces = FaceUtils.GetFacesAll(childPart, out Transform transform, true, false);

					foreach (Face face in childPartFaces)
					{
						if (!childPart.CanOffsetFace(face) || !(face is PlanarFace planarFace))
						{
							continue;
						}

						// A planar face has the same normal at every point, so the UV passed here
						// does not change the result.
						XYZ faceDirection = planarFace.ComputeNormal(new UV(planarFace.Origin.X, planarFace.Origin.Y));

						if (!IsFaceOnPartEnds(planarFace, partJoinInfo))
						{
							continue;
						}

						if (faceDirection.IsVectorsEqual(starToEndDirection))
						{
							ApplyConnectionSettings(childPart, endConnectionSettings);
						}
						else if (faceDirection.IsVectorsEqual(starToEndDirection.Negate()))
						{
							ApplyConnectionSettings(childPart, startConnectionSettings);
						}
						else if (IsFaceOnPartEndsAndIsVFace(planarFace, partJoinInfo, starToEndDirection, faceDirection) && GLOBAL_STATE.IsWall())
						{
							if (faceDirection.IsVectorPointingToSide(starToEndDirection, 0))
							{
								ApplyConnectionSettings(childPart, endConnectionSettings);
							}
							else if (faceDirection.IsVectorPointingToSide(starToEndDirection.Negate(), 0))
							{
								ApplyConnectionSettings(childPart, startConnectionSettings);
							}
						}
					}
				}
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Writes the build-in-place state and the excluded flag of the connection settings onto
		/// the part.
		/// </summary>
		private static void ApplyConnectionSettings(Part part, PartConnectionSettings connectionSettings)
		{
			BeamCreator.SetBuildInPlace(part, connectionSettings.BuildInPlace);
			FramingParameterUtils.SetParameterValue(part, BuiltInParameter.DPART_EXCLUDED, connectionSettings.Excluded);
		}
	}
}
