using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.Extentions.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Controller;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Metal;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.BottomPlates;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.HeaderOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.IdealPlate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Single;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.DoubleTop;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.SingleTop;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Transfer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Transfer.AbstractUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Transfer.SeveralTransferWalls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Transfer.SeveralTransferWalls.AdditionalUpdates.Props;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.MarkText;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Mapping;
using ZenveFen.Revit.FramingExtensions4D.Controls.BracingGroups;
using ZenveFen.Revit.FramingExtensions4D.Displayable.FramingHosts;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Dots.CornerFramingOption;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Repository;
using ZenveFen.Revit.FramingExtensions4D.Services;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.Enums;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Consts.Enum;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Consts.KernCode;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Dialog;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Label;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Metal.FramingSymbol;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Metal.FramingSymbol.Enums;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.MarkText.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Properties;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile.ProfileBase;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Comparators;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Facades.Ext;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Sort;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.SquareBrackets.Result;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Mapping.Transfer;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.Solid;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Dots.CornerFramingOption.Support;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Dots.CornerFramingOption.ViewModels;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Dots.CornerFramingOption.Views;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Dots.TransferWallDot;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Dots.TransferWallDot.ProcessingUnique;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Dots.TransferWallDot.ProcessingUnique.Support;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Dots.TransferWallDot.ProcessingUnique.ViewModels;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Joints;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Joints.FrameSplitJoint;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Joints.FrameSplitJoint.Elements;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Joints.FrameSplitJoint.ViewModels;
using ZenveFen.CollectionExtensions;
using Autodesk.Revit.UI;

using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cutting;
using ZenveFen.Revit.FramingExtensions4D.Displayable;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Dots.TransferWallDot.ViewModels;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Dots.TransferWallDot.Views;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Dots.WallArcJointAdd;
using ZenveFen.Revit.FramingExtensions4D.Displayable.TotalFrame.Dots.WallArcJointAdd.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.MenuFramingParameters.FramingServices.FrameSupport.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Services.Facades.Ext;
using ZenveFen.Revit.FramingExtensions4D.Services.Log;
using ZenveFen.Revit.FramingExtensions4D.Classes.ExtensionsClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.SquareBrackets.Dialog.Inputs;
using ZenveFen.Revit.FramingExtensions4D.Wpf.CommonControls.CollectionEditor;
using ZenveFen.Revit.FramingExtensions4D.Wpf.Models;

using ZenveFen.Geometry.Base;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Wpf.Base;
using ZenveFen.Revit.FramingExtensions4D.Wpf.Framing.Openings;
using ZenveFen.Revit.FramingExtensions4D.Wpf.Framing.Openings.ViewModels;
using ZenveFen.Revit.FramingExtensions4D.Wpf.General.DataClasses.OpeningInfo;
using Line = Autodesk.Revit.DB.Line;

using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.InBetween;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.InBetween.AccordingToOpenings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.InBetween.CustomSegments;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.SideSupport;
using ZenveFen.Revit.FramingExtensions4D.Displayable.ToolSettingsSupport;
using ZenveFen.Revit.FramingExtensions4D.MenuFramingParameters.Mark.Support;
using ZenveFen.Revit.FramingExtensions4D.Wpf.Framing.EditLabels;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    /// <summary>
    /// Creates a brace group between two studs of one frame, either from two interactive picks or
    /// from studs given by the caller.
    /// </summary>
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
                // The first pick also yields the wall and its frames through wafs; the frame and
                // host used below come from it.
                var studAndFrameHosts = StudSelectionManager.GetSingleStud(_uiDoc, out var wafs);

                if (studAndFrameHosts != null) {
                    //пропускаем дуги
                    if (wafs.IsArc(false)) {
                        return Result.Cancelled;
                    }

                    // The second pick is limited to the first frame of the wall, so both studs
                    // come from the frame the group is created in.
                    var noggignStud =
                        StudSelectionManager.GetSingleStud(_uiDoc, wafs.Frames.FirstOrDefault());

                    if (noggignStud != null) {
                        var result = CreateBracingBetweenTwo(wafs.Frames.FirstOrDefault(), wafs.FrameHost, studAndFrameHosts, noggignStud);

                        if (!result) //если не смогли ничего найти
                        {
                            return Result.Succeeded;
                        }
                    }
                }

            } catch  {
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// создание бэйс группы между двумя стойками
        /// </summary>
        public bool CreateBracingBetweenTwo(TotalFrame frame, FramingHost frameHost, FamilyInstance stud1,
            FamilyInstance stud2) {

            // Returns false when the boundary yields no items or when any step throws; in the
            // empty case no group is added to the frame.
            try {
                var doc = stud1.Document;

                // Must run before GetNeededBraceGroup, which reads
                // frame.BracingGroupManager.Settings.
                frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());

                BraceGroup conBraceGroup;

                conBraceGroup = BraceGroupUpdater.GetNeededBraceGroup(new BraceGroupBoundary(stud1, stud2),
                    frame, frameHost, frame.BracingGroupManager.Settings);

                if (conBraceGroup.Items.Any()) //если нашли хоть какие-то элементы
                {

                    frame.InitBracingGroupManagerIfEmpty(frame.GetDefaultFrameInfo());

                    FamilySymbol symbol =
                        conBraceGroup.Settings.GetFramingSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth(), false);

                    // Stays null when bridging nogging is off, and is then passed to CreateUpdate
                    // as null.
                    FamilySymbol nogSym = null;
                    if (conBraceGroup.Settings.AddBridgingNogging) {
                        nogSym = conBraceGroup.Settings.HorizontalType.GetFramingSymbol(doc,
                            frame.LayerInfo.GetCurrentLayerWidth(), false);
                    }

                    // The group joins the manager before its beams are created, so the marking and
                    // persisting below include it.
                    frame.BracingGroupManager.Groups.Add(conBraceGroup);

                    FamilySymbol studSymbol = frame.GetDefaultFrameInfo()
                        .DefaultVerticalStudsInfo.GetDefaultSymbol(doc, frame.LayerInfo.GetCurrentLayerWidth());

                    BraceGroupUpdater groupUpdater =
                        new BraceGroupUpdater(frame, frameHost, studSymbol, true);

                    // Cutting works on the beams made by CreateUpdate, so these two calls must
                    // stay in this order.
                    groupUpdater.CreateUpdate(conBraceGroup, symbol, nogSym);
                    groupUpdater.CutBraceGroup(conBraceGroup);

                    // Regenerated so the formulas are computed from the created and cut beams.
                    doc.RegenerateDocument();
                    //доавим формулы
                    BeamAutoParameterFiller.AutoCalculateFormulas(_uiDoc.Document, frame, conBraceGroup.GetAllBeams(_uiDoc.Document),
                        frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both);

                    // Marks are set after all group beams exist and before the frame is written.
                    FrameMarker.GetFrameMarker(frame, frameHost).SetBraceGroupsMarks(frame);

                    frame.PersistOn(frameHost, frame.LayerInfo.MainLayer); //записываем фрейм на каркас без всяких стоек

                    if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible) {
                        var updater =
                            FramingUpdater.GetUpdaterForFrame(frameHost, frame);
                        // The return value of the full frame update becomes this method's result.
                        return updater.UpdateFrame(frame);
                    }
                }
            } catch  {

            }

            return false;
        }
    }
}
