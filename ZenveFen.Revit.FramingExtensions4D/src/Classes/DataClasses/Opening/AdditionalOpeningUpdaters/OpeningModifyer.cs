/*
 * Drives the edit of one selected opening in a framed host. The public entry points take a single
 * opening and its frame from the user's selection and reload the beam type caches in
 * GLOBAL_SETTINGS. They then either reset the opening to its default setup, or show a dialog and,
 * on confirm, rebuild that opening. UpdateSingleOpening sets up trimmer analyzers, persists the
 * frame and runs SingleOpeningShortUpdater, then runs a full frame update when splitting
 * horizontals exist or short updates are turned off. OpeningUpdaterSupportNoggingsOnTop rebuilds
 * the top cripples of given openings against support nogging beams, and only for the steel tool.
 * Several steps read and write static state (GLOBAL_SETTINGS,
 * OpeningUpdater.OverlayManagerSingelton, Progress), which all callers share.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Ac.Mui;
using Ac.ProgressBar;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.Actions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Features;
using ZenveFen.Revit.FramingExtensions4D.Classes.Features.Numbering;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameIntersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using Point3dRevit = Autodesk.Revit.DB.XYZ;
using Point2dRevit = Autodesk.Revit.DB.UV;
using System.Linq;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using ZenveFen.CollectionExtensions;
using ZenveFen.Geometry;
using ZenveFen.Repository;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters
{
    /// <summary>
    /// Holds the UI document and its Document for the instance entry points; the static members
    /// work without an instance.
    /// </summary>
    public class OpeningModifyer
    {
        private readonly UIDocument _uiDoc;
        private readonly Document _doc;

        /// <summary>
        /// Both fields come from the same UIDocument, so _doc is always the document of that UI
        /// document.
        /// </summary>
        public OpeningModifyer(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            _doc = uiDoc.Document;
        }

        /// <summary>
        /// Returns Cancelled when the selection yields no frame; otherwise the result comes from
        /// FrameDefaultUtilities, which receives FrameHostStructureChanged as a delegate.
        /// </summary>
        public Result ChangeOpeningToDefault()
        {
            var selection = FramedHostObjectSelectionManager.GetSingleOpeningAndFrame(_uiDoc, out var openingUid, out var selectedFrame);
            
            if (selectedFrame != null)
            {
                // Both global caches are rebuilt from _doc before the reset; the two calls differ
                // only in the extra false argument, and the second result goes into
                // GlobalDetailsStatic.
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true);
                GLOBAL_SETTINGS.GlobalDetailsStatic = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, false);
                return FrameDefaultUtilities.ChangeOpeningToDefault(selectedFrame, openingUid, _uiDoc, FrameActionUtils.FrameHostStructureChanged);
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// Returns Succeeded without editing anything when the selection gives no opening id, no
        /// frame or no frame host; ChangeOpeningToDefault returns Cancelled in the matching case.
        /// </summary>
        public Result PromptToChangeOpeningParameters()
        {
            var result = Result.Succeeded;
            try
            { 
                // The beam cache is rebuilt with the default arguments before the selection prompt
                // and is then handed to the private overload.
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc);
                var selection = FramedHostObjectSelectionManager.GetSingleOpeningAndFrame(_uiDoc, out var openingUid, out var selectedFrame);
                // The selection is cleared right after picking, before any of the checks below.
                SelectionUtils.ClearSelection(_uiDoc);
                if (!string.IsNullOrWhiteSpace(openingUid) && selectedFrame != null && selectedFrame.FrameHost != null)
                {
                    // A first frame with no main layer is treated as a changed host structure: the
                    // host is passed to FrameHostStructureChanged and the edit stops with
                    // Cancelled.
                    if (selectedFrame.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(selectedFrame.FrameHost);
                        return Result.Cancelled;
                    }
                    else
                    {
                        return PromptToChangeOpeningParameters(selectedFrame, openingUid, GLOBAL_SETTINGS.GlobalBeamsCache);
                    }
                }
            }
            catch
            {
                throw;
            }       
            
            return result;
        }

        /// <summary>
        /// Walks a chain of null and count checks; a failed check, or an opening id not found in
        /// the frame, falls through to Succeeded rather than Cancelled. Only the first entry of
        /// Frames is used. The finally block hides the progress bar on every path, including the
        /// returns inside the dialog branch.
        /// </summary>
        private Result PromptToChangeOpeningParameters(WallAndFrames selectedFrame, string openingUid, BeamTypesCahce beamCache)
        {
            try
            {
                if (selectedFrame != null)
                {
                    if (selectedFrame.Frames != null)
                    {
                        if (selectedFrame.Frames.Count > 0)
                        {
                            if (selectedFrame.Frames[0].CommonWallFrameInfo != null)
                            {
                                TotalFrame frame = selectedFrame.Frames[0];
                                FramingHost frameHost = selectedFrame.FrameHost;
                                FrameOpening fOpening = frame.SearchOpening(openingUid, frameHost, false);
                                if (fOpening != null)
                                {
                                    // One FramingUpdater is built here and reused both for the
                                    // optional pre-update and for UpdateSingleOpening, so both
                                    // steps share its state.
                                    FramingUpdater framingUpdater = new(frameHost, frame);

                                    bool modifiedInTimber;
                                    // When the tool setting asks for it, the whole frame is
                                    // updated and committed in its own transaction before the
                                    // dialog opens, and the active view is refreshed.
                                    if (frame.CommonWallFrameInfo.ToolsSettings.UpdateBeforeModify)
                                    {
                                        try
                                        {
                                            GlobalTransaction.StartTransaction();
                                            modifiedInTimber = framingUpdater.UpdateFrame(frame, true);
                                            GlobalTransaction.CommitTransactionWallPlus();
                                            new UIDocument(_doc).RefreshActiveView();
                                            // When UpdateFrame returns true (stopped or failed),
                                            // the edit stops with Cancelled and no dialog is
                                            // shown.
                                            if (modifiedInTimber)
                                            {
                                                return Result.Cancelled;
                                            }
                                        }
                                        catch
                                        {
                                            throw;
                                        }                                        
                                    }

                                    MainWindow form = ShowModifyOpeningForm(fOpening, frame, _doc, beamCache);

                                    // Only a DialogResult of true leads to the update; false, or
                                    // no result at all, returns Cancelled.
                                    if (form.DialogResult.HasValue)
                                    {
                                        if (form.DialogResult.Value)
                                        {
                                            // The opening is rebuilt with the updater created
                                            // above; startProgress keeps its default of true.
                                            return UpdateSingleOpening(fOpening, frame, frameHost, framingUpdater);
                                        }
                                    }
                                    return Result.Cancelled;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Static so it can be called without an OpeningModifyer; the dialog itself is built and
        /// shown by ModifyOpeningChooseConfigurationController.
        /// </summary>
        public static MainWindow ShowModifyOpeningForm(FrameOpening fOpening,
            TotalFrame frame, Document doc, BeamTypesCahce beamCache)
        {
            return new ModifyOpeningChooseConfigurationController(fOpening, frame, doc, beamCache).ShowModifyOpeningForm();
        }

        /// <summary>
        /// Order matters: trimmer analyzers are set up for this opening, the frame is persisted and
        /// the updater initialised before the short update runs. Any exception is caught and
        /// returned as Failed, so callers never see it thrown. The progress bar is started only
        /// when startProgress is true and is never hidden here.
        /// </summary>
        public static Result UpdateSingleOpening(FrameOpening fOpening, TotalFrame frame, FramingHost frameHost, FramingUpdater framingUpdater, bool startProgress = true)
        {
            try
            {
                // Analyzers are set up for a one-element list holding only this opening, using the
                // frame's current layer width and FrameV.
                CustomTypeLeftRightSideAnalyzer.InitTrimmersCustomAnalyzers(
                    new List<FrameOpening> { fOpening, }, 
                    frameHost.Document, 
                    frame.GetCurrentLayerWidth(), 
                    frame.CommonWallFrameInfo.FrameV);
                
                // Persisting before Init means the updater is initialised from a frame already
                // stored on the host with the updater's main layer.
                frame.PersistOn(frameHost, framingUpdater.MainLayer);
                framingUpdater.Init(frame);
                if (startProgress)
                {
                    FramingUpdater.StartProgress(true);
                }

                Progress.SetComment(Localization.GetString("messageUpdatingFrameOpenings"));
                SingleOpeningShortUpdater singleOpeningShortUpdater = new(framingUpdater);
                
                // Build-in-place parameters of the frame are set to false before the opening is
                // rebuilt.
                NulifyBuildInPlaceParameters nulifyBuildInPlaceParameters =
                    new(frame, frameHost.Document);
                nulifyBuildInPlaceParameters.SetBuildInPlaceToFalse();
                
                Result result = singleOpeningShortUpdater.UpdateSingleOpening(fOpening);

                // On any result other than Cancelled, including Failed from the short updater, the
                // frame may get a full update and is persisted a second time; after Cancelled it
                // is not persisted again.
                if (result != Result.Cancelled)
                {
                    // A full UpdateFrame follows the short update when the frame has splitting
                    // horizontals or when GLOBAL_SETTINGS turns short updates off; its return
                    // value is not used here.
                    if (VerticalFreeNoggingsFromHorSplitter.HasSplitingHorizontals(frame) ||
                        !GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                    {
                        framingUpdater.UpdateFrame(frame, true);
                    }

                    frame.PersistOn(frameHost, framingUpdater.MainLayer);
                }

                return result;

            }
            catch
            {

                return Result.Failed;
            }
        }
    }
    
    /// <summary>
    /// Rebuilds top cripples of given openings with support nogging beams taken into account; the
    /// four fields are set once in the constructor from one frame, host and manager.
    /// </summary>
    public class OpeningUpdaterSupportNoggingsOnTop
    {
        #region Constructor
        private TotalFrame _frame;
        private Document _doc;
        private FramingHost _frameHost;
        private WallFramingManager _frameManager;

        public OpeningUpdaterSupportNoggingsOnTop(TotalFrame frame, FramingHost frameHost, WallFramingManager frameManager)
        {
            _frame = frame;
            _frameHost = frameHost;
            _doc = frameHost.Document;
            _frameManager = frameManager;
        }

        #endregion

        /// <summary>
        /// Does nothing unless the frame has openings, the steel tool is active and at least one
        /// support beam is found. Exceptions are caught and dropped, so on a failure the openings
        /// handled so far keep their new cripples and the rest keep their old ones.
        /// </summary>
        public void UpdateTopCripplesIfHasSupportNoggingsAbove(List<FrameOpening> frameOpenings)
        {
            try
            {
                if (_frame.HasFrameOpenings() && GLOBAL_STATE.IsSteelTool())
                {
                    var noggingInstances = GetSupportNoggings();

                    if (noggingInstances.Any())
                    {
                        // A new overlay manager replaces the static
                        // OpeningUpdater.OverlayManagerSingelton; its intersector is emptied and
                        // then given the support beams as nogging-stud lines. The static stays set
                        // to this manager after the method returns.
                        OpeningUpdater.OverlayManagerSingelton = new OpeningOverlayManager(_frame, _doc);
                        OpeningUpdater.OverlayManagerSingelton.Intersector.CheckIntersections = true;
                        OpeningUpdater.OverlayManagerSingelton.Intersector.InitEmpty();
                        OpeningUpdater.OverlayManagerSingelton.Intersector.SupportNoggings =
                            noggingInstances.
                                Select(x => new LineAndFamilyInstance(x, StudType.NoggingStud)).ToList();

                        
                        foreach (FrameOpening opening in frameOpenings)
                        {
                            // The stud symbol goes straight to the joined updater, and otherwise
                            // serves as the base for the top cripple symbol.
                            FamilySymbol studSymbol =  _frameManager.FramingSymbols.VerticalStudSymbol.Symbol;
                            // Joined openings are handled through their JoinedOpening with a
                            // JoinedOpeningUpdater; all other openings get a top cripple updater
                            // from the factory.
                            if (opening.IsJoinedOpening())
                            {
                                ProfileIntersectionProvider profileIntersectionProvider = 
                                    new ProfileIntersectionProvider(_frameManager.FrameHostProfile.Profile, 
                                        _frameManager.DatumPlane);
                                
                                JoinedOpeningUpdater joinedOpeningUpdater = new JoinedOpeningUpdater(
                                    _frameHost,
                                    _frameManager.FrameHostLevel, 
                                    _frame,
                                    _frameManager.FrameHostProfile.GetCurrentLayerWidth(),
                                    profileIntersectionProvider,
                                    _frame.CommonWallFrameInfo.FrameV,
                                    studSymbol, _frameManager);
                                joinedOpeningUpdater.Init(opening.JoinedOpening);
                                // Init and CalculateIntermediateData run before
                                // CreateUpdateTopCrippleStuds, and start/end data of the top
                                // cripples is set only after they are created.
                                joinedOpeningUpdater.CalculateIntermediateData(opening.JoinedOpening, true);
                                
                                joinedOpeningUpdater.CreateUpdateTopCrippleStuds(opening.JoinedOpening);
                                new StartEndDataSetter(_frame).SetStartEndDataTopCripples(opening.JoinedOpening, _frameHost.Document);
                            }
                            else
                            {
                                ProfileIntersectionProvider profileIntersectionProvider = 
                                    new ProfileIntersectionProvider(_frameManager.FrameHostProfile.Profile, 
                                        _frameManager.DatumPlane);
                                // The cripple symbol is derived from the opening, the stud symbol
                                // and the frame's current layer width.
                                FamilySymbol crippleSymbol = OpeningUpdater.GetTopCrippleSymbol(opening, studSymbol, _doc, _frame.GetCurrentLayerWidth(), false);
                                ITopCrippleUpdater topCrippleUpdater =
                                    TopCrippleUpdaterFactory.Create(
                                        _frameManager,
                                        opening,
                                        profileIntersectionProvider, 
                                        crippleSymbol, 
                                        new SharedSegmentAndHeader(opening, _doc, _frame),
                                        opening.TopCrippleStudsManager,
                                        opening.OpeningInfo.OpeningUID, 
                                        opening.GetTopOffset(),
                                        _frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value, 
                                        OpeningUpdater._verticalSegmenstForCripples);
                                topCrippleUpdater.CreateUpdateTopCripples(true);
                                new StartEndDataSetter(_frame).SetStartEndDataTopCripples(opening, _frameHost.Document);
                            }

                            // A user cancel on the progress bar ends the loop after the current
                            // opening; openings already handled keep their new cripples.
                            if (Progress.IsShown)
                            {
                                if (Progress.WasTerminatedByUser)
                                {
                                    return;
                                }
                            }
                        }

                    }
                }
            }
            catch
            {
                
            }
        }
        
        /// <summary>
        /// The support beams: the nogging array beams from every qualifying nogging manager plus
        /// all additional horizontal beams. Each source is guarded on its own, so beams from one are kept if the other
        /// throws. The list is empty when nothing qualifies.
        /// </summary>
        private List<FamilyInstance> GetSupportNoggings()
        {
            List<FamilyInstance> result = new List<FamilyInstance>();
            try
            {
                foreach (NoggingsManager noggingManager in _frame.GetNoggingManagers())
                {
                    result.AddRange(GetSupportNoggings(noggingManager));
                }
            }
            catch
            {
            }
            try
            {
                // The null-conditional check skips the additional beams when there is no
                // additional elements manager, no horizontal list, or an empty one.
                if (_frame.AdditionalElementsManager?.Horizontal?.Any() == true)
                {
                    result.AddRange(_frame.AdditionalElementsManager.GetAllHorBeams(_doc));
                }
            }
            catch
            {
            }
            
            return result;
        }
        
        /// <summary>
        /// A manager contributes beams only when noggings are inserted and its placement limits
        /// allow placement only on some kind of opening. Each of its two arrays then adds its beams
        /// only if that array runs from the top. A null manager gives an empty list.
        /// </summary>
        private List<FamilyInstance> GetSupportNoggings(NoggingsManager noggingManager)
        {
            List<FamilyInstance> result = new List<FamilyInstance>();
            
            if (noggingManager != null && noggingManager.Settings.Settings.InsertNoggings &&
                NoggingPlacementLimitsUtils.AllowsOnlyOnSomeKindOfOpening(noggingManager.Settings.Settings.Limits.PlacementLimits))
            {
                if (ArrayFromTopBottomUtils.IsFromTop(noggingManager.Settings.Settings.Array1.ArrayDirection))
                {
                    result.AddRange(noggingManager.GetAllArray1Beams(_doc));
                }

                if (ArrayFromTopBottomUtils.IsFromTop(noggingManager.Settings.Settings.Array2.ArrayDirection))
                {
                    result.AddRange(noggingManager.GetAllArray2Beams(_doc)); 
                }
            }

            return result;
        }
    }
}
