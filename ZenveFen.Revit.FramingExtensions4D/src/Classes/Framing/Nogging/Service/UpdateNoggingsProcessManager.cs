/*
 * Refreshes every noggings manager of a wall frame through NoggingsUpdater, then deletes
 * horizontal noggings that end up too close to plates. UpdateAllNoggings runs vertical, horizontal
 * and cut-opening passes. Each pass filters managers with a predicate and funnels them into
 * UpdateNoggings, which either rebuilds a manager's noggings or hands the manager to FrameDeleter.
 * A true result means the user stopped the progress bar, and cancellation is checked between
 * managers. Exceptions are swallowed per manager, so one failing manager doesn't stop the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
using Ac.ProgressBar;
using ZenveFen.ElementUtils;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;

public class UpdateNoggingsProcessManager(FramingUpdater framingUpdater)
{
    private readonly WallFramingManager _frameManager = framingUpdater._frameManager;
    protected readonly TotalFrame _frame = framingUpdater._frame;
    private readonly FramingHost _frameHost = framingUpdater._frameManager.FrameHost;
    private readonly Document _doc = framingUpdater._frameManager.FrameHost.Document;
    private readonly FramingUpdater _framingUpdater = framingUpdater;

    /// <summary>
    /// Runs vertical noggings before or after the horizontal ones, as
    /// ShouldVerticalNoggingsBePlacedPriorToHorizontal decides, so exactly one of the two vertical
    /// calls runs; cut openings come last. Returns true only if the user cancelled, and a failure
    /// in the cut-opening pass still returns false.
    /// </summary>
    public virtual bool UpdateAllNoggings(List<OrientedXYZBox> realOpeningBoxes, List<OrientedXYZBox> openingBoxesRealHeight, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        bool showedByUser = false;

        bool v = NoggingsUpdater.ShouldVerticalNoggingsBePlacedPriorToHorizontal(_frame.VerticalNoggingManagers);
        if (v)
        {
            UpdateVerticalNoggings(realOpeningBoxes, nm => true);

            // A cancelled progress bar stops all the remaining passes.
            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return true;
            }
        }

        showedByUser = UpdateHorizontalNoggings(realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements, (nm) => true);
        if (showedByUser)
        {
            return true;
        }

        if (!v)
        {
            UpdateVerticalNoggings(realOpeningBoxes, nm => true);

            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return true;
            }
        }

        try
        {
            UpdateCutOpeningNoggings(realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements);
        }
        catch (Exception)
        {
        }

        return false;
    }


    /// <summary>
    /// Updates each horizontal manager that passes filter, then deletes noggings that are too close
    /// to plates. Returns true if the user cancelled during the loop, which skips the deletion
    /// step.
    /// </summary>
    public bool UpdateHorizontalNoggings(List<OrientedXYZBox> realOpeningBoxes, List<OrientedXYZBox> openingBoxesRealHeight,
        List<OrientedBoundingBoxFromElements> openingBoxesFromElements, Predicate<NoggingsManager> filter)
    {
        // These protection boxes, not the openingBoxesFromElements argument, are what reach
        // UpdateNoggings as element boxes for every horizontal manager.
        List<OrientedBoundingBoxFromElements> protectionBoxesCantOverlapPlates = LimiitingFrameBoxesUtils.GetProtectionBoxesCantOverlapPlates(_frame, _frameHost);
        
        NoggingsManagerUtils.SyncCount(_frameManager.FrameHost.Document, _frame);

        foreach (NoggingsManager noggingsManager in _frame.GetNoggingManagers(true, false, false, false))
        {
            try
            {
                if (noggingsManager != null && filter(noggingsManager))
                {
                    Progress.SetComment(Ac.Mui.Localization.GetString("messageUpdatingNoggings"));
                    UpdateNoggings(noggingsManager, _frame, _frameManager, realOpeningBoxes, openingBoxesRealHeight, false, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, protectionBoxesCantOverlapPlates);
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        // The check runs over every horizontal nogging beam of the frame, not only those from
        // filtered managers, and a new detector on each call rebuilds the plate boxes. Any failure
        // here silently skips the deletion.
        try
        {
            var minimalDistancesFromPlates = new DeleteNoggingIfLessThenMinimalDistanceFromPlates(_frame, _frameManager.FrameHost);
            var noggingsIDsToDelete = _frame.GetHorizontalNoggingBeams(_doc).
                Where(nogging => minimalDistancesFromPlates.IsNoggingIntersectingPlate(nogging)).Select(x=>x.Id).ToList();
            DocumentUtils.DeleteElements(noggingsIDsToDelete, _doc);
        }
        catch (Exception)
        {

        }

        return false;
    }

    /// <summary>
    /// Checks for cancellation before each manager that passes filter and returns without a result,
    /// so callers read Progress themselves.
    /// </summary>
    protected void UpdateVerticalNoggings(List<OrientedXYZBox> realOpeningBoxes, Predicate<NoggingsManager> filter)
    {
        try
        {
            foreach (var nm in _frame.VerticalNoggingManagers.Managers)
            {
                if (filter(nm))
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return;
                    }
                    UpdateVerticalNoggings(nm, realOpeningBoxes);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Vertical managers get protection boxes against secondary vertical studs, and
    /// realOpeningBoxes serves as both opening lists.
    /// </summary>
    protected void UpdateVerticalNoggings(NoggingsManager nm, List<OrientedXYZBox> realOpeningBoxes)
    {
        try
        {
           
            Progress.SetComment(Ac.Mui.Localization.GetString("messageUpdatingNoggings"));

            var protectionBoxesCantSecondaryVerticalStud = LimiitingFrameBoxesUtils.GetProtectionBoxesCantSecondaryVerticalStud(nm, _frame,
                _frameManager.FrameHost, null);
            UpdateNoggings(nm, _frame, _frameManager, realOpeningBoxes, realOpeningBoxes, false, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, protectionBoxesCantSecondaryVerticalStud);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Rebuilds nm's noggings when InsertNoggings is on, or when nm is a vertical free nogging stud
    /// manager and the frame has splitting horizontals (&amp;&amp; binds before ||); otherwise it
    /// passes nm to FrameDeleter.Delete. Returns early if the user has already cancelled.
    /// </summary>
    public void UpdateNoggings(NoggingsManager nm, TotalFrame frame, WallFramingManager frameManager, List<OrientedXYZBox> realOpeningBoxes, List<OrientedXYZBox> openingBoxesRealHeight, bool isCutOpenings, Autodesk.Revit.DB.FamilySymbol verticalSymbol, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        try
        {
            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return;
            }
            
            if (nm.Settings.Settings.InsertNoggings ||
                nm.Settings.Settings.StudsType == StudType.VerticalFreeNoggingStud
                && VerticalFreeNoggingsFromHorSplitter.HasSplitingHorizontals(frame))
            {
                var isDefautFrame = frame.GetConfigurationType() == DataClasses.DefaultConfig.Config.ConfigurationType.WoodLog;
                NoggingsUpdater.CreateUpdateNoggings(nm, _framingUpdater.GetFramePolygon(), _doc, frame, _frameHost,
                    frameManager.FrameHostProfile, _framingUpdater,
                    realOpeningBoxes, openingBoxesRealHeight, isCutOpenings, verticalSymbol, openingBoxesFromElements);
            }
            else
            {
                FrameDeleter.Delete(nm, _doc);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Refreshes one cut-opening manager; the isCutOpenings argument passed on is true.
    /// </summary>
    private void UpdateCutOpeningsNoggings(NoggingsManager nm, List<OrientedXYZBox> realOpeningBoxes, List<OrientedXYZBox> openingBoxesRealHeight, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        try
        {
            Progress.SetComment(Ac.Mui.Localization.GetString("messageUpdatingCutOpenings"));
            UpdateNoggings(nm, _frame, _frameManager, realOpeningBoxes, openingBoxesRealHeight, true, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, openingBoxesFromElements);
            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return;
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Refreshes every cut-opening manager and stops at the first cancellation.
    /// </summary>
    protected void UpdateCutOpeningNoggings(List<OrientedXYZBox> realOpeningBoxes, List<OrientedXYZBox> openingBoxesRealHeight, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        try
        {
            foreach (var nm in _frame.CutOpeningNoggingManagers.Managers)
            {
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return;
                }
                UpdateCutOpeningsNoggings(nm, realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Runs only when the frame has a vertical free noggings manager, which gets realOpeningBoxes
    /// for both opening lists.
    /// </summary>
    public void UpdateVerticalFreeNoggings(List<OrientedXYZBox> realOpeningBoxes, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        try
        {
            if (_frame.VerticalFreeNoggingManager != null)
            {
                Progress.SetComment(Ac.Mui.Localization.GetString("messageUpdatingNoggings"));
                UpdateNoggings(_frame.VerticalFreeNoggingManager, _frame, _frameManager, realOpeningBoxes, realOpeningBoxes, false, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, openingBoxesFromElements);
            }
        }
        catch (Exception)
        {
        }
    }
}
