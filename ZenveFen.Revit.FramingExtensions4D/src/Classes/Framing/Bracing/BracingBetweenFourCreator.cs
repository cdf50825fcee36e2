/*
 * Lets the user pick four studs around a bay, then builds and places a bracing group inside them.
 * PromptToCreate runs four stud picks in turn, each narrowed by a direction filter taken from an
 * earlier pick. It passes the frame and host from the last pick to Create. Create works out the
 * needed brace group from the four-sided boundary and adds it to the frame's bracing manager. It
 * then places and cuts the members, fills formulas and marks, and stores the frame back on its
 * host.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;

public class BracingBetweenFourCreator
{
    private readonly UIDocument _uiDoc;


    public BracingBetweenFourCreator(UIDocument uiDoc)
    {
        _uiDoc = uiDoc;
    }


    /// <summary>
    /// Returns Cancelled when a pick is skipped, when the wall is an arc, when creating the group
    /// stops or fails, or when an exception is thrown, since exceptions are swallowed.
    /// </summary>
    public Result PromptToCreate()
    {
        try
        {
            WallAndFrames? wfs;
            var side1 = StudSelectionManager.GetSingleStud(_uiDoc, out wfs);
            if (side1 != null)
            {
                // Arc walls end the command here, before any further pick.
                if (wfs.IsArc()) return Result.Cancelled;

                // The second side must not run parallel to the vector perpendicular to both the
                // first side's direction and the host face normal.
                var filt = new LocationLineNonParallelToVectorsFilter(
                    side1.GetVectorOfElementLocationCurve().CrossProduct(wfs.FrameHost.Fv.Normal));
                // The second side is picked only within the first frame found for the first pick.
                var side2 = StudSelectionManager.GetSingleStud(_uiDoc, wfs.Frames.FirstOrDefault(), filt);
                if (side2 != null)
                {
                    filt = new LocationLineNonParallelToVectorsFilter(side2.GetVectorOfElementLocationCurve());
                    // Bottom and top share one filter that rejects studs parallel to the second
                    // side; each pick overwrites wfs, so Create receives the frame and host from
                    // the top pick.
                    var bottom = StudSelectionManager.GetSingleStud(_uiDoc, out wfs, filt);
                    if (bottom != null)
                    {
                        var top = StudSelectionManager.GetSingleStud(_uiDoc, out wfs, filt);
                        if (top != null)
                        {
                            var success = Create(wfs.Frames.FirstOrDefault(), wfs.FrameHost, side1, side2, bottom, top);
                            // A false result from Create maps to Succeeded; every other path falls
                            // through to Cancelled.
                            if (!success) return Result.Succeeded;
                        }
                    }
                }
            }
        }
        catch
        {
            //Forget about it
        }

        return Result.Cancelled;
    }


    private bool Create(TotalFrame frame, FramingHost frameHost, FamilyInstance side1, FamilyInstance side2,
        FamilyInstance bottom, FamilyInstance top)
    {
        try
        {
            Document doc = side1.Document;

            frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());
            var fourSidesBody = new FourSidesBraceGroupBoundary(side1, side2, bottom, top);
            // Side boundaries are clipped to the top and bottom members in the host's face frame
            // before the group is derived.
            fourSidesBody.TrimSideBoundariesToTopBottom(frameHost.Fv);
            var braceGroup = BraceGroupUpdater.GetNeededBraceGroup(fourSidesBody, frame, frameHost,
                frame.BracingGroupManager.Settings);

            // An empty group places nothing and returns false.
            if (braceGroup.Items.Any())
            {
                frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());

                var verticalFraming =
                    braceGroup.Settings.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                FamilySymbol? horizontalFraming = null;
                // Horizontal members are resolved only when bridging nogging is enabled; otherwise
                // null goes to CreateUpdate.
                if (braceGroup.Settings.AddBridgingNogging)
                    horizontalFraming =
                        braceGroup.Settings.HorizontalType.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                frame.BracingGroupManager.Groups.Add(braceGroup);

                // The default vertical stud symbol at the current layer width is given to the
                // updater as its replaced template.
                var replacedTemplate = frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo
                    .GetDefaultSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());
                var updater = new BraceGroupUpdater(frame, frameHost, replacedTemplate);
                updater.CreateUpdate(braceGroup, verticalFraming, horizontalFraming);
                updater.CutBraceGroup(braceGroup);
                
                // Regenerating first lets the formula filler and the marker read the newly placed
                // and cut members.
                doc.RegenerateDocument();
                var guiDoc = _uiDoc.Document;
                
                //This makes sure that all available formulas are filled
                BeamAutoParameterFiller.AutoCalculateFormulas(guiDoc, 
                    frame, braceGroup.GetAllBeams(guiDoc),
                    frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                    CalculateFormulasForEnds.Both, true);

                //Marks
                var marker = FrameMarker.GetFrameMarker(frame, frameHost);
                marker.SetBraceGroupsMarks(frame);

                frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
                // With short updates disabled, the full frame update decides the result; otherwise
                // the method returns false after persisting.
                if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                    return FramingUpdater.GetUpdaterForFrame(frameHost, frame).UpdateFrame(frame);
            }
        }
        catch
        {
            // Reported as stopped or failed, as the frame's update reports it.
            return true;
        }

        return false;
    }
}
