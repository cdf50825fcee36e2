/*
 * Replaces the base update order with one that interleaves long and short noggings, using the
 * NoggingMixupProcessBase filters with the base class passes.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using Ac.ProgressBar;
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;

public class UpdateNoggingsProcessMixupManager(FramingUpdater framingUpdater) : UpdateNoggingsProcessManager(framingUpdater)
{
    public static bool UseNewSystem = true;

    /// <summary>
    /// Runs long vertical, long horizontal, short vertical, vertical managers split by other
    /// elements, short horizontal, and then cut openings. A manager with
    /// OtherElementsSplitsThisNogging passes both the short-vertical and the split filter, so it is
    /// updated twice. Each horizontal call also reruns the plate-distance deletion. Returns true as
    /// soon as a cancellation is seen.
    /// </summary>
    public override bool UpdateAllNoggings(List<OrientedXYZBox> realOpeningBoxes, List<OrientedXYZBox> openingBoxesRealHeight, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        bool showedByUser = false;

        UpdateVerticalNoggings(realOpeningBoxes, NoggingMixupProcessBase.IsUseLongNoggingsVertical);
        if (Progress.IsShown && Progress.WasTerminatedByUser)
        {
            return true;
        }

        showedByUser = UpdateHorizontalNoggings(realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements, NoggingMixupProcessBase.IsUseLongNoggings);
        if (showedByUser)
        {
            return true;
        }

        UpdateVerticalNoggings(realOpeningBoxes, NoggingMixupProcessBase.IsUseShortNoggingsVertical);
        if (Progress.IsShown && Progress.WasTerminatedByUser)
        {
            return true;
        }

        UpdateVerticalNoggings(realOpeningBoxes, NoggingMixupProcessBase.IsOtherElementsSplitMe);
        if (Progress.IsShown && Progress.WasTerminatedByUser)
        {
            return true;
        }

        showedByUser = UpdateHorizontalNoggings(realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements, NoggingMixupProcessBase.IsUseShortNoggings);
        if (showedByUser)
        {
            return true;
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
}
