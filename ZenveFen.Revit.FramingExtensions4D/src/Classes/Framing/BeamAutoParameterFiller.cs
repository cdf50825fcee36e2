/*
 * Sorts framing elements into plates and studs, runs the matching formula calculator for each, and
 * then stores the element's virtual parameters. Each element is classified by its "Usage" text,
 * read from the instance or the type, with some Revit structural usages or categories treated as
 * stud or plate. The choice of calculator depends on whether the global tool mode is wood or not.
 * The batch path first sets each stud's and plate's rotated-180 flag from its facing relative to
 * the frame's vectors, and then calculates formulas only when the steel tool is active or wood
 * formulas are enabled. Every calculating entry point swallows all exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FormulaManager;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing;

public static class BeamAutoParameterFiller
{
    /// <summary>
    /// Handles one element, checking the plate test before the stud test, so an element matching
    /// neither is left untouched. The frame may be null: the wood managers then get a null layer
    /// width and V-connection recalculation stays on.
    /// </summary>
    public static void AutoCalculateFormulas(Element beam, TotalFrame frame,
        CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both, bool isCurrentFrameUpdate = true)
    {
        try
        {
            if (beam is not null)
            {
                if (BeamCreator.IsPlateForFormulas(beam))
                {
                    if (GLOBAL_STATE.IsWoodTool())
                    {
                        var isElementsRecalculated = true;
                        if (frame is not null)
                            isElementsRecalculated = frame.CommonWallFrameInfo.ToolsSettings
                                .RecalculateVConnections;
                        IBeamFormulaCalculator calc = new WoodPlateAutoFormulaManager(
                            frame?.GetCurrentLayerWidth(), isElementsRecalculated, frame);
                        calc.Calculate(beam, calculateEnds);
                    }
                    else
                    {
                        var f = new AutoFormulaManager();
                        f.CalculatePlate(beam, calculateEnds);
                    }

                    // Parameters are persisted only after a plate or stud calculation, and only
                    // when isCurrentFrameUpdate is true.
                    if (isCurrentFrameUpdate)
                        VirtualParameterFactory.Create().PersistVirtualParameters(beam);
                }
                else if (BeamCreator.IsStudForFormulas(beam))
                {
                    if (GLOBAL_STATE.IsWoodTool())
                    {
                        var calc = new WoodStudAutoFormulaManager(frame,
                            frame?.GetCurrentLayerWidth());
                        calc.Calculate(beam, calculateEnds);
                    }
                    else
                    {
                        var autoFormulaManager = new AutoFormulaManager();
                        autoFormulaManager.CalculateStud(beam, calculateEnds);
                    }

                    if (isCurrentFrameUpdate)
                        VirtualParameterFactory.Create().PersistVirtualParameters(beam);
                }
            }
        }
        catch
        {
            // ignored
        }
    }

    public static string GetBeamUsage(Element beam)
    {
        var usage = beam.GetParameterValueInstaceOrTypeAsStringNotNullable("Usage");
        return usage;
    }

    public static bool IsPlate(Element beam)
    {
        var usage = GetBeamUsage(beam);
        // This is an exact, case-sensitive match, so "plate" in lower case or "Top Plate" return
        // false here, unlike IsPlateByContains.
        return usage is "Plate" or "Brace" or "Bridging";
    }

    public static bool IsStud(Element beam)
    {
        var usage = GetBeamUsage(beam);
        return usage is "Stud";
    }

    public static bool IsPlateByContains(Element beam)
    {
        var usage = GetBeamUsage(beam).ToLower();
        // A girder counts as a plate whatever its Usage says. Otherwise it is a lowercase
        // substring test: "Top Plate" becomes "top plate", which contains "plate", so it is true.
        if (beam is FamilyInstance && (beam as FamilyInstance).StructuralUsage ==
            StructuralInstanceUsage.Girder) return true;

        return usage.Contains("plate") || usage.Contains("brace") ||
                usage.Contains("bridging") || usage.Contains("rim joist") ||
                usage.Contains("girder") || usage.Contains("board");
    }

    public static bool IsStudByContains(Element beam)
    {
        // A joist counts as a stud before Usage is read.
        if (beam is FamilyInstance && (beam as FamilyInstance).StructuralUsage ==
            StructuralInstanceUsage.Joist) return true;

        var usage = GetBeamUsage(beam).ToLower();
        // Because && binds tighter than ||, "joist" only counts when "rim joist" is absent. "Floor
        // Joist" is true, while "Rim Joist" is false here but true in IsPlateByContains.
        return usage.Contains("stud") || !usage.Contains("rim joist") &&
            usage.Contains("joist") || usage.Contains("column") || usage.Contains("post");
    }

    public static bool IsLog(Element beam)
    {
        return GetBeamUsage(beam)?.ToLower() == "log";
    }

    /// <summary>
    /// Only the exact values "Plate" and "Stud" trigger a truss calculation, always for both ends;
    /// "Brace", "Bridging" and anything else are ignored.
    /// </summary>
    public static void AutoCalculateFormulasTruss(Element beam)
    {
        try
        {
            if (beam is not null)
            {
                var usage = beam.GetParameterValueInstaceOrTypeAsStringNotNullable("Usage");
                switch (usage)
                {
                    case "Plate":
                    {
                        var f = new AutoFormulaManagerTruss();
                        f.CalculatePlate(beam, CalculateFormulasForEnds.Both);
                        break;
                    }
                    case "Stud":
                    {
                        var f = new AutoFormulaManagerTruss();
                        f.CalculateStud(beam, CalculateFormulasForEnds.Both);
                        break;
                    }
                }
            }
        }
        catch
        {
            // ignored
        }
    }

    internal static void AutoCalculateFormulas(TotalFrame totalWallFrame, Document doc)
    {
        try
        {
            // Gathers every beam of the frame and uses the frame's start-to-end direction as the
            // direction argument.
            var allFrameBeams = totalWallFrame.GetAllFrameBeams(doc);

            AutoCalculateFormulas(doc, totalWallFrame,
                allFrameBeams, totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());
        }
        catch
        {
            // ignored
        }
    }

    public static void AutoCalculateFormulas(Document doc, TotalFrame frame, List<FamilyInstance> beams,
        XYZ frameLeftToRightDir, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both,
        bool setStudRotated = true)
    {
        try
        {
            // The rotation flags are set even when the formula calculation below is skipped.
            if (setStudRotated)
                SetStudRotated(beams, frame, doc);
            // Under a non-steel tool with a null frame, this condition is false and no beam is
            // calculated.
            if (GLOBAL_STATE.IsSteelTool() ||
                frame?.CommonWallFrameInfo?.ToolsSettings?.EnableFormulasForWoodElements == true)
                foreach (var beam in beams)
                    AutoCalculateFormulas(beam, frame, calculateEnds);
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Sets the rotated-180 flag on three disjoint groups of frame beams, leaving vertical plates
    /// out of all of them. The groups are facing along left-to-right, facing along the frame
    /// normal, and the rest. Each member of a group is set explicitly to true or false. Nothing
    /// happens when BeamCreator.SetRotate180ParameterFromCustomJoins is on.
    /// </summary>
    private static void SetStudRotated(List<FamilyInstance> beams, TotalFrame frame, Document doc)
    {
        try
        {
            if (BeamCreator.SetRotate180ParameterFromCustomJoins)
                return;
            var fv = frame.CommonWallFrameInfo.FrameV;
            var is180Fact = frame.Get180();

            // The list holds every StudType except the four bracing and additional-element types,
            // and it is passed to GetBeams.
            var excludedStudTypesList = Enum.GetValues(typeof(StudType)).Cast<StudType>().ToList();
            excludedStudTypesList.RemoveAll(x => x switch
            {
                StudType.BracingStud => true,
                StudType.BracingGroupStud => true,
                StudType.HorAdditionalElementStud => true,
                StudType.VerAdditionalElementStud => true,
                _ => false
            });
            var studs = frame.GetBeams(doc, excludedStudTypesList);
            // Top or bottom plates whose location curve runs along bottom-to-top, in either sense,
            // count as vertical plates.
            var verticalPlateBeams =
                frame.GetAllTopBottomPlateBeams(doc).Where(x =>
                    x.GetVectorOfElementLocationCurve().IsVectorsEqualAnySide(fv.BottomToTop)).ToList();
            // Group one: non-vertical-plate studs whose facing is parallel to left-to-right in
            // either sense.
            var min = studs.Where(x => verticalPlateBeams.All(vp => x.Id != vp.Id)).ToList().FindAll(x =>
                x.FacingOrientation.IsVectorsEqualAnySide(fv.LeftToRight));

            var rotated = new List<FamilyInstance>();
            // When Get180 is false, studs facing +LeftToRight are flagged. When it is true, studs
            // facing −LeftToRight are flagged instead. The rest of group one is cleared.
            if (!is180Fact)
                rotated = min.FindAll(x => x.FacingOrientation.IsVectorsEqual(fv.LeftToRight));
            else
                rotated = min.FindAll(x => x.FacingOrientation.IsVectorsEqual(fv.LeftToRight.Negate()));
            rotated.ForEach(x => { BeamCreator.SetIsRotated180(x, true); });
            min.FindAll(x => rotated.All(y => y.Id != x.Id)).ForEach(z => { BeamCreator.SetIsRotated180(z, false); });

            // Group two: studs whose facing is parallel to the frame normal. Those facing exactly
            // +Normal are flagged and the others are cleared.
            var rotatedToExternalInternal =
                studs.FindAll(x => verticalPlateBeams.All(vp => vp.Id != x.Id) &&
                    x.FacingOrientation.IsVectorsEqualAnySide(fv.Normal));
            var rotatedToExternalInternalRotated180 =
                rotatedToExternalInternal.FindAll(x => x.FacingOrientation.IsVectorsEqual(fv.Normal));
            rotatedToExternalInternalRotated180.ForEach(x => { BeamCreator.SetIsRotated180(x, true); });
            rotatedToExternalInternal.Where(x => rotatedToExternalInternalRotated180.All(r => r.Id != x.Id))
                .ForEachExt(x => { BeamCreator.SetIsRotated180(x, false); });

            // Group three: every remaining stud that is neither in the first two groups nor a
            // vertical plate.
            var rotatedPlatesPool = studs.FindAll(x =>
                min.All(stud => stud.Id != x.Id) && rotatedToExternalInternal.All(external => external.Id != x.Id) &&
                verticalPlateBeams.All(vp => vp.Id != x.Id));
            // Under the wood tool the vector is negated twice, so wood tests against BottomToTop
            // itself and other tools test against its opposite.
            var plateRotated180Vector = fv.BottomToTop.Negate();
            if (GLOBAL_STATE.IsWoodTool())
                plateRotated180Vector = plateRotated180Vector.Negate();
            // Plates whose facing satisfies IsVectorPointingToSide for that vector are flagged;
            // the rest of the pool is cleared.
            var rotatedPlates =
                rotatedPlatesPool.FindAll(plate =>
                    plate.FacingOrientation.IsVectorPointingToSide(plateRotated180Vector));
            rotatedPlates.ForEach(x => { BeamCreator.SetIsRotated180(x, true); });
            rotatedPlatesPool.FindAll(x => rotatedPlates.All(y => y.Id != x.Id))
                .ForEach(z => { BeamCreator.SetIsRotated180(z, false); });
        }
        catch
        {
            // ignored
        }
    }


    internal static void AutoCalculateFormulasIfNeeded(FamilyInstance additionalElement,
        XYZ frameStartToEndDir, TotalFrame frame, Document doc)
    {
        try
        {
            AutoCalculateFormulasIfNeeded(new List<FamilyInstance> { additionalElement }, frameStartToEndDir,
                frame, doc);
        }
        catch
        {
            // ignored
        }
    }

    internal static void AutoCalculateFormulasIfNeeded(List<FamilyInstance> additionalElements,
        XYZ frameStartToEndDir, TotalFrame frame, Document doc)
    {
        try
        {
            // The document is regenerated before and after so that facing and location reads see
            // pending changes. An empty list makes First throw, which is caught, so nothing is
            // done.
            DocumentRefreshUtils.RegenerateDocument(additionalElements.First().Document);
            AutoCalculateFormulas(doc, frame, additionalElements, frameStartToEndDir,
                setStudRotated: true);
            DocumentRefreshUtils.RegenerateDocument(additionalElements.First().Document);
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// True for stud-like or column elements, and also for elements whose Usage is blank or
    /// whitespace.
    /// </summary>
    public static bool IsStudByContainsOrEmptyUsage(Element element)
    {
        if (!IsStudByContainsOrColumn(element))
        {
            var usage = GetBeamUsage(element);
            return string.IsNullOrWhiteSpace(usage);
        }

        return true;
    }

    public static bool IsStudByContainsOrColumn(Element element)
    {
        // A column structural usage or the structural-columns category counts as a stud, in
        // addition to the substring rules.
        if (element is FamilyInstance && (element as FamilyInstance).StructuralUsage ==
            StructuralInstanceUsage.Column) return true;

        return IsStudByContains(element) || element?.Category?.Id.IntegerValue == (int)
            BuiltInCategory.OST_StructuralColumns;
    }
}
