/*
 * Creates a brace group between two studs that the user picks on a wall frame.
 * PromptToCreateBracingBetweenTwo handles the picking. The first pick returns the stud along with
 * the wall and its frames. Arc walls are skipped, and the second pick is limited to the first
 * frame. CreateBracingBetweenTwo then asks BraceGroupUpdater for the group bounded by the two
 * studs and registers it with the frame's group manager. It builds and cuts the group's beams,
 * fills formulas and marks, and writes the frame back onto its host before an optional full frame
 * update.
 */
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.Extentions.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.CollectionExtensions;
using Autodesk.Revit.UI;

using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Openings;

using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.Utilities;
using Line = Autodesk.Revit.DB.Line;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public class BracingBetweenTwoCreator
    {
        private readonly UIDocument _uiDoc;

        public BracingBetweenTwoCreator(UIDocument uiDoc) {

            _uiDoc = uiDoc;
        }

        /// <summary>
        /// запрашивает у пользователя две стойки и создает между ними группу раскосин
        /// </summary>
        public Result PromptToCreateBracingBetweenTwo() {

            try {
                // The out WallAndFrames carries the frame host and its frames; the code below only
                // ever uses the first frame.
                var studAndFrameHosts = StudSelectionManager.GetSingleStud(_uiDoc, out WallAndFrames wafs);

                if (studAndFrameHosts != null) {
                    //пропускаем дуги
                    if (wafs.IsArc(false)) {
                        return Result.Cancelled;
                    }

                    // The second pick is limited to the first frame, so both studs handed to
                    // CreateBracingBetweenTwo belong to that same frame.
                    var noggignStud =
                        StudSelectionManager.GetSingleStud(_uiDoc, wafs.Frames.FirstOrDefault());

                    if (noggignStud != null) {
                        // The boolean returned here decides between returning Succeeded and
                        // falling through to Cancelled.
                        var result = CreateBracingBetweenTwo(wafs.Frames.FirstOrDefault(), wafs.FrameHost, studAndFrameHosts, noggignStud);

                        if (!result) //если не смогли ничего найти
                        {
                            return Result.Succeeded;
                        }
                    }
                }

            } catch  {
            }

            // Also reached when either pick returns null, on an arc wall, or after any exception,
            // since the catch above swallows all of them.
            return Result.Cancelled;
        }

        /// <summary>
        /// создание бэйс группы между двумя стойками
        /// </summary>
        public bool CreateBracingBetweenTwo(TotalFrame frame, FramingHost frameHost, FamilyInstance stud1,
            FamilyInstance stud2) {

            try {
                var doc = stud1.Document;

                // Ensures BracingGroupManager exists before its Settings are read in the next
                // call.
                frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());

                BraceGroup conBraceGroup;

                // The boundary built from the two studs defines the span; the returned group may
                // hold no items, in which case nothing is created and false is returned.
                conBraceGroup = BraceGroupUpdater.GetNeededBraceGroup(new BraceGroupBoundary(stud1, stud2),
                    frame, frameHost, frame.BracingGroupManager.Settings);

                if (conBraceGroup.Items.Any()) //если нашли хоть какие-то элементы
                {

                    frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());

                    FamilySymbol symbol =
                        conBraceGroup.Settings.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth(), false);

                    FamilySymbol nogSym = null;
                    // The nogging symbol is resolved only when bridging nogging is enabled;
                    // otherwise null is passed to CreateUpdate.
                    if (conBraceGroup.Settings.AddBridgingNogging) {
                        nogSym = conBraceGroup.Settings.HorizontalType.GetFramingSymbol(doc,
                            frame.LayerInfo.GetCurrentLayerWidth(), false);
                    }

                    // The group is registered before its beams are built, so it is already in the
                    // manager when marks are set and the frame is persisted.
                    frame.BracingGroupManager.Groups.Add(conBraceGroup);

                    FamilySymbol studSymbol = frame.GetDefaultFrameInfo()
                        .DefaultVerticalStudsInfo.GetDefaultSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());

                    BraceGroupUpdater groupUpdater =
                        new BraceGroupUpdater(frame, frameHost, studSymbol, true);

                    // Beams are created first and then cut; CutBraceGroup works on the beams that
                    // CreateUpdate produced.
                    groupUpdater.CreateUpdate(conBraceGroup, symbol, nogSym);
                    groupUpdater.CutBraceGroup(conBraceGroup);

                    // Regeneration makes the newly created and cut beams current before the
                    // formulas are calculated from them.
                    doc.RegenerateDocument();
                    //доавим формулы
                    BeamAutoParameterFiller.AutoCalculateFormulas(_uiDoc.Document, frame, conBraceGroup.GetAllBeams(_uiDoc.Document),
                        frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both);

                    FrameMarker.GetFrameMarker(frame, frameHost).SetBraceGroupsMarks(frame);

                    frame.PersistOn(frameHost, frame.LayerInfo.MainLayer); //записываем фрейм на каркас без всяких стоек

                    // A full frame update runs only when short updates are globally disabled, and
                    // its result is returned; otherwise false is returned even though the group
                    // was created.
                    if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible) {
                        var updater =
                            FramingUpdater.GetUpdaterForFrame(frameHost, frame);
                        return updater.UpdateFrame(frame);
                    }
                }
            } catch  {

            }

            return false;
        }
    }
}
