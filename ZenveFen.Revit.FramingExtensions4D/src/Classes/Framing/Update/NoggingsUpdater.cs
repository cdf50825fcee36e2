/*
 * Builds or refreshes the noggings of one frame. CreateUpdateNoggings sends the work either to
 * DiagonalNoggingUpdater or to CreateUpdateNoggingsMetalOrCutHoles. That method runs
 * CreateUpdateNoggngsInner once for array 1 and once for array 2. Each inner pass gets the needed
 * segments from a TwoArrayNoggingsManager and matches them against the segments stored on the
 * NoggingsManager. It then passes unmatched old ones to FrameDeleter, stores the kept and new
 * ones, and recomputes splits and blocks. UseShortNoggings, CrossTopBottomToStud and the block
 * Rotate90 flag are changed on the shared nm.Settings during a run, and the first two are put back
 * at the end. The IsNoggingBetweenSegmentsValid overloads and the
 * ShouldVerticalNoggingsBePlacedPriorToHorizontal helpers are separate predicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.CurtainWall;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FrameElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
using ZenveFen.Revit.FramingExtensions4D.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Features;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;

// ReSharper disable once CheckNamespace
namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// The class has no fields. The state it reads and changes lives on the NoggingsManager, its
    /// Settings and the FramingUpdater passed in. Many of its methods catch every exception and
    /// fall back to a default result.
    /// </summary>
    public static class NoggingsUpdater
    {

        /// <param name="openingBoxes">Поднятые наверх на скошенную верхнюю плиту</param>
        /// <param name="openingBoxesRealHeight">Высота без поднятия</param>
        public static void CreateUpdateNoggings(NoggingsManager nm, FramePolygon framePolygon,
            Document doc,
            TotalFrame frame, 
            FramingHost frameHost,
            HostObjectProfileInLayer wallsProfile,
            FramingUpdater framingUpdater,
            List<OrientedXYZBox> openingBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            bool isCutOpenings,
            FamilySymbol verticalSymbol,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            // Any exception from either path is swallowed here. A failed update therefore keeps
            // whatever the callee had already changed, and the caller gets no signal.
            try
            {
                // When IsDiagonalNoggings is true, the diagonal updater gets the same arguments
                // and does the whole update, and the two-array logic below is skipped.
                if (nm.IsDiagonalNoggings())
                {
                    //уходим на другой метод (диагоналка/горизонталка)
                    DiagonalNoggingUpdater.CreateUpdateNoggings(nm, framePolygon,
                        doc,
                        frame,
                        frameHost,
                        wallsProfile,
                        framingUpdater,
                        openingBoxes,
                        openingBoxesRealHeight,
                        isCutOpenings,
                        verticalSymbol,
                        openingBoxesFromElements);
                    // The return keeps the regular two-array path from also running on a frame
                    // that the diagonal updater has just handled.
                    return;
                }

                CreateUpdateNoggingsMetalOrCutHoles(nm, 
                    framePolygon,
                    doc,
                    frame,
                    frameHost,
                    wallsProfile,
                    framingUpdater,
                    openingBoxes,
                    openingBoxesRealHeight,
                    isCutOpenings,
                    verticalSymbol,
                    openingBoxesFromElements);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Extension used by CreateUpdateNoggings to choose the diagonal path. Any exception, for
        /// example a null link in the Settings chain, is caught and gives false.
        /// </summary>
        public static bool IsDiagonalNoggings(this NoggingsManager nm)
        {
            try
            {
                // The global BlockingUpdater switch must be on. If it is off, the result is false
                // whatever the settings say.
                if (BlockingUpdater.DIAGONAL_NOGGINGS)
                {
                    // Example: with the switch on, PlacementType None and
                    // Array2.AttachToTopBottomPlateSide true, the result is true. With all three
                    // conditions off, the result is false.
                    return nm.Settings.Settings.DiagonalSettings.PlacementType != DiagonalNoggingPlacementType.None || nm.Settings.Settings.Array1.AttachToTopBottomPlateSide ||
                        nm.Settings.Settings.Array2.AttachToTopBottomPlateSide;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <param name="openingBoxes">Поднятые наверх на скошенную верхнюю плиту</param>
        /// <param name="openingBoxesRealHeight">Высота без поднятия</param>
        public static void CreateUpdateNoggingsMetalOrCutHoles(
            NoggingsManager nm, 
            FramePolygon framePolygon,
            Document doc,
            TotalFrame frame, 
            FramingHost frameHost,
            HostObjectProfileInLayer wallsProfile,
            FramingUpdater framingUpdater,
            List<OrientedXYZBox> openingBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            bool isCutOpenings,
            FamilySymbol verticalSymbol,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            // The configuration type is computed once and reused by every TwoArrayNoggingsManager
            // built below.
            ConfigurationType configurationType = nm.Settings.Settings.GetConfigurationType(frame);

            // isInsertNoggings gates the array 1 pass, and the other two flags add extra manager
            // runs for split studs. backupUseShortNoggings keeps the user's value because
            // UseShortNoggings may be forced to true below; the final statement of the method
            // restores it.
            bool isInsertNoggings = true,
                backupUseShortNoggings = nm.Settings.Settings.UseShortNoggings,
                addSecondShortNogings = false, isSplitInitialNoggings = false;

            //можно втыкать вертикалки дергающие указанные горизонтали возаимодействия
            //частный вариант вставки вертикалок
            //вначале вставляем варианты с вертикалками с тремя горизонтальными элементами 
            //потом вставляем уже обычные, чтобы не пересеклись и сформировали те самые стойки за горизонталку
            if (IsSplitingStuds(frame, nm.Settings.Settings))
            {
                //вставим двойки и тройки сначала
                //единицами пренебрегаем,
                isSplitInitialNoggings = true;
                // With split studs but no regular noggings wanted, array 1 is skipped and only
                // short verticals are produced. Example: InsertNoggings false and UseShortNoggings
                // false give isInsertNoggings false, and UseShortNoggings true until the end of
                // the method restores false.
                if (!nm.Settings.Settings.InsertNoggings)
                {
                    isInsertNoggings = false;

                    //тогда должны вставть просто щелевые вертикалки
                    if(!nm.Settings.Settings.UseShortNoggings)
                    {
                        // This assignment writes to the shared settings object, so every
                        // TwoArrayNoggingsManager initialised afterwards in this call sees the
                        // forced value.
                        nm.Settings.Settings.UseShortNoggings = true;
                    }
                }
                else if(!nm.Settings.Settings.UseShortNoggings)
                {
                    //вставим двойки и тройки и длиные вертикалки
                    addSecondShortNogings = true;
                }

                //повернем перемычки во всех двух тройках на 90 чтобы не пересекались
                try
                {
                    // Rotate90 is cleared on every join item of the block definition so that
                    // members in the double and triple groups do not intersect. The change is made
                    // on the shared settings and is not reverted here; a failure is ignored.
                    nm.Settings.Block.Block.Definition.Items.ForEachExt(x =>
                    {
                        x.JoinItemDefinition.Rotate90 = false; //крутилка отключаем
                    });
                }
                catch
                {
                }
            }

            // External-source mode counts only when regular noggings are inserted. The flag goes
            // to the first InitData call only, and every later manager is initialised with false.
            bool isNoggingsFromExternalSource = nm.IsNoggingsFromExternalSource && isInsertNoggings;

            // The manager is initialised before any pass. The three null arguments fill the slots
            // that the split-stud run below fills with a segment filter, a manager-list factory
            // and a curve transform.
            TwoArrayNoggingsManager twoArrayManager = new TwoArrayNoggingsManager(nm, frameHost, framePolygon,
                frame, configurationType);
            // Initialisation sits outside the try blocks, so an exception here leaves this method
            // before UseShortNoggings is restored, and CreateUpdateNoggings catches it.
            twoArrayManager.InitData(wallsProfile, openingBoxes, openingBoxesRealHeight,
                framingUpdater._frameManager, framingUpdater, null, null, null, isNoggingsFromExternalSource);

            try
            {
                // When array 1 is skipped, the manager built above stays in twoArrayManager and is
                // the one array 2 uses unless a later branch replaces it.
                if (isInsertNoggings)
                {
                    // Array 1 pass. It uses the caller's element-based opening boxes as limits.
                    CreateUpdateNoggngsInner(twoArrayManager, nm, doc, frame, frameHost, framingUpdater, isCutOpenings,
                        1, verticalSymbol, openingBoxesFromElements);

                    //если стойки должны быть нормальной высоты (не щелевые, не зависящие от отверстий (а стало быть их ниже проема) то
                    //нужно вставить еще слой с нормальными стойками. по высоте
                    if (isNoggingsFromExternalSource)
                    {
                        // After an external-source array 1 pass, a new manager initialised with
                        // the external flag false replaces the first one. Unless a later branch
                        // replaces it again, this is the manager used by the array 2 pass.
                        twoArrayManager =
                            new TwoArrayNoggingsManager(nm, frameHost, framePolygon, frame, configurationType);
                        twoArrayManager.InitData(wallsProfile, openingBoxes, openingBoxesRealHeight, 
                            framingUpdater._frameManager, framingUpdater, null, null, 
                            null, false);
                    }
                }
            }
            catch
            {
            }

            // The extra initialisations and the array 2 pass share one catch. A failure in an
            // extra initialisation therefore also skips array 2, while UseShortNoggings is still
            // restored after the catch.
            try
            {
                if (addSecondShortNogings)
                {
                    // The flag is forced on before the new manager is built so that its InitData
                    // sees the short-nogging setting. This is the split-stud case where the long
                    // verticals are wanted too.
                    nm.Settings.Settings.UseShortNoggings = true;
                    twoArrayManager =
                                new TwoArrayNoggingsManager(nm, frameHost, framePolygon, frame, configurationType);
                    twoArrayManager.InitData(wallsProfile, openingBoxes, openingBoxesRealHeight,
                        framingUpdater._frameManager, framingUpdater, null, null, null, false);
                }

                // Split-stud run. The manager gets a filter that accepts only segments with
                // SplitCrossedStuds, a factory returning an empty manager list, the slope-shift
                // curve transform and the split flag. Because this block comes last, its manager
                // is the one the array 2 pass uses.
                if (isSplitInitialNoggings)
                {
                    //создадим вертикалки, пересекающие указанные горизонталки
                    twoArrayManager = new TwoArrayNoggingsManager(nm, frameHost, framePolygon, frame, configurationType);
                    // The transform lambda captures nm, verticalSymbol and frameHost.Fv, so each
                    // curve it receives is checked against the current settings when it is called.
                    twoArrayManager.InitData(wallsProfile, openingBoxes, openingBoxesRealHeight,
                        framingUpdater._frameManager, framingUpdater,
                        p => p != null && p.SplitCrossedStuds,
                        l => new List<NoggingsManager>(),
                        (c, seg) => TransformAdditionalSplitCrossedStudsCurve(c, seg, nm, verticalSymbol, frameHost.Fv),
                        false,
                        isSplitInitialNoggings //для того чтобы круто расставить вертикалки около горизонталей, играющих столбами
                        );
                }

                //сгенерим боксы которые потребуются для лимитов
                var limitingBoxes = openingBoxesFromElements;
                // CrossTopBottomToStud is saved because the split case forces it to true for array
                // 2. The finally block puts the saved value back even if the pass throws.
                var oldCrossVerticals = nm.Settings.Settings.CrossTopBottomToStud;

                try
                {
                    //создаем так как будто все пересекли горизонтали сеткой, чтобы не закрывал
                    if (isSplitInitialNoggings)
                    {
                        // In the split case the caller's boxes are replaced by protection boxes
                        // computed from the additional split studs. The array 2 blocks are then
                        // limited by these boxes instead of the opening boxes.
                        limitingBoxes = LimiitingFrameBoxesUtils.GetProtectionBoxesCantSecondaryVerticalStud(nm,
                            frame,
                            frameHost,
                            VerticalFreeNoggingsFromHorSplitter.GetVerticalAdditionalStudsFroSplit());
                        nm.Settings.Settings.CrossTopBottomToStud = true;
                    }

                    // Array 2 pass. It runs with whichever manager was assigned last above and
                    // with limitingBoxes as the block limits.
                    CreateUpdateNoggngsInner(twoArrayManager, nm, doc, frame, frameHost, framingUpdater,
                        isCutOpenings,
                        2, verticalSymbol, limitingBoxes);
                }
                finally
                {
                    // The restore sits in a finally block, so it also runs when the array 2 pass
                    // throws, before the outer catch swallows the exception.
                    nm.Settings.Settings.CrossTopBottomToStud = oldCrossVerticals;
                }
            }
            catch
            {
            }

            // Restores the user's short-nogging flag. This runs after both catches, so it is
            // reached even when a pass fails.
            nm.Settings.Settings.UseShortNoggings = backupUseShortNoggings;
        }

        /// <summary>
        /// Returns the curve moved against the frame's bottom-to-top direction when the frame is
        /// tilted, and unchanged otherwise or on any error. The shift applies only to
        /// external-source managers whose segment asks for a vertical split and whose stud type is
        /// VerticalFreeNoggingStud.
        /// </summary>
        public static Curve TransformAdditionalSplitCrossedStudsCurve(Curve c, AdditionalElementCreateData seg, NoggingsManager nm, FamilySymbol fs, FrameVectorBase fv)
        {
            try
            {
                if (nm.IsNoggingsFromExternalSource &&
                    seg.SplitCrossedStudsVertically && nm.Settings.Settings.StudsType == StudType.VerticalFreeNoggingStud)
                {
                    // angle is π/2 minus the smallest angle between the frame's bottom-to-top
                    // vector and global Z. A vertical frame gives π/2 and a frame lying flat gives
                    // 0.
                    double angle = Math.PI / 2 - AngleUtils.GetMinAngle(fv.BottomToTop, XYZ.BasisZ);
                    // Both of those cases are skipped, which also keeps SafeTan away from its pole
                    // at 90°. Only tilted frames reach the shift.
                    if (!DoubleUtilities.Is0Or360Angle(angle) && !DoubleUtilities.IsZeroOr90or180Angle(angle))
                    {
                        // Half of the vertical symbol's profile height as given by
                        // FramingBeamUtils.GetH.
                        double height = FramingBeamUtils.GetH(fs) / 2;

                        // Example: a profile height of 100 and a frame tilted 30° from Z give
                        // angle 60° and half height 50. added is then about 50 × 1.732 = 86.6, in
                        // the same units as GetH.
                        double added = height * DoubleUtilities.SafeTan(angle);
                        // The shift uses the negated BottomToTop vector, so the curve moves
                        // downward along the frame by the amount computed above.
                        c = c.CreateTransformed(Transform.CreateTranslation(fv.BottomToTop.Negate() * added));
                    }
                }
            }
            catch
            {
            }

            // The input curve is returned as it came when any condition fails or an exception is
            // caught.
            return c;
        }

        /// <summary>
        /// True when the stud type is VerticalFreeNoggingStud and the frame has horizontals that
        /// split studs. There is no exception handling, so a null noggingInfo throws to the caller.
        /// </summary>
        public static bool IsSplitingStuds(TotalFrame frame, NoggingInfo noggingInfo)
        {
            return noggingInfo.StudsType == StudType.VerticalFreeNoggingStud &&
                VerticalFreeNoggingsFromHorSplitter.HasSplitingHorizontals(frame);
        }

        /// <summary>
        /// One pass for one array: it chooses the needed segments, diffs them against the stored
        /// ones, deletes, stores, recomputes splits and updates blocks. An arrayNumber other than 1
        /// or 2 uses Array2 settings, storage and blocks, but reads no old segments.
        /// </summary>
        public static void CreateUpdateNoggngsInner(TwoArrayNoggingsManager twoArrayManager,
            NoggingsManager nm, Document doc,
            TotalFrame frame,
            FramingHost frameHost,
            FramingUpdater framingUpdater,
            bool isCutOpenings,
            int arrayNumber,
            FamilySymbol verticalSymbol,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            try
            {
                // Starts empty, so a null stored list makes every needed segment count as new and
                // nothing is deleted.
                List<HorizontalFrameSegment> oldNoggings = new List<HorizontalFrameSegment>();

                if (nm.Noggings != null && arrayNumber == 1)
                {
                    oldNoggings = nm.Noggings;
                }
                else if (nm.Noggings2 != null && arrayNumber == 2)
                {
                    oldNoggings = nm.Noggings2;
                }

                ArrayNoggings settings;

                // Settings follow arrayNumber: 1 gives Array1, and any other value gives Array2.
                if (arrayNumber == 1)
                {
                    settings = nm.Settings.Settings.Array1;
                }
                else
                {
                    settings = nm.Settings.Settings.Array2;
                }

                List<HorizontalFrameSegment> neededNoggings;
                // With this value GetNoggingChanges matches segments by Number alone, not by their
                // side UIDs.
                bool useOnlyNumberForCompare = true;

                // There are three sources. Ordinary studs take the curtain wall model's
                // horizontals. VerticalFreeNoggingStud computes free verticals for array 1 or
                // splitter verticals for array 2. A non-external manager computes segments from
                // the array settings.
                if (nm.IsNoggingsFromExternalSource)
                {
                    //чекнем если не вертикалки - то должны быть горизонтали из стены
                    //иначе - наша задача нарисовать ввертикалки смежные в стойками
                    if (nm.Settings.Settings.StudsType != StudType.VerticalFreeNoggingStud)
                    {
                        //проверим - должны ли быть внешние вертикалки для двойного слоя
                        if (arrayNumber == 2 && !CurtainWallProfileCurveModelCalculator.IsDoubleCurtainNoggings(frame))
                        {
                            // Array 2 of an external source needs no segments unless the curtain
                            // wall has double noggings. The empty list means every stored array 2
                            // segment is marked for deletion.
                            neededNoggings = new List<HorizontalFrameSegment>();
                        }
                        else
                        {
                            //иначе все просто
                            neededNoggings = framingUpdater._frameManager.CurtainWallModel.GetHorizontalNoggings();
                        }
                    }
                    else
                    {
                        if (arrayNumber == 1)
                        {
                            //если массив 1 - свободные вертикалки требуется рассчитать отдельно
                            VerticalFreeNoggingCalculator verticalStudsCalculator =
                                new VerticalFreeNoggingCalculator(frameHost, frame);
                            // For array 1 the vertical free nogging calculator, built from the
                            // host and frame, supplies the needed segments through the manager.
                            neededNoggings = twoArrayManager.CalculateNeededNoggings(verticalStudsCalculator);

                        }
                        else
                        {
                            VerticalFreeNoggingsFromHorSplitter spl = new VerticalFreeNoggingsFromHorSplitter(
                                frameHost, frame, framingUpdater._frameManager.DatumPlane.FramePlane);

                            // The manager's opening box lists are replaced with empty ones before
                            // the splitter calculation. That calculation and anything that later
                            // reads these fields on this manager see no opening boxes.
                            twoArrayManager._openingBoxes = new List<OrientedXYZBox>();
                            twoArrayManager._openingBoxesRealHeight = new List<OrientedXYZBox>();

                            neededNoggings = twoArrayManager.CalculateNeededNoggings(spl);
                            useOnlyNumberForCompare = true;   //для того чтобы круто расставить вертикалки около горизонталей, играющих столбами 
                        }
                    }
                }
                else
                {
                    //в противном случае нам надо считать обычные горизонтали
                    neededNoggings = twoArrayManager.CalculateNeededNoggings(settings, arrayNumber);
                }

                //найдем то что нужно удалить и то что нужно добавить из горизонталей
                List<HorizontalFrameSegment> noggingsToDelete,noggingsToAdd,noggingsToUpdate;

                // Matched old segments are updated in place, unmatched needed ones become
                // additions, and unmatched old ones become deletions.
                GetNoggingChanges(neededNoggings, oldNoggings,
                    out noggingsToDelete, out noggingsToAdd, out noggingsToUpdate,
                    useOnlyNumberForCompare);

                //теперь удаляем элементы из документа
                FrameDeleter.Delete(noggingsToDelete, framingUpdater.Doc);

                //теперь добавляем новые горизонтали
                noggingsToUpdate.AddRange(noggingsToAdd);

                // The stored list becomes the updated old segments followed by the new ones.
                // Segments passed to the deleter are no longer in it.
                if (arrayNumber == 1)
                {
                    nm.Noggings = noggingsToUpdate;
                }
                else
                {
                    nm.Noggings2 = noggingsToUpdate;
                }

                // Splits are recalculated with the wall's start-to-end direction. This happens
                // after the list is stored and before blocks are built, so both steps see the new
                // segments.
                SplitNoggingUtils.CalculateSplits(doc, frameHost, nm, 
                    frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());

                //блоки - обновляем
                NoggingBlockUpdater nbu = new NoggingBlockUpdater(framingUpdater._frameManager, nm, verticalSymbol,
                    openingBoxesFromElements, isCutOpenings);

                // Blocks are created or updated from the list just stored for this array, using
                // the shared block settings and the limit boxes passed in.
                if (arrayNumber == 1)
                {
                    nbu.CreateUpdate(nm.Noggings, settings, nm.Settings.Block);
                }
                else
                {
                    nbu.CreateUpdate(nm.Noggings2, settings, nm.Settings.Block);
                }

                //при смещении верхнего угла удалим в тущке лишние балки
                if (settings.AttachToTopBottomPlateSide)
                {
                    // When the array attaches to the plate side, its beams are passed to
                    // DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements. A failure
                    // there is ignored, and the stored segments and blocks stay as built.
                    try
                    {
                        if (arrayNumber == 1)
                        {
	                        new DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements().Delete( nm.GetAllArray1Beams(doc));
                        }
                        else
                        {
	                        new DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements().Delete( nm.GetAllArray2Beams(doc));
                        }
                    }
                    catch
                    {
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Decides whether a nogging may sit between two segments by testing its shortened center
        /// and bottom curves against the model's protection and allowed boxes.
        /// onlyThroughOpeningUid is set only when an allowed opening-side box accepts.
        /// </summary>
        public static bool IsNoggingBetweenSegmentsValid(FrameAsCurveModel frameCurveModel, Curve centerCurve,
            Curve bottomCurve, Document doc, out string onlyThroughOpeningUid)
        {
            // Set before the try so the out value is defined on every return, including after an
            // exception.
            onlyThroughOpeningUid = string.Empty;
            try
            {
                // Each outline uses box P1 and P4 as its two corners.
                var outlines = new List<Outline>();

                //если мы окружены полосами то дальше
                foreach (OrientedXYZBox box in frameCurveModel.ProtectionBoxesCripples)
                {
                    var ol = new Outline(box.P1, box.P4);
                    outlines.Add(ol);
                }

                if (outlines.Any())
                {
                    // If both endpoints of the center curve lie in cripple outlines, within 0.01
                    // and possibly in different outlines, the nogging is postponed with false.
                    if (outlines.Any(op =>
                        op.Contains(centerCurve.GetEndPoint(0), 0.01) &&
                        outlines.Any(opp => opp.Contains(centerCurve.GetEndPoint(1), 0.01)
                        )))
                    {
                        //отложить поиск
                        return false;
                    }
                }

                // The center and bottom curves are shortened through BlockingUpdater before the
                // box tests. A third copy repeats the center shortening for the joined-opening
                // test.
                Curve centerShortenedCurve = BlockingUpdater.ShorthenLineForOpeningItersectionChecking(centerCurve,
                    doc.Application);


                Curve bottomShortenedCurve = BlockingUpdater.ShorthenLineForOpeningItersectionChecking(bottomCurve,
                    doc.Application);


                //если внедряется между поверхностями за ужасными баоксами
                Curve ceterShortenedLineReduced = BlockingUpdater.ShorthenLineForOpeningItersectionChecking(centerCurve,
                    doc.Application);

                // Boxes are checked in list order, and the first box that rejects ends the method
                // with false.
                foreach (OrientedXYZBox box in frameCurveModel.ProtectionBoxesOpenings)
                {
                    // The joined-opening middle box rejects only when all three shortened curves
                    // hit it. Otherwise it is skipped, and no other test is applied to it.
                    if (box.OpeningUID == "--JoinedOpeningMiddleProtecttionBox--")
                    {
                        //должно быть пересечение с  защитным боксом по всем линиям
                        if(box.IsIntersecting(centerShortenedCurve,true) &&
                           box.IsIntersecting(bottomShortenedCurve, true)  &&
                           box.IsIntersecting(ceterShortenedLineReduced, true))
                        {
                            return false;
                        }
                        else
                        {
                            continue;
                        }
                    }

                    // For opening-side boxes with an offset, the curve is shortened with the
                    // opening-limits variant. A hit rejects, and a miss moves on to the next box.
                    if(box.Tag == "BoxIsOpeningSideWithOffsetNoElements")
                    {
                        Curve ceterShorteRTCurveReduced = BlockingUpdater.ShorthenLineForOpeningItersectionCheckingOpeningLimits(centerCurve,
                            doc.Application);

                        if(box.IsIntersecting(ceterShorteRTCurveReduced, true))
                        {
                            return false;
                        }

                        continue;
                    }

                    // Any other protection box rejects on its first intersection with the
                    // shortened center curve.
                    if (box.IsIntersecting(centerShortenedCurve, true))
                    {
                        //пересекли - шлем их
                        return false;
                    }
                }


                //если есть по требованиям


                if(frameCurveModel.AllowedBoxes.Count>0)
                {
                    //если есть по списку ИСКЛЮЧЕНИЙ
                    foreach (OrientedXYZBox box in frameCurveModel.AllowedBoxes)
                    {
                        //если по указанию является ОГРАНИЧЕНИЕМ
                        if(box.Tag == "BoxIsOpeningSideWithOffsetNoElements")
                        {
                            // An allowed opening-side box hit by the limits-shortened curve
                            // accepts and records that box's OpeningUID. Allowed boxes are tried
                            // in order, and the first hit wins.
                            Curve ceterShorteRTCurveReduced = BlockingUpdater.ShorthenLineForOpeningItersectionCheckingOpeningLimits(centerCurve,
                                doc.Application);

                            //У нас есть задача построить модель, которая допускает
                            //видимость сквозь боксы, соответствующие
                            //проемам правда у них есть смещения
                            //создадим отдельный тип бокса под эти задачи
                            //но пока ставим его в пересечение со специальным
                            //боксом чтобы потом поляться безопасно в проем
                            //вместе со скрытыми перемычками
                            if(box.IsIntersecting(ceterShorteRTCurveReduced, true))
                            {
                                onlyThroughOpeningUid = box.OpeningUID;
                                return true;
                            }
                        }

                        // Any allowed box hit by the shortened center curve accepts without an
                        // opening UID. When no allowed box is hit, a non-empty allow list rejects.
                        if(box.IsIntersecting(centerShortenedCurve, true))
                        {
                            return true;
                        }
                    }

                    //если нету то возвращаем уже ложь
                    return false;
                }

            }
            catch
            {
            }

            // Reached when no protection box rejects and the allow list is empty, or after an
            // exception.
            return true;
        }

        /// <summary>
        /// Overload for two adjacent segment points. It first requires the midpoint of the two
        /// points to lie in the frame polygon, then applies the tag white list below.
        /// </summary>
        public static bool IsNoggingBetweenSegmentsValid(CurveAndSegmentInfo current, CurveAndSegmentInfo next,
            bool crossTopToStud, FramePolygon framePolygon, Document doc, FrameDatumPlane datumPlane = null)
        {
            //вначале проверяем попадание середины в фрейм. если не попали, то отказываем по очевидным причинам
            if (!framePolygon.IsPointInFrame(PointUtils.GetMiddlePoint(current.Point, next.Point), true, datumPlane))
                return false;

            //временно - отмена пересечения верхнего и нижнего
            //потом обсудим надобность
            List<Tuple<string, string>> whiteList = new List<Tuple<string, string>>
            {
                new Tuple<string, string>(GLOBAL_PARAMETERS.TMP_KING_TAG, GLOBAL_PARAMETERS.TMP_KING_TAG),
                new Tuple<string, string>(GLOBAL_PARAMETERS.TMP_TJOIN_BETWEEN_VERTICALS_TAG, GLOBAL_PARAMETERS.TMP_TJOIN_BETWEEN_VERTICALS_TAG),
                new Tuple<string, string>(GLOBAL_PARAMETERS.TMP_KING_TAG, GLOBAL_PARAMETERS.TMP_TOP_TRIMMER_TAG),
                new Tuple<string, string>(GLOBAL_PARAMETERS.TMP_KING_TAG, GLOBAL_PARAMETERS.TMP_BOTTOM_TRIMMER_TAG)
            };

            // Only the tag checks are inside the try. An exception there, or a null current or
            // next, ends with false.
            try
            {
                if (current != null && next != null)
                {
                    // An empty or whitespace tag on either side accepts at once without any tag
                    // rule.
                    if (string.IsNullOrWhiteSpace(current.Seg.TMP_TAG) || string.IsNullOrWhiteSpace(next.Seg.TMP_TAG))
                    {
                        return true;
                    }

                    //для обеспечения корректного обрамления вертикалок
                    //между криплами допускаем их пересечение
                    if (whiteList.Any(x => x.Item1 == current.Seg.TMP_TAG) && whiteList.Any(x => x.Item2 == next.Seg.TMP_TAG) ||
                        whiteList.Any(x => x.Item1 == next.Seg.TMP_TAG) && whiteList.Any(x => x.Item2 == current.Seg.TMP_TAG))
                    {
                        // The white list is tested per column, not per tuple. One tag must be in
                        // the first column and the other in the second, in either order, so a
                        // T-join tag next to a top trimmer also matches. Every match rejects
                        // except the king-king cases below.
                        if (current.Seg.TMP_TAG == GLOBAL_PARAMETERS.TMP_KING_TAG &&
                            next.Seg.TMP_TAG == GLOBAL_PARAMETERS.TMP_KING_TAG)
                        {
                            //полность проверка на допущение
                            if (current.HasOpeningAttached() && next.HasOpeningAttached() &&
                                !current.IsEqualOpenings(next))
                            {
                                //если отличаются - то разрешаем, чтобы попадал в проемы
                                return true;
                            }

                            //если не содержатся в последовательности крипли + секции - то так же разрешаем, чтобы попадал в секции
                            if (current.C.GetEndPoint(0).Get2DDistance(next.C.GetEndPoint(0)) > 1)
                                return true;
                        }

                        return false;
                    }

                    // Tags that are present but do not match the white list accept.
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Diffs needed segments against current ones with IsEqual. Example with Number matching:
        /// current {1,2,3} and needed {2,3,4} give update [2,3], add [4] and delete [1].
        /// </summary>
        private static void GetNoggingChanges(List<HorizontalFrameSegment> neededNoggings, List<HorizontalFrameSegment> currentNoggings, 
            out List<HorizontalFrameSegment> noggingsToDelete,
            out List<HorizontalFrameSegment> noggingsToAdd,
            out List<HorizontalFrameSegment> noggingsToUpdate,
            bool useOnlyNumberForCompare)
        {
            noggingsToDelete = new List<HorizontalFrameSegment>();
            noggingsToAdd = new List<HorizontalFrameSegment>();
            noggingsToUpdate = new List<HorizontalFrameSegment>();

            // The outer catch keeps whatever the three lists held when an exception occurred, and
            // the caller proceeds with them.
            try
            {
                //выбираем те куда нужно добавить новые горизонтали или которые нужно обновить
                foreach (HorizontalFrameSegment neededNogging in neededNoggings)
                {
                    // Null needed entries are skipped and never matched in either loop.
                    if (neededNogging == null)
                        continue;

                    HorizontalFrameSegment findNogging = null;

                    try
                    {
                        // Find returns the first match. If two needed segments share a Number,
                        // both update the same existing object, which then appears twice in
                        // noggingsToUpdate.
                        findNogging =
                            currentNoggings.Find(x => IsEqual(x, neededNogging, useOnlyNumberForCompare));
                    }
                    catch
                    {
                    }
                    

                    // The existing object is kept, and it receives the needed curve and the listed
                    // angle, cut, flange, offset, extension, join and row values. Fields not
                    // copied keep their old values.
                    if (findNogging != null)
                    {
                        //масштабируем найденный
                        findNogging.ProfileCurve.SetCurve(neededNogging.ProfileCurve.GetCurve());

                        findNogging.StartAngleTop = neededNogging.StartAngleTop;
                        findNogging.EndAngleTop = neededNogging.EndAngleTop;
                        findNogging.Angles = neededNogging.Angles;
                        findNogging.StartRimAngleWithGround = neededNogging.StartRimAngleWithGround;
                        findNogging.EndRimAngleWithGround = neededNogging.EndRimAngleWithGround;
                        findNogging.StartTAngle = neededNogging.StartTAngle;
                        findNogging.EndTAngle = neededNogging.EndTAngle;
                        findNogging.StartAngleBottom = neededNogging.StartAngleBottom;
                        findNogging.EndAngleBottom = neededNogging.EndAngleBottom;
                        findNogging.last = neededNogging.last;
                        findNogging.spacing = neededNogging.spacing;
                        findNogging.CutStartHeight = neededNogging.CutStartHeight;
                        findNogging.cutEndHeight = neededNogging.cutEndHeight;
                        findNogging.StartFlange = neededNogging.StartFlange;
                        findNogging.LeftLengthen = neededNogging.LeftLengthen;
                        findNogging.RightLengthen = neededNogging.RightLengthen;
                        findNogging.endFlange = neededNogging.endFlange;
                        findNogging.StartOffset = neededNogging.StartOffset;
                        findNogging.EndOffset = neededNogging.EndOffset;
                        findNogging.StartExtension = neededNogging.StartExtension;
                        findNogging.EndExtension = neededNogging.EndExtension;
                        findNogging.JoinsToOnStart = neededNogging.JoinsToOnStart;
                        findNogging.JoinsToOnEnd = neededNogging.JoinsToOnEnd;
                        findNogging.RowNumber = neededNogging.RowNumber;

                        //v1.0.3.18.0703.2 - обновление дополнительных нашивок
                        if(neededNogging.AdditionalSettings != null)
                        {
                            // A new dictionary is built from the needed settings so the two
                            // segments do not share one instance. A null source leaves the old
                            // dictionary in place.
                            try
                            {
                                findNogging.AdditionalSettings =
                                    new Dictionary<string, object>(neededNogging.AdditionalSettings);
                            }
                            catch { }
                        }

                        //v1.0.3.33.0808.1
                        findNogging.Settings = neededNogging.Settings;

                        // The kept object, not the needed one, goes into the update list, so the
                        // stored list keeps the existing instances.
                        noggingsToUpdate.Add(findNogging);
                    }
                    else
                    {
                        //иначе - добавляем
                        noggingsToAdd.Add(neededNogging);
                    }
                }

                //дальше выделяем нужные для удаления
                foreach (HorizontalFrameSegment currentNogging in currentNoggings)
                {
                    // Second pass: any current segment with no equal needed segment is marked for
                    // deletion.
                    HorizontalFrameSegment findNogging = null;

                    try
                    {
                        findNogging = neededNoggings.Find(x => IsEqual(x, currentNogging, useOnlyNumberForCompare));
                    }
                    catch
                    {
                    }

                    if (findNogging == null)
                    {
                        //такой нам не нужен
                        noggingsToDelete.Add(currentNogging);
                    }
                }

                //тем самым все лишние в любом случае будут удалены, а нужные добавлены или обновлены
            }
            catch
            {
            }
        }

        /// <summary>
        /// Either argument null gives false. With useOnlyNumber only Number is compared.
        /// </summary>
        private static bool IsEqual(HorizontalFrameSegment x, HorizontalFrameSegment neededNogging, bool useOnlyNumber)
        {
            if(x != null && neededNogging != null)
            {
                if (useOnlyNumber)
                {
                    return x.Number == neededNogging.Number;
                }
                else
                {
                    // Otherwise each UID of x must equal one of the other segment's two UIDs, and
                    // the numbers must match. Example: (A,B,#3) against (B,A,#3) is true, and
                    // (A,B,#3) against (A,B,#4) is false.
                    if (x.LeftUID == neededNogging.LeftUID || x.LeftUID == neededNogging.RightUID)
                    {
                        if (x.RightUID == neededNogging.LeftUID || x.RightUID == neededNogging.RightUID)
                        {
                            if (x.Number == neededNogging.Number)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            

            return false;
        }

        /// <summary>
        /// True when at least one configured nogging has UseShortNoggings false. A null
        /// configuration or list gives false, and an exception from a null Settings is caught and
        /// also gives false.
        /// </summary>
        public static bool ShouldVerticalNoggingsBePlacedPriorToHorizontal(NoggingsConfiguration verticalNoggingsConfiguration)
        {
            try
            {
                return verticalNoggingsConfiguration?.Noggings?.Any(x => x.Settings.UseShortNoggings == false) == true;
            }
            catch
            {

            }

            return false;
        }

        /// <summary>
        /// Same rule over managers: true when any manager has UseShortNoggings false. Null input or
        /// any exception gives false.
        /// </summary>
        public static bool ShouldVerticalNoggingsBePlacedPriorToHorizontal(NoggingManagers verticalManagers)
        {
            try
            {
                return verticalManagers?.Managers?.Any(x => x.Settings.Settings.UseShortNoggings == false) == true;
            }
            catch
            {

            }

            return false;
        }
    }
}
