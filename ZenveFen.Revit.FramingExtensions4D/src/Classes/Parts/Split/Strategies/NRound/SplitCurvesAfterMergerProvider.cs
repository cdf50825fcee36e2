/*
 * Merges the cut lines of a sheathing part into fewer, larger pieces using the profiles of its
 * split parts. The instance is built with the part, frame vectors, sheathing configuration and
 * layout, and DrawSplitCurves uses all of them. DrawSplitCurves measures each profile model into a
 * numbered ProfileInfo, then passes these to ProfileMerger together with the existing division
 * curves and returns the merger's list. The static MergeAtDivisionCurvesLevel does not use that
 * instance state: it builds an NRounds splitter and a ProfileSplitter from its own arguments.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile.Merge;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;

/// <summary>
/// Merges cut lines using panel profiles and the part configuration.
/// </summary>
public class SplitCurvesAfterMergerProvider
{
    private readonly Part _part;

    private Document _doc;
    /// <summary>
    /// Built once from the framing host and shared by profile measuring and the merger, so both use
    /// the same left-to-right, bottom-to-top and normal directions.
    /// </summary>
    private readonly FrameVectors _frameVectors;

    private readonly PartOrSheathingConfiguration _sheathingConfig;

    private readonly SheathingLayout _sheathingLayout;

    private Action _splitParts;

    public SplitCurvesAfterMergerProvider(Part part, Document doc, FramingHost frameHost, PartOrSheathingConfiguration sheathingConfig, SheathingLayout sheathingLayout)
    {
        _part = part;
        _doc = doc;
        _frameVectors = new FrameVectors(frameHost);
        _sheathingConfig = sheathingConfig;
        _sheathingLayout = sheathingLayout;
    }

    /// <summary>
    /// Runs a profile splitter with the layout adapted for merging. On any failure the division
    /// curves passed in are returned unchanged.
    /// </summary>
    public static List<SplittingCurve> MergeAtDivisionCurvesLevel(Part sheetingPart, FramingHost frameHost, PartOrSheathingConfiguration sheathingConfig,
        PartJoinInfo partJoinInfo, XYZ starToEndDirection, SheathingLayout sheathingLayout,
        PartConnectionSettings startConnectionSettings, PartConnectionSettings endConnectionSettings, List<SplittingCurve> divisionCurves, PartSplitter.SplitPriorityMode splitPriority)
    {
        try
        {
            // The NRounds splitter gets the layout variant meant for merging, while
            // ProfileSplitter below still receives the unmodified layout.
            NRoundsPartSpliter spliter =
                new NRoundsPartSpliter(frameHost, startConnectionSettings, endConnectionSettings, partJoinInfo,
                    starToEndDirection, sheathingLayout.GetModifiedSheathingLayoutForMerger());
            ProfileSplitter profileSplitter = new ProfileSplitter(frameHost, frameHost.Document, sheetingPart,
                sheathingConfig, sheathingLayout, divisionCurves, splitPriority, spliter);
            // The list is replaced only if UpdateDivisionCurves returns; an exception in either
            // constructor or in this call leaves the argument as it was.
            divisionCurves = profileSplitter.UpdateDivisionCurves();
        }
        catch
        {
        }

        return divisionCurves;
    }

    /// <summary>
    /// Turns the profiles into ProfileInfo and merges the division curves using the vertical
    /// sheathing size, merge type and whether parts with different edges may join.
    /// </summary>
    public List<SplittingCurve> DrawSplitCurves(List<SplittingCurve> divisionCurves,
        List<ProfileCurveModel> profileCurveModels)
    {
        List<ProfileInfo> solidList = GetSolidInfoList(profileCurveModels);
        // Only the vertical sheathing dimension is passed, so merging is limited by the panel's
        // vertical size and not its horizontal one.
        List<SplittingCurve> newDivisionCurvesList =
            new ProfileMerger().Merge(_part, solidList, _sheathingConfig.GetSheathingDimensions().Vertical, _frameVectors, _sheathingLayout.PartMergeType, divisionCurves,
                _sheathingLayout.IncludingPartsWithDifferentEdges);

        return newDivisionCurvesList;
    }

    private ProfileInfo CreateSolidFromLoopCurves(ProfileCurveModel profileCurveModel, int id, bool isFrontFaceNegate = false)
    {
        double profileThickness;
        double profileWidth;
        // Thickness and width are measured along the frame vectors and returned through the out
        // parameters; the front face is measured unnegated here, because the caller never sets the
        // flag.
        ProfileCurveModelUtils.GetProfileLengthAndWidth(profileCurveModel.AllCurves, _frameVectors, out profileThickness,
            out profileWidth, isFrontFaceNegate);
        return new ProfileInfo(profileCurveModel, profileThickness, profileWidth, id, _frameVectors);
    }

    /// <summary>
    /// Ids start at 1 and follow list order.
    /// </summary>
    private List<ProfileInfo> GetSolidInfoList(List<ProfileCurveModel> profileCurveModelsList)
    {
        List<ProfileInfo> soldInfoList = new List<ProfileInfo>();
        int i = 1;
        foreach (ProfileCurveModel profileCurveModel in profileCurveModelsList)
        {
            // The counter restarts on every call, so ids are unique only within one list, for
            // example three profiles get ids 1, 2 and 3.
            soldInfoList.Add(CreateSolidFromLoopCurves(profileCurveModel, i++));
        }

        return soldInfoList;
    }
}
