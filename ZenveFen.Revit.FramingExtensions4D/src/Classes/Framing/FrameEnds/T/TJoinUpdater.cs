/*
 * Builds or updates the beams of T joins in a wall frame and supplies GetPuschVectors and
 * AddBeamMaybe as helpers for placing single join beams. The public CreateUpdateTJoin runs the
 * private per-join overload for each pair of join info and layer-gap split info. When there is
 * more than one join, it then regenerates the document and deletes beams of later joins that
 * intersect beams of earlier ones. The per-join overload hands custom joins to CustomTJoinFramer
 * and stores the top-plate split setting on the layer gap. AddBeamMaybe reuses, moves, creates or
 * deletes the beam in one slot of a segment's beam list, depending on opening boxes and whether
 * the beam is locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.Configuration;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using Arc = Autodesk.Revit.DB.Arc;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    // ReSharper disable once ClassTooBig
    public static partial class TJoinUpdater
    {
        public static void CreateUpdateTJoin(FramingHost frameHost, Document doc,
            TotalFrame totalWallFrame, List<Tuple<TJoinInfo, SegmentSplitInfo>> tJoinInfosCrossingEachOther, Level l,
            List<OrientedXYZBox> openingBoxes, HostObjectProfileInLayer currentWallProfile)
        {
            try
            {
                foreach (var tpl in tJoinInfosCrossingEachOther)
                {
                    var layerGapAsTJoin = tpl.Item2;
                    var tJoinInfo = tpl.Item1;
                    CreateUpdateTJoin(frameHost, doc, totalWallFrame, tJoinInfo,
                        l, openingBoxes, currentWallProfile, layerGapAsTJoin);
                }

                //найди все элементы, пересекающие элементы и удали одно из них

                if (tJoinInfosCrossingEachOther.Count > 1)
                {
                    // Regeneration makes the geometry of the beams just created or moved current
                    // before the intersection filters below are evaluated against it.
                    doc.RegenerateWithRefreshActiveView();
                    // One list of intersection filters per join, in the same order as the input,
                    // built from the beams of each join's center segment.
                    var elementIntersectsLists = new List<List<ElementIntersectsElementFilter>>();
                    foreach (var tpl in tJoinInfosCrossingEachOther)
                    {
                        var elementIntersectsListItem = new List<ElementIntersectsElementFilter>();

                        foreach (var famInst in tpl.Item1.CenterSegment.GetAllBeams(doc))
                        {
                            elementIntersectsListItem.Add(new ElementIntersectsElementFilter(famInst));
                        }

                        elementIntersectsLists.Add(elementIntersectsListItem);
                    }

                    // ReSharper disable once ForCanBeConvertedToForeach
                    for (var fistCounter = 0; fistCounter < elementIntersectsLists.Count - 1; fistCounter++)
                    {
                        // ReSharper disable once ForCanBeConvertedToForeach
                        for (var secondCounter = elementIntersectsLists.Count - 1; secondCounter > fistCounter; secondCounter--)
                        {
                            // Pairs run with the earlier join first, so beams of the later join
                            // are the ones deleted; with three joins the pairs are (0,2), (0,1),
                            // (1,2). Deleted beams are removed from the shared lists, so later
                            // pairs no longer test them.
                            DeleteElementsIfIntersects(elementIntersectsLists[fistCounter],
                                elementIntersectsLists[secondCounter]);
                        }
                    }
                }
            }
            catch
            {
                //
            }
        }

        /// <summary>
        /// Deletes every element of the second list that intersects any element of the first list
        /// and drops its filter from the second list, so it is not tested again here or by the
        /// caller's later pairs.
        /// </summary>
        private static void DeleteElementsIfIntersects(List<ElementIntersectsElementFilter> first,
            List<ElementIntersectsElementFilter> second)
        {
            try
            {
                for (int firstCounter = 0; firstCounter < first.Count; firstCounter++)
                {
                    // The second list is walked backwards so that RemoveAt does not shift entries
                    // that are still to be visited.
                    for (var secondCounter = second.Count - 1; secondCounter >= 0; secondCounter--)
                    {
                        var elementSecond = second[secondCounter].GetElement();
                        // The first filter was built from a beam of the earlier join, so passing
                        // means the later join's beam intersects it.
                        var isIntersects = first[firstCounter].PassesFilter(elementSecond);
                        if (isIntersects)
                        {
                            DocumentUtils.DeleteElement(elementSecond);
                            second.RemoveAt(secondCounter);
                        }
                    }
                }
            }
            catch
            {
                //
            }
        }

        /// <summary>
        /// Handles one T join, only for hosts whose parent is a wall. A cross join of type T2YE1XSA
        /// is processed as T2YE2XSA, and a cross join that is still T2YE2XSA at the end leaves as
        /// T2YE1XSA, unless the custom framer succeeded and returned first.
        /// </summary>
        private static void CreateUpdateTJoin(FramingHost frameHost, Document doc,
            TotalFrame totalWallFrame, TJoinInfo tJoinInfo, Level l,
            List<OrientedXYZBox> openingBoxes, HostObjectProfileInLayer currentWallProfile, SegmentSplitInfo layerGapAsTJoin)
        {
            if (tJoinInfo?.CenterSegment == null) { return; }

            if (!(frameHost.ParentHost is Wall currentWall))
            {
                return;
            }

            // The layer gap is stored on the join info before any framing, so the custom framer
            // below receives it through tJoinInfo as well as by argument.
            tJoinInfo.LayerGap = layerGapAsTJoin;

            if (tJoinInfo.TConnectionType == TJoinConnectionType.Cross && tJoinInfo.JoinType == TJoinType.T2YE1XSA)
            {
                tJoinInfo.JoinType = TJoinType.T2YE2XSA;
            }

            // Without a profile curve, neither custom framing nor the setting storage runs, and
            // only the final type check is reached.
            if (tJoinInfo.CenterSegment.ProfileCurve != null)
            {
                //for another joins
                if (tJoinInfo.JoinType.IsCustomJoin())
                {
                    var framer = new CustomTJoinFramer();

                   var result = framer.CreateUpdate(frameHost, doc,
                        totalWallFrame, tJoinInfo, l,
                        openingBoxes, currentWallProfile, layerGapAsTJoin);
                   // A true result ends the method here, which skips both the stored setting and
                   // the type change at the end.
                   if (result)
                   {
                       // ReSharper disable once RedundantJumpStatement
                       return;
                   }
                }

                try
                {
                    // Custom joins whose framer returned false also reach this step. It stores the
                    // first top-plate split entry of the join's connection config under the T-join
                    // settings key; a null anywhere in that chain is swallowed by the catch.
                    layerGapAsTJoin.SetSerializedSetting(SettingsConstants.SettingsFromTJoinInstance,
                        tJoinInfo.ConnectionConfig.PlatesSplitInfo.TopPlate.PlateSplitData.
                            FirstOrDefault());
                }
                catch (Exception)
                {
                    //
                }
            }
            if (tJoinInfo.TConnectionType == TJoinConnectionType.Cross && tJoinInfo.JoinType == TJoinType.T2YE2XSA)
            {
                tJoinInfo.JoinType = TJoinType.T2YE1XSA;
            }
        }


        /// <summary>
        ///     R4.4.08
        /// </summary>
        /// <param name="frameHost"></param>
        /// <param name="totalWallFrame"></param>
        /// <param name="startLengthened"></param>
        /// <param name="connectorCoreLc"></param>
        /// <param name="pushYVec"></param>
        /// <param name="pushcVecX"></param>
        internal static void GetPuschVectors(FramingHost frameHost, TotalFrame totalWallFrame,
            XYZ startLengthened, Curve connectorCoreLc, out XYZ pushYVec, out XYZ pushcVecX)
        {
            // Y defaults to the frame's left-to-right vector. X first points from startLengthened
            // toward the connector core curve end that is farther from it; with distances of 0.2
            // to end 0 and 3.0 to end 1, end 1 is used.
            pushYVec = totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight; //vec
            pushcVecX = startLengthened.Get2DVector(CurveUtils.GetEndPoint(connectorCoreLc, 0));

            if (startLengthened.DistanceTo(CurveUtils.GetEndPoint(connectorCoreLc, 1)) >
                startLengthened.DistanceTo(CurveUtils.GetEndPoint(connectorCoreLc, 0)))
            {
                pushcVecX = startLengthened.Get2DVector(CurveUtils.GetEndPoint(connectorCoreLc, 1)); //vecX
            }

            // For a wall whose location curve is not an arc, X is snapped to the host normal or
            // its negation, keeping only the side that the far-end vector pointed to.
            if (!(frameHost.ParentHost.GetLocationCurveCurve() is Arc arcCurve))
            {
                var normal = frameHost.Fv.Normal;
                // A dot product of 0 or less selects the negated normal; with X (0.3, 0.9, 0) and
                // normal (0, 1, 0) the dot is 0.9, so the normal itself is used.
                if (normal.DotProduct(pushcVecX) > 0)
                {
                    pushcVecX = normal;
                }
                else
                {
                    pushcVecX = normal.Negate();
                }

                return;
            }

            // On an arc wall, Y becomes the arc tangent at startLengthened and X becomes the arc
            // normal there. X is flipped unless IsVectorPointingToSide reports that the earlier
            // far-end vector lies on the normal's side.
            pushYVec = arcCurve.GetArcTangetVectorAtPoint(startLengthened);
            var pushcVecXOldWasUnclear = pushcVecX;
            pushcVecX = arcCurve.GetArcNormalAtPoint(startLengthened);

            if (VectorUtils.IsVectorPointingToSide(pushcVecXOldWasUnclear, pushcVecX, 0))
            {
                return;
            }

            pushcVecX = pushcVecX.Negate();
        }


        // ReSharper disable once TooManyArguments
        internal static void AddBeamMaybe(FramingHost frameHost, List<OrientedXYZBox> openingBoxes, Wall wall, Document doc,
            TotalFrame frame, FamilySymbol fs, Level l,
            VerticalFrameSegment segment, int totalCounter, ref XYZ start, ref XYZ end, TJoinInfo tJoinInfo,
            double currentLayerWidth, double connectingLayerWidth,
            JoinConfigurationData item,
            XYZ startForFindJoin = null, XYZ endForFindJoin = null, XYZ rotateDirection = null,
            XYZ vectorFromThisToJoiner = null, CustomJoinItemAnalyzed customJoinItem = null,
            XYZ rotateYDirection = null)
        {
            // Start and end are passed by ref, so whatever FindTopBottomJoins does to them reaches
            // both the line built next and the caller.
            FindTopBottomJoins(frame, segment, ref start, ref end, startForFindJoin, endForFindJoin);

            var line = LineUtils.NewLineBound(start, end);

            Element beam = null;
            try
            {
                // An index past the end of the segment's beam list, or a missing reference along
                // the chain, leaves beam null, which leads to the creation branch below.
                beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].GetBeam(doc);
            }
            catch
            {
                // ignored
            }

            // The test covers the beam's full width, not just its axis: the line is shifted half a
            // profile size both ways along the wall's start-to-end direction. H is used for items
            // rotated 90 degrees and B otherwise; with B = 0.15 the shifts are ±0.075.
            var isLineIntersectingThis = false;

            if (customJoinItem.Item.JoinItemDefinition.Rotate90)
            {
                isLineIntersectingThis = line.IsLineIntersectingBoxes(openingBoxes, true) ||
                                         line.MoveLine(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ() * fs.GetH() / 2).IsLineIntersectingBoxes(openingBoxes, true) ||
                                         line.MoveLine(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate() * fs.GetH() / 2).IsLineIntersectingBoxes(openingBoxes, true);
            }
            else
            {
                isLineIntersectingThis = line.IsLineIntersectingBoxes(openingBoxes, true) ||
                                         line.MoveLine(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ() * fs.GetB() / 2).IsLineIntersectingBoxes(openingBoxes, true) ||
                                         line.MoveLine(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate() * fs.GetB() / 2).IsLineIntersectingBoxes(openingBoxes, true);
            }

            // A locked beam is left fully untouched, including the parameter setting at the end of
            // this block.
            if (!BeamCreator.IsBeamLocked(beam))
            {
                var isDissallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
                if (beam != null)
                {
                    // An existing beam that would cross an opening is deleted, and beam is set to
                    // null so that the rotation and slope steps below skip it.
                    if (isLineIntersectingThis)
                    {
                        DocumentUtils.DeleteElement(beam);
                        beam = null;
                    }
                    else
                    {
                        // Otherwise the existing beam is moved onto the new line and its common
                        // parameters are refreshed.
                        UtilsWallPlus.AssignLocationCurve(beam, line, fs, segment.ProfileCurve.FramingBeamsMngr, isDissallowJoins);
                        BeamCreator.SetCenterAndOtherCommonParameters(beam, frame.GetCreateBeamData());
                    }

                }
                else
                {
                    if (!isLineIntersectingThis)
                    {
                        // A new beam is created only when its line is clear of all openings.
                        beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(),
                            frameHost.DirectFrameHost.UniqueId, doc, fs, l, line, isDissallowJoins, false, "");

                        // A slot past the end of the list is appended, so the new beam takes the
                        // next free index; an existing slot is overwritten.
                        if (totalCounter > segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count - 1)
                        {
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam(beam));
                        }
                        else
                        {
                            segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] = new FramingBeam(beam);
                        }
                    }
                }

                if (beam != null)
                {
                    // The rotation is reset to 0 first so that RotateTJoin starts from a known
                    // orientation; it returns whether the beam ended up turned 90 degrees.
                    BeamCreator.Set0DegreeRotationForBeam(beam, frame.GetCreateBeamData());

                    var isRotate90 =
                        BeamRotator.RotateTJoin(
                            frame, beam as FamilyInstance, segment,
                            customJoinItem, rotateDirection, rotateYDirection, vectorFromThisToJoiner,
                            wall);

                    // Items that are not Rotate90 pass the rotation result on to the slope setup,
                    // because studs and other members react differently when turned.
                    if (!customJoinItem.Item.JoinItemDefinition.Rotate90)
                    {
                        BeamCreator.SetRoofSlope(beam, segment, frame,
                            customJoinItem?.Item?.JoinItemDefinition?.ExtendEnds, true, dontSetXYProjectionStartAndEnd: true,
                            topChordConnectionFromHere: null, topChordConnectionFromOpposite: null,
                            //R4.3.04 - isRotate90, т.к. стойки и штендеры ведут себя по разному при повороте
                            isRotate90: isRotate90);
                    }
                    else
                    {
                        //"R4.4.01 - Reaction for T2XE2YSA Universal", т.к. ориентация стоек только в одну
                        //сторону, соответственно выполняем не самый красивый рожок
                        AdditionalVerticalSupportStudGroupUpdater.FixOldAdditionalStudFamilyStartEndAngleSituationNonAdditionsStud(
                            frame, beam);

                        // Rotate90 items first get their start and end angle fix and then pass
                        // isRotate90 as false. The top angle parameters are then forced on for
                        // compatibility with windows.
                        BeamCreator.SetRoofSlope(beam, segment, frame,
                            customJoinItem?.Item?.JoinItemDefinition?.ExtendEnds, true, dontSetXYProjectionStartAndEnd: true,
                            topChordConnectionFromHere: null, topChordConnectionFromOpposite: null,
                            //R4.3.04 - isRotate90, т.к. стойки и штендеры ведут себя по разному при повороте
                            isRotate90: false);

                        //R4.2.7 - для совместимости с окнами
                        VerticalFrameSegmentUtils.SetTopAngleParameters(beam, segment, frame, forceAdd: true);
                    }
                }

                //R4.3.04 - bring inside
                CustomJoinUpdaterUtils.SetRowParameter(beam, customJoinItem);

                // This step and the one below run whether or not a beam remains after the branches
                // above.
                BeamCreator.SetRotatedParametersSpecialCase180(beam, customJoinItem);

                FrameEndsUpdater.SetInsertLeftRight(beam, customJoinItem.Item);
            }
        }


    }
}
