/*
 * Places one diagonal brace that supports a horizontal element, such as a beam or an opening
 * member, running from that element to a chosen frame stud. Add projects both picked points onto
 * their curves and intersects the two lines within a support plane. It then lets BracingManager
 * shift the brace ends away from that intersection, using corner beams found around it. Next it
 * creates the Revit beam instance and records it as a DiagonalFrameSegment in the frame's
 * BracingManager. It sets offsets, marks, coping, slopes and copied parameters, persists the frame
 * and commits the global transaction. GetSupportPlaneAndFakeLeftDirection supplies the plane and
 * overwrites the left-to-right direction later used for the brace angle.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Common;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.Controller;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.Extentions.Serialization;
using ZenveFen.Revit.Extentions.Utilities;

using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.CreateElementUtils;

using Ac.Mui;
using Ac.ProgressBar;
using XYZ = Autodesk.Revit.DB.XYZ;
using Line = Autodesk.Revit.DB.Line;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing {
    public class FrameSupportBraceCreator {
        private UIDocument _uidoc;
        private readonly Document _doc;

        public FrameSupportBraceCreator(UIDocument uidoc) {
            _uidoc = uidoc;
            _doc = uidoc.Document;
        }

        /// <summary>
        /// создать диагональую раскосину для балки или проема 
        /// между заданной позицией справа(или слева) от выбранного элемента
        /// pickedPoint - точка на элементе, для поиска соотв стойки, до которой нужно установить раскосину
        /// </summary>
        public Result Add(WallAndFrames frameAndHost, FamilyInstance elementToSupport, XYZ elementToSupportPickedPoint, FamilyInstance frameStud, XYZ frameStudPickedPoint, Brace.BraceAddPossiton bracePosition, BracingInfo braceSettings, bool disableFullUpdate = false /*true если добавить раскосины полюбому с нуля*/) {
            try {
                // This is checked first, so a disabled setting ends with a warning and Cancelled
                // without touching the model.
                if (!braceSettings.InsertBraces) { // если нельзя устанавливать брэйсы
                    MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("messageBracingIsNotAllowed"), System.Windows.Forms.MessageBoxIcon.Warning);
                    return Result.Cancelled;
                }
                // A null frameAndHost falls through to Cancelled without any message.
                if (frameAndHost != null) {
                    // The settings are cloned through XML so that the two flags set below apply
                    // only to this brace and do not alter the caller's BracingInfo.
                    braceSettings = ObjectCopier.CloneXML(braceSettings);
                    braceSettings.IsFrameSupportBrace = true;
                    braceSettings.IsCornerBrace = true; // это для того, чтобы брэйсинг раскосину передвигался к стойке максимально близко, когда есть левее или правее стойка

                    //из всех хостов выбираем первый, так как к балке можно пристроить раскосину только для первого каркаса из списка найденных для штендеров
                    TotalFrame frame = frameAndHost.Frames[0];
                    // Ensures BracingManager exists, because the new brace segment is added to it
                    // further down.
                    frame.InitBracingManagerIfEmpty(frame.GetDefaultFrameInfo());
                    FramingHost frameHost = frameAndHost.FrameHost;


                    var horVector = frame.CommonWallFrameInfo.FrameV.BottomToTop;

                    XYZ vectBetweenFramingAndBeamNotWorried = VectorUtils.GetVector(elementToSupportPickedPoint, frameStudPickedPoint);
                    // The direction from the picked point on the element to the picked point on
                    // the stud is tested against the frame's bottom-to-top vector; the result
                    // later becomes BraceDrawDirectionIsFromTopToBottom.
                    bool isDirectionCoincidedWithHorz = !VectorUtils.IsVectorPointingToSide(vectBetweenFramingAndBeamNotWorried, horVector);

                    FamilySymbol symbol = BraceUtils.GetBraceSymbol(braceSettings, frame, elementToSupport,
                        true);

                    // Stops early when a visible progress bar was cancelled by the user, before
                    // any element is created.
                    if (Progress.IsShown && Progress.WasTerminatedByUser) {
                        return Result.Cancelled;
                    }

                    // vect holds the frame's vectors; passed by ref below, its LeftToRight is
                    // replaced by the supported element's horizontal direction, and it is later
                    // the reference for the brace angle.
                    var vect = frame.CommonWallFrameInfo.FrameV;
                    var elementToSupportLc = IntersectingVerticalElementsProvider.GetHorizontalCurve(elementToSupport);

                    var studLc = frameStud.GetLocationCurveCurve();
                    var plane = GetSupportPlaneAndFakeLeftDirection(elementToSupportLc, studLc, ref vect);

                    // Both picked points are moved onto their own curves, so every vector and side
                    // vector built from them lies along the actual members.
                    elementToSupportPickedPoint = ProjectionUtils.GetPointProjected(elementToSupportLc, elementToSupportPickedPoint);
                    frameStudPickedPoint = ProjectionUtils.GetPointProjected(studLc, frameStudPickedPoint);

                    //горизонтальный вектор от точки на элементе до точки на стойке
                    XYZ selectedDirBetweenElementToSupportAndFrameStud = VectorUtils.GetVectorOnPlane(elementToSupportPickedPoint, frameStudPickedPoint, plane);
                    // The in-plane direction is also passed through the frame's LeftToRight
                    // PickVector; both forms go to ApplyBraceOffsetsForSupports.
                    XYZ selectedDirBetweenElementToSupportAndFrameStud1 = frame.CommonWallFrameInfo.FrameV.LeftToRight.PickVector(selectedDirBetweenElementToSupportAndFrameStud);

                    StudType studType;
                    // studType is overwritten by the second lookup and is not read here; when no
                    // segment holds a beam, the null-conditional passes a null UID on.
                    VerticalFrameSegment horizontalSegment = frame.FindAnySegmentByBeamUid(elementToSupport.UniqueId, out studType);
                    VerticalFrameSegment verticalSegment = frame.FindAnySegmentByBeamUid(frameStud.UniqueId, out studType);

                    LineBeamAndSegmentUID horizBeam = new LineBeamAndSegmentUID(elementToSupportLc as Line, horizontalSegment?.UID, elementToSupport, StudType.INVALID);
                    LineBeamAndSegmentUID vertBeam = new LineBeamAndSegmentUID(studLc as Line, verticalSegment?.UID, frameStud, StudType.INVALID);

                    // The curves are made unbound so that their lines meet even when the stud and
                    // the element do not physically reach each other.
                    var unboundSupportLc = CurveUtils.MakeUnbound(elementToSupportLc);
                    var unBoundStudLc = CurveUtils.MakeUnbound(studLc);

                    var intPoint = IntersectionUtils.GetCurvesIntersectionPoint(unboundSupportLc, unBoundStudLc);


                    // The intersection is taken from the curves projected onto the support plane,
                    // so two lines that pass each other in 3D still yield one point.
                    intPoint = IntersectionUtils.GetCurvesIntersectionPoint(ProjectionUtils.CurveProjectionOnPlane(unboundSupportLc, plane),
                        ProjectionUtils.CurveProjectionOnPlane(unBoundStudLc, plane)); //точка пересечения курвов


                    // The horizontal info records the element as picked and the stud as the
                    // closest crossing segment; its side vector runs from the element's picked
                    // point to that point's projection on the unbound stud line, showing which
                    // side of the stud the pick lies on.
                    BracingPickedPointInfo horizontalInfo = new BracingPickedPointInfo(horizBeam) { PickedSegmentType = BracePickedType.Horizontal, IntersectionPoint = intPoint, ClosestIntersectingSegment = new LineBeamAndSegmentUID(studLc as Line, "", frameStud, StudType.INVALID), ClosestIntersectingSegmentType = BracePickedType.Vertical, VerticalStudPickedToSideVector = new ZenveFen.Revit.Extentions.Serialization.XYZ(VectorUtils.GetVectorOnPlane(elementToSupportPickedPoint, ProjectionUtils.GetPointProjected(unBoundStudLc, elementToSupportPickedPoint), plane)) };
                    // The vertical info mirrors this: the stud is picked, the element is the
                    // crossing segment, and the side vector runs from the stud's picked point to
                    // its projection on the unbound element line.
                    BracingPickedPointInfo verticalInfo = new BracingPickedPointInfo(vertBeam) { PickedSegmentType = BracePickedType.Vertical, IntersectionPoint = intPoint, ClosestIntersectingSegment = new LineBeamAndSegmentUID(elementToSupportLc as Line, "", elementToSupport, StudType.INVALID), ClosestIntersectingSegmentType = BracePickedType.Horizontal, HorizontalPlatePickedToSideVector = new ZenveFen.Revit.Extentions.Serialization.XYZ(VectorUtils.GetVectorOnPlane(VectorUtils.GetVector(frameStudPickedPoint, ProjectionUtils.GetPointProjected(unboundSupportLc, frameStudPickedPoint)), plane)) };


                    // Both brace ends start at the same intersection point;
                    // ApplyBraceOffsetsForSupports moves them through ref, and the line is built
                    // only from the moved points.
                    XYZ upperBracingPoint = horizontalInfo.IntersectionPoint;
                    XYZ lowerBracingPoint = verticalInfo.IntersectionPoint;

                    // The corner beams around each info supply the four curves that bound the
                    // offsets and that are later used for start/end data, slopes and copied
                    // parameters.
                    horizontalInfo.GetCornerBeams(_doc, out var leftBeam, out var rightBeam);
                    verticalInfo.GetCornerBeams(_doc, out var topBeam, out var botBeam);


                    bool braceDrawDirectionIsFromTopToBottom = isDirectionCoincidedWithHorz;
                    BracingManager.ApplyBraceOffsetsForSupports(frame,
                        selectedDirBetweenElementToSupportAndFrameStud, selectedDirBetweenElementToSupportAndFrameStud1,
                        horizontalInfo, verticalInfo,
                        ref upperBracingPoint, ref lowerBracingPoint,
                        leftBeam.GetLocationCurveCurve(), rightBeam.GetLocationCurveCurve(), topBeam.GetLocationCurveCurve(), botBeam.GetLocationCurveCurve(), braceSettings, braceDrawDirectionIsFromTopToBottom);



                    Line lineTweaked = LineUtils.NewLineBound(upperBracingPoint, lowerBracingPoint);

                    // The brace is created as a structural beam on the level of the supported
                    // element.
                    FamilyInstance brace = CreateFamilyInstanceUtils.NewFamilyInstance(_doc, lineTweaked, symbol, LevelUtils.GetLevel(elementToSupport, false), StructuralType.Beam);
                    if ((bool)frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins) {
                        BeamCreator.DisallowJoins(brace);
                    }

                    StudInfo.PersistOn(brace, frameHost.UniqueId);
                    brace.Document.RegenerateDocument();
                    BeamCreator.SetReferenceLevel(brace, LevelUtils.GetLevel(elementToSupport, false));

                    //назначить параметры центра и разное общее
                    BeamCreator.SetCenterAndOtherCommonParameters(brace, frame.GetCreateBeamData());
                    brace.Document.RegenerateDocument();

                    BraceUtils.ResetBraceInsertLeftRightParameter(brace);

                    // The segment stores the horizontal info as its start and the vertical info as
                    // its end, with index 0 and FrameSide.Left; its geometry is the tweaked line,
                    // not the raw intersection.
                    DiagonalFrameSegment frameBrace = new DiagonalFrameSegment(lineTweaked, 0, FrameSide.Left, bracePosition, braceSettings.BuildInPlace, braceSettings) {
                        StartInfo =
                            horizontalInfo,
                        EndInfo =verticalInfo,
                        BraceDrawDirectionIsFromTopToBottom = braceDrawDirectionIsFromTopToBottom
                    };

                    // The instance is registered on the profile curve, and the segment is added to
                    // BracingManager, before marking, which reads BracingManager.
                    frameBrace.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(brace));
                    frame.BracingManager.Braces.Add(frameBrace);

                    BraceUpdater.SetBraceStartEndData(frameBrace, brace, rightBeam, leftBeam, botBeam, topBeam, frame);
                    BraceUpdater.SetLeftRightAndSideOffsetAndRotate(brace, frameBrace, frame, elementToSupport.Symbol, braceSettings);

                    _doc.RegenerateDocument();
                    brace.SetExtended(false); // говорим что это не удлиннитель для алгоритма отрезания удлиннителей для коерных блоков и тп.

                    // This updater is used for marking, for its MainLayer when persisting, for its
                    // frame manager's stud symbol and for the optional full update.
                    FramingUpdater updater = FramingUpdater.GetUpdaterForFrame(frameHost, frame);
                    if (frame.BracingManager != null) {
                        _doc.RegenerateDocument();
                        updater.GetFrameMarker().SetFramingMark(frame.BracingManager, StudType.BracingStud);
                    }

                    _doc.RegenerateDocument();
                    // Coping uses the tool's coping distance and the frame's end search distance,
                    // against the opening nogging beams and bracing beams collected just before.
                    double copingDist = frame.CommonWallFrameInfo.ToolsSettings.CopingDistance;
                    List<FamilyInstance> cutBeams = frame.GetCutOpeningNoggingBeams(_doc);
                    List<FamilyInstance> bracingBeams = frame.GetBracingBeams(_doc);
                    TotalFrameCutUtils.CopeBracingWithSearch(_doc, brace, copingDist, frame.GetCutOnEndsSearchDistance(),
                        braceSettings, frame, cutBeams, bracingBeams);

                    BraceUpdater.FindLeftRightPlatesForBrace(frame, frameBrace, _doc); //для раскосины ищем слудующий и предыдущий элементы
                                                                                 //присваеваем вторичные параметры
                    BraceUpdater.UpdateBraceParameters(brace, frameBrace, frame, frame.CommonWallFrameInfo.FrameV);

                    frame.PersistOn(frameHost, updater.MainLayer); //записываем фрейм на каркас без всяких стойких

                    // The bottom slope is taken from leftBeam while the horizontal info's
                    // PickedSegmentType is Horizontal, as set when it was built, and from
                    // rightBeam otherwise.
                    if (horizontalInfo.PickedSegmentType == BracePickedType.Horizontal) {
                        BraceUpdater.SetBracingBottomSlope(brace, leftBeam, frame);
                    } else {
                        BraceUpdater.SetBracingBottomSlope(brace, rightBeam, frame);
                    }

                    if (verticalInfo.PickedSegmentType == BracePickedType.Horizontal) {
                        BraceUpdater.SetBracingTopSlope(brace, topBeam, frame);
                    } else {
                        BraceUpdater.SetBracingTopSlope(brace, botBeam, frame);
                    }

                    // Parameters come first from the frame's vertical stud symbol and then from
                    // the same side beam that was chosen for the bottom slope.
                    NoggingUpdaterUtils.CopyParameters(updater._frameManager.FramingSymbols.VerticalStudSymbol.Symbol, null, brace); //копируем праметры кривой бэйс
                    if (horizontalInfo.PickedSegmentType == BracePickedType.Horizontal) {
                        NoggingUpdaterUtils.CopyParameterFromJoinedElement(brace, leftBeam); //копируем праметры команды(горизонт/вертикл
                    } else {
                        NoggingUpdaterUtils.CopyParameterFromJoinedElement(brace, rightBeam); //копируем праметры команды(горизонт/вертикл
                    }

                    // The angle is measured between the final brace vector and the overwritten
                    // LeftToRight, which now follows the supported element's horizontal direction.
                    double angle = VectorUtils.GetVector(upperBracingPoint, lowerBracingPoint).GetMinAngle(vect.LeftToRight);
                    BraceUtils.SetBraceAngle(angle, lineTweaked, vect, brace);

                    brace.SetBuildInPlace(braceSettings.BuildInPlace);


                    // Regeneration makes the brace's final geometry and parameters current before
                    // formulas are calculated for this one brace.
                    _doc.RegenerateDocument();
                    //доавим формулы
                    BeamAutoParameterFiller.AutoCalculateFormulas(_doc, frame, new List<FamilyInstance> { brace },
                        frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), CalculateFormulasForEnds.Both);

                    // A full update runs only when neither global setting asks for short updates
                    // and the caller did not pass disableFullUpdate.
                    if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && !disableFullUpdate && !GLOBAL_SETTINGS.BraceOperationsAlwaysForceShortUpdate) {
                        updater.UpdateFrame(frame);
                    }

                    // The commit happens only on this success path; the catch shows the message
                    // and returns Cancelled without committing.
                    GlobalTransaction.CommitTransactionWallPlus();

                    return Result.Succeeded;
                }
            } catch (Exception ex) {
                MessageBoxUtilities.ShowMessage(ex.Message, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return Result.Cancelled;
        }

        /// <summary>
        /// строит опорную плоскость по балке и стойке и задает направление слева направо
        /// вдоль проекции балки на горизонтальную плоскость
        /// </summary>
        public static Plane GetSupportPlaneAndFakeLeftDirection(Curve elementToSupportLc, Curve frameStudLc, ref Profile.FrameVectors frameVectors) {
            // The plane passes through three points: the middle of the supported element, its end
            // point 1, and a point on the stud.
            var middlePoint = elementToSupportLc.GetMiddlePointOfCurve();
#pragma warning disable 612
            // The element's end point is a second point on the element's own line, so the plane
            // contains that line even when the stud is parallel to it.
            XYZ vertexPointFakeInCaseIsParallelStud = elementToSupportLc.GetEndPoint(1);
#pragma warning restore 612
            var stPointProjected= frameStudLc.GetPointProjected(middlePoint);
            // The middle point's projection onto the stud is shifted 10 units along the stud
            // direction; if the element's middle lies on the stud, the projection equals the
            // middle point, and the shift keeps the three plane points distinct.
            XYZ pointOnStud = stPointProjected + frameStudLc.GetVectorOfCurve() * 10;
            // The element direction is projected onto the plane through the origin whose normal is
            // BottomToTop, keeping its horizontal part: a direction of (1, 0, 1) with BottomToTop
            // of (0, 0, 1) gives (1, 0, 0).
            XYZ vectorOnBeamProjectionOnPlane = elementToSupportLc.GetVectorOfCurve().GetVectorOnPlane(Plane.CreateByNormalAndOrigin(frameVectors.BottomToTop, XYZ.Zero));
            frameVectors.LeftToRight = vectorOnBeamProjectionOnPlane;
            // Plane.CreateByThreePoints throws when the points are collinear; Add calls this
            // method inside its try block and catches such exceptions.
            Plane plane = Plane.CreateByThreePoints(middlePoint, vertexPointFakeInCaseIsParallelStud, pointOnStud);

            return plane;
        }
    }
}
