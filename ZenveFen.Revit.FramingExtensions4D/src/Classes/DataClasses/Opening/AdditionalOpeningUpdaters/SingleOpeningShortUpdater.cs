/*
 * Rebuilds a single frame opening without a full frame update. UpdateSingleOpening refreshes the
 * opening's data from the host and runs the shared opening update for a one-item list. It then
 * passes the frame's ridge beams and additional horizontal beams to two deletion helpers and
 * updates top cripples under support noggings. Next it extends header and sill when needed,
 * rerunning the stud update if anything was extended, and recalculates start/end data, numbering,
 * slopes, formulas and coping before setting framing marks. It checks for a user cancel on the
 * progress bar at three points and returns Cancelled there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mime;
using System.Windows;
using Ac.ProgressBar;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Modify;
using ZenveFen.Revit.FramingExtensions4D.Classes.Features;
using ZenveFen.Revit.FramingExtensions4D.Classes.Features.Numbering;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameIntersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Geom = ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters
{
    /// <summary>
    /// Holds only the updater and its frame manager; every call works on the frame and host reached
    /// through that manager.
    /// </summary>
    public class SingleOpeningShortUpdater
    {
        private readonly FramingUpdater _updater;
        private readonly WallFramingManager _framingManager;

        public SingleOpeningShortUpdater(FramingUpdater updater)
        {
            _updater = updater;
            // The manager comes from the updater's _frameManager field, so the steps below use the
            // updater's own manager.
            _framingManager = updater._frameManager;
            
        }

        public Result UpdateSingleOpening(FrameOpening fOpening)
        {
            Result result = Result.Succeeded;
            try
            {
                #region Check if opening data changed
                // Failures while detecting opening changes or refreshing this opening's info are
                // ignored, and the update goes on with the data already stored. The change lists
                // from GetOpeningChanges are discarded.
                try
                {
                    OpeningUpdater.GetOpeningChanges(_framingManager.FrameHostOpenings.ToList(),
                            _framingManager.Frame.FrameOpenings, out _,
                            out _, out _, _framingManager.FrameHost.Document,
                            _framingManager.FrameHost,
                            _framingManager.Frame,
                            _framingManager.FrameHostProfile.ProfilePlane);
                    OpeningUpdater.RefreshOpeningInfo(fOpening, _framingManager.FrameHost.Document, 
                        _framingManager.Frame, _framingManager);
                }
                catch
                {
                }

                #endregion

                // The shared updaters take lists, so the single opening is wrapped in a one-item
                // list that every later step reuses.
                List<FrameOpening> frameOpenings = new() { fOpening, };
                bool modifiedInTimber = OpeningUpdater.UpdateOpenings(
                    _framingManager.FrameHost,
                    _framingManager.FrameHost.Document, 
                    frameOpenings,
                    _framingManager.FramingSymbols.VerticalStudSymbol.Symbol,
                    _framingManager.FrameHostLevel,
                    _framingManager.Frame,
                    _updater,
                    _framingManager.FrameHostProfile, _updater._frameManager, false);
                // A true result from UpdateOpenings stops the edit with Cancelled before any
                // follow-up step runs.
                if (modifiedInTimber)
                {
                    return Result.Cancelled;
                }

                {
                    DeleteTopBottomCrippleIfIntersectsRidge ofi = new();
                    ofi.Delete(_framingManager.Frame.GetAllRidgeBeams(_framingManager.FrameHost.Document, 
                        _framingManager.Frame, RidgeType.Any));

                    DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements dtsd = new();
                    dtsd.Delete(_framingManager.Frame.GetAdditionalHorizontalBeams(
                        _framingManager.FrameHost.Document,
                        _framingManager.Frame));
                    
                    OpeningUpdaterSupportNoggingsOnTop openingUpdaterSupportNoggingsOnTop
                        = new OpeningUpdaterSupportNoggingsOnTop(_framingManager.Frame, _framingManager.FrameHost,
                            _framingManager);
                    openingUpdaterSupportNoggingsOnTop.UpdateTopCripplesIfHasSupportNoggingsAbove(frameOpenings);

                    if (Progress.IsShown)
                    {
                        if (Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }

                    // Studs are rebuilt over fresh frame boxes only when header or sill was
                    // extended, and the same flag is passed on to the start/end data
                    // recalculation.
                    bool extended = new ExtendOpeningUtils(_framingManager.Frame,
                        _framingManager.FrameHostProfile.ProfilePlane,
                        frameOpenings, _framingManager.FrameHost, _updater).ExtendHeaderSillIfNeeded(true);
                    
                    if (extended)
                    {
                        IStudsUpdater studUpdater = StudUpdaterFactory.Create(_framingManager, FrameBoxes.GetBoxes(_framingManager));
                        studUpdater.UpdateStuds();
                    }
                    
                    FrameIntersector frameIntersector =
                        new(_framingManager.Frame, _framingManager.FrameHost.Document);
                    frameIntersector.RecalculateStartEndData(extended);

                    new VerticalElementNumbering().SortVerticalElements(_framingManager.Frame, _framingManager.FrameHost.Document);
                    BeamCreator.FixSlopedFloorHorizontalsSectionRotationParameter(
                        _framingManager.Frame, _framingManager.FrameHost.Document, true, fOpening.OpeningInfo.OpeningUID);
                    
                    SlopeAngleCalculator.SetSlopeWithGround(_framingManager, _framingManager.FrameHost.Document);
                }

                // The document is regenerated here and again after the formula step, so each
                // following step reads a regenerated model.
                DocumentRefreshUtils.RegenerateDocument(_framingManager.FrameHost.Document);
                
                // Formulas are filled for all beams of the opening, at both ends, using the
                // frame's left-to-right direction.
                BeamAutoParameterFiller.AutoCalculateFormulas(
                    _framingManager.FrameHost.Document, 
                    _framingManager.Frame, 
                    frameOpenings.SelectMany(x=> x.GetAllBeams(_framingManager.FrameHost.Document)).ToList(), 
                _framingManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight, 
                    CalculateFormulasForEnds.Both,
                    true);
                
                DocumentRefreshUtils.RegenerateDocument(_framingManager.FrameHost.Document);
                
                if (Progress.IsShown)
                {
                    if (Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                }

                
                // Layer width is set on vertical beams before coping is updated for the whole
                // frame, not only for this opening.
                _framingManager.SetCurrentlayerWidthToVerticalBeams();
                OpeningCutter.UpdateOpeningCoping(_framingManager.Frame, _framingManager.FrameHost.Document, false);
                
                if (Progress.IsShown)
                {
                    if (Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                }
                // Marks are set only for this opening's list, using the updater's own frame.
                _updater.GetFrameMarker().SetFramingMark(frameOpenings, _updater._frame);
                                
            }
            catch
            {
                // Any exception in the steps above becomes Failed; changes made before the failure
                // are not undone by this method.
                result = Result.Failed;
            }
            
            
            
            return result;
        }
        




    }
}
