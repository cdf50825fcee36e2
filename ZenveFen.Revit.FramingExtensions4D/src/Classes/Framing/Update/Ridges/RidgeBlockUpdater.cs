/*
 * Places and updates the framing beams of a stepped ridge from a configured ridge block join. The
 * public CreateUpdate stores the ridge, block and corner helper in fields. It may reshape a cloned
 * copy of the join, matches the ridge's beam slots to the join's beam count, and analyzes the join
 * into positioned items. The private overload handles each item: it builds an insert line on the
 * top or bottom profile and skips the item when an opening cuts the ridge end, a delete setting
 * removes the stud, or the line crosses an opening box. Otherwise it reuses or creates the beam in
 * that slot and sets its rotation, slope and side parameters. The helpers read the stored fields,
 * so the public CreateUpdate must run first.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.Updaters;
using ZenveFen.Utilities.SerializationUtils;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// The document, frame view, frame, level, current layer width and opening boxes used here
    /// (_doc, _fv, _frame, _frameLevel, _currentLayerWidth, _frameOpeningBoxes) are not declared in
    /// this class and come from RidgeUpdaterBase.
    /// </summary>
    public class RidgeBlockUpdater : RidgeUpdaterBase
    {
        /// <summary>
        /// Set by the public CreateUpdate; Rotate reads its BlockSettings for the steel-tool stud
        /// facing option.
        /// </summary>
        private RidgeBlock _ridgeBlock;
        /// <summary>
        /// Ridge being framed; its ProfileCurve is passed to the delete-stud check, and all of its
        /// beams are removed when an opening cuts the profile end.
        /// </summary>
        protected Ridge _ridge;
        /// <summary>
        /// Supplies the connecting segment for each join item position and the vector toward the
        /// lower side, which is used in join analysis and in GetSide.
        /// </summary>
        protected CornerRidgeHelper _cornerRidgeInfo;
        public RidgeBlockUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes) : base(frameManager, openingBoxes)
        {
            
        }
        /// <summary>
        /// Entry point for one ridge; it fills the fields first because the per-item overload, the
        /// insert line builders, Rotate and GetSide all read them.
        /// </summary>
        public void CreateUpdate(Ridge ridge, ProfileNode profileNode, RidgeBlock ridgeBlock, CornerRidgeHelper cornerRidgeInfo)
        {
            // Any exception ends the update silently, leaving beams already processed as they are.
            try
            {
                _ridge = ridge;
                SetRidgeType(ridge, profileNode);
                _cornerRidgeInfo = cornerRidgeInfo;
                _ridgeBlock = ridgeBlock;

                // Starts as the block's own join; it is cloned before any edit, so the stored
                // default join is not changed.
                var connection = _ridgeBlock.Block;
                // The reshaping applies only in the steel tool with AllowOnlyOneHighestRidge set,
                // and only to ridges that are not the highest one.
                if (GLOBAL_STATE.IsSteelTool() && _ridgeBlock.BlockSettings.AllowOnlyOneHighestRidge)
                {
                    if (!profileNode.IsHighestRidge)
                    {
                        connection = connection.CloneObjectByXmlSerialization();
                        // Walks backwards so that RemoveAt does not shift items that have not yet
                        // been visited.
                        for (int i = connection.Definition.Items.Count - 1; i >= 0; i--)
                        {
                            if (JoinItemPositionUtils.IsRidgeHigherSide(connection.Definition.Items[i].JoinItemDefinition.Position))
                            {
                                connection.Definition.Items.RemoveAt(i);
                            }
                        }//for
                        // The loop re-reads Count on each pass, so items appended inside it are
                        // visited as well.
                        for (int i = 0; i < connection.Definition.Items.Count; i++)
                        {
                            if (JoinItemPositionUtils.IsRidgeLowerSide(connection.Definition.Items[i].JoinItemDefinition.Position))
                            {
                                //need clone to not change default joins
                                var cloned = connection.Definition.Items[i].CloneObjectByXmlSerialization();
                                // The copy keeps the original's alignment but is placed at
                                // ExternalSide1; the original lower-side item stays in the list.
                                cloned.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                                cloned.JoinItemDefinition.AllignType = connection.Definition.Items[i].JoinItemDefinition.AllignType;
                                connection.Definition.Items.Add(cloned);
                            }
                        }
                    }
                }
                // The private CreateUpdate indexes FramingBeams by each item's position in the
                // analyzed list, so the slot count here must match the join's total beam count.
                UtilsWallPlus.RemoveAddSegmentFramingBeams(ridge.ProfileCurve, connection.Definition.GetTotalBeamCount(), _doc);
                var _0 = XYZ.Zero;
                var angle = 0d;
                int idex = 0;
                var joinAnalyzer = new CustomJoinAnalyzer(connection, _currentLayerWidth, _doc);
                // Analysis runs at the origin with a zero angle, the lower-side vector and the
                // frame view normal for both normals; the items' translations are applied later,
                // when each insert line is built.
                var analyzedJoinItems = joinAnalyzer.AnalyzeT(_0, cornerRidgeInfo.VectorToLowerSide, _fv.Normal, _fv.Normal, angle);
                foreach (var item in analyzedJoinItems)
                {
                    // idex follows the analyzed order, so item n writes to beam slot n.
                    CreateUpdate(item, ridge, idex, _0, profileNode);
                    idex++;
                }
                // Runs once, after every item has been processed, using the possibly reshaped
                // join.
                CustomJoinUpdaterUtils.SetBuildInPlaceParameter(ridge, _doc, connection);
            }
            catch 
            {
            }
        }
        /// <summary>
        /// Does nothing when either argument is null; a top profile node gives SteepedTopRidge and
        /// any other node gives SteepedBottomRidge.
        /// </summary>
        private void SetRidgeType(Ridge ridge, ProfileNode profileNode)
        {
            if (ridge != null && profileNode != null)
            {
                if (profileNode is TopProfileNode)
                    ridge.RidgeType = RidgeType.SteepedTopRidge;
                else
                    ridge.RidgeType = RidgeType.SteepedBottomRidge;
            }
        }
        /// <summary>
        /// segment receives the same ridge that is stored in _ridge; its FramingBeams slot at index
        /// is read and replaced here.
        /// </summary>
        private void CreateUpdate(CustomJoinItemAnalyzed item, VerticalFrameSegment segment, int index, XYZ zero, ProfileNode profileNode)
        {
            try
            {
                int neededEndPoint = 0;
                // neededEndPoint reports which profile end the line uses; 1 selects the right
                // lengthen data in the builder, any other value the left.
                var insertLine = GetInsertLineOnVerticalRidgeProfile(item, profileNode, out neededEndPoint);
                // The X-to-Y translation is added after the side offset and the push-to-side fix
                // have already been applied inside the builder.
                if (insertLine != null && !item.TranslationFromXAxisToYAxis.IsZeroLength())
                {
                    //insert line must be after here only!!!
                    insertLine = insertLine.CreateTransformed(Transform.CreateTranslation(item.TranslationFromXAxisToYAxis)) as Line;
                }
                bool isRidgeOnCutByOpeningProfileEnds = IsRidgeOnCutByOpeningProfileEnds(_cornerRidgeInfo.GetConnectingSegment(item.Item.JoinItemDefinition.Position), neededEndPoint);
                // Because of short-circuiting, the delete-stud check runs only when the ridge end
                // is not cut by an opening.
                if (!isRidgeOnCutByOpeningProfileEnds && !DeleteStudService.DeleteStudIfHasDeleteSetting(segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index], _doc, _ridge.ProfileCurve, true))
                {
                    if (IsAllowedToPlace(insertLine))
                    {
                        var beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index].GetBeam(_doc) as FamilyInstance;
                        // A locked beam is left as it is, including its parameters.
                        if (!BeamCreator.IsBeamLocked(beam))
                        {
                            // A null DissallowJoins setting counts as false.
                            var isDissalowJoint = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins != null && _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
                            if (beam != null)
                            {
                                // An existing beam keeps its identity and is only moved to the new
                                // line and type.
                                UtilsWallPlus.AssignLocationCurve(beam, insertLine, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, isDissalowJoint);
                            }
                            else
                            {
                                beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(),
                                    _frameManager.FrameHost.UniqueId,
                                    _doc,
                                    item.Symbol.Symbol,
                                    _frameLevel,
                                    insertLine,
                                    isDissalowJoint,
                                    false,
                                    "");
                                // The new beam is stored in its slot, so the next update reuses it
                                // instead of creating another.
                                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(beam, "");
                            }
                            UpdateParameters(beam, item, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index], profileNode);
                        }
                    }
                }
                else if (isRidgeOnCutByOpeningProfileEnds)
                {
                    // One item whose ridge end is cut by an opening removes every beam of the
                    // ridge, not only the beam of this item.
                    _ridge.RemoveAllBeams(_doc);
                }
            }
            catch 
            {
            }
        }
        //Ensures studs for bottom ridges are not inserted when the ridge is on the left/right of an opening;
        //as the exact case is not easy to determine, the check is done on a per stud basis

        protected virtual bool IsAllowedToPlace(Line insertLine)
        {
            // True when the insert line crosses none of the frame's opening boxes.
            return !OrientedXyzBoxUtils.IsLineIntersectingBoxes(insertLine, _frameOpeningBoxes, true);
        }
        protected virtual Line GetInsertLineOnVerticalRidgeProfile(CustomJoinItemAnalyzed item, ProfileNode profileNode, out int neededEndPoint)
        {
            var conn = _cornerRidgeInfo.GetConnectingSegment(item.Item.JoinItemDefinition.Position);
            if (profileNode is BottomProfileNode)
            {
                var insertCurve = GetInsertCurve(_ridge, profileNode as BottomProfileNode, conn, _fv.LeftToRight, out neededEndPoint);
                insertCurve = insertCurve.CreateTransformed(Transform.CreateTranslation(item.TranslationFromZeroXAxis)) as Line;//reverting back to 0 to prevent cutting ends in rotated ridges
                var d = 0d;
                // Left lengthen data is the default; neededEndPoint 1 switches to the right side.
                var insertData = conn?.LeftLengthen;
                if (neededEndPoint == 1)
                    insertData = conn?.RightLengthen;
                if (insertData != null)
                {
                    // When the setting is present, the line moves d along LeftToRight; for example
                    // d = 0.5 moves it half a unit toward the right, and a negative d moves it
                    // left.
                    if (insertData.Settings?.GetSerializedSetting<double>(MiterToSteppedRidge.SteppedRidgeOffsetFromProfileEndPoint,  out d) == true)
                    {
                        //Moves to side to avoid intersection, since min stud height may say otherwize
                        insertCurve = insertCurve.CreateTransformed(Transform.CreateTranslation(_fv.LeftToRight * d)) as Line;
                    }
                }
                // The bottom segment curve of the connecting segment is what the pushed line is
                // corrected against.
                var insertLine = FixBottomRidgeCurveWhenPushedToSide(insertCurve, GetBottomSegmentCurve(conn), _ridge);
                
                return insertLine;
            }
            else
            {
                // Same steps as the bottom branch, using the top profile node and the top segment
                // curve of the connecting segment.
                Line baseLine = GetInsertCurve(_ridge, profileNode as TopProfileNode, conn, _fv.LeftToRight, out neededEndPoint);
                baseLine = baseLine.CreateTransformed(Transform.CreateTranslation(item.TranslationFromZeroXAxis)) as Line;
                var d  = 0d;
                var insertData = conn?.LeftLengthen;
                if (neededEndPoint == 1)
                    insertData = conn?.RightLengthen;
                if (insertData != null)
                {
                    if (insertData.Settings?.GetSerializedSetting<double>(MiterToSteppedRidge.SteppedRidgeOffsetFromProfileEndPoint, out d) == true)
                    {
                        //Moves to side to avoid intersection, since min stud height may say otherwize

                        baseLine = baseLine.CreateTransformed(Transform.CreateTranslation(_fv.LeftToRight * d)) as Line;
                    }
                }
                
                var insertLine = FixTopRidgeCurveWhenPushedToSide(baseLine, GetTopSegmentCurve(conn), _ridge);
                return insertLine;
            }
        }
        /// <summary>
        /// Order matters: common parameters come first, and the flip result of Rotate decides the
        /// slope sign set afterwards.
        /// </summary>
        private void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, FramingBeam fb, ProfileNode profileNode)
        {
            if (beam != null)
            {
                //call it BEFORE ROTATE
                BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData(), false);
                bool appliedFlipVertical = Rotate(beam, item, profileNode, fb);
                CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                BeamCreator.SetRotatedParametersSpecialCase180(beam, item);
                ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.FrameEndsUpdater.SetInsertLeftRight(beam, item.Item);
                SetSlopeAndStartEndData( beam, item, profileNode, appliedFlipVertical);
                // Only higher-side items get Left or Right; every other item is set to Undefined.
                if (JoinItemPositionUtils.IsRidgeHigherSide(item.Item.JoinItemDefinition.Position))
                    VerticalFrameSegment.SetSideParameterToBeam(beam, GetSide());
                else
                    VerticalFrameSegment.SetSideParameterToBeam(beam, Frame.FrameSide.Undefined);
            }
        }
        /// <summary>
        /// Both ends are always extended; a top profile passes the connecting segment in one
        /// argument of SetRoofSlope and a bottom profile passes it in the other.
        /// </summary>
        protected virtual void SetSlopeAndStartEndData(FamilyInstance beam, CustomJoinItemAnalyzed item, ProfileNode profileNode, bool setTopBottomSlopeWithMinusSign)
        {
            bool extendStart = true;
            bool extendEnd = true;
            if (profileNode is TopProfileNode)
            {
                BeamCreator.SetRoofSlope(beam, _ridge, _frame, ExtendEndsData.GetDefault(), extendStart, extendEnd, _cornerRidgeInfo.GetConnectingSegment(item.Item.JoinItemDefinition.Position), null, setTopBottomSlopeWithMinusSign, false, true);
            }
            else
            {
                BeamCreator.SetRoofSlope(beam, _ridge, _frame, ExtendEndsData.GetDefault(), extendStart, extendEnd, null, _cornerRidgeInfo.GetConnectingSegment(item.Item.JoinItemDefinition.Position), setTopBottomSlopeWithMinusSign, false, true);
            }
        }
        private Frame.FrameSide GetSide()
        {
            // Example: if VectorToLowerSide equals the frame's LeftToRight vector the side is
            // Right; any other direction gives Left.
            if (!VectorUtils.IsVectorsEqual(_cornerRidgeInfo.VectorToLowerSide, _frame.CommonWallFrameInfo.FrameV.LeftToRight))
                return Frame.FrameSide.Left;
            return Frame.FrameSide.Right;
        }
        //Revit cannot rotate exactly same family 4 times , so the code is needed
        private bool Rotate(FamilyInstance beam, CustomJoinItemAnalyzed item, ProfileNode profileNode, FramingBeam fb)
        {
            // Returns whether the beam ends up flipped, which SetSlopeAndStartEndData uses as the
            // slope sign; a Rotate90 item goes only through RotateStud and returns false.
            bool isFlipped = false;
            if (item.Item.JoinItemDefinition.Rotate90)
            {
                BeamRotator.RotateStud(_frameManager, beam, fb, item.Item.JoinItemDefinition);
            }
            else
            {
                if (GLOBAL_STATE.IsSteelTool())
                {
                    var needToRotateStud = false;
                    if (_ridgeBlock.BlockSettings.RotateFacingOfStudToOutsideOfFrame)
                    {
                        //changes face of stud if ridgeline is in oppisite direction from inside
                        needToRotateStud = RotateRidge(profileNode, beam);
                    }
                    // Steel case trace: with no facing rotation the result starts as Rotate180;
                    // with facing rotation and Rotate180 set, the toggle below brings it back to
                    // false; with facing rotation and no Rotate180 it stays false.
                    isFlipped = item.Item.JoinItemDefinition.Rotate180;
                    {
                        if (!needToRotateStud)
                        {
                            //for root no rotation will be performed
                            CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam, _fv.LeftToRight, item.Item.JoinItemDefinition.Rotate180);
                        }
                        else if (item.Item.JoinItemDefinition.Rotate180) //but only studs with rotate true
                        {
                            CommonTypeInfoBase.RotateBeam180FromCurrentPosition(beam);
                            isFlipped = !isFlipped;
                        }
                    }
                }
                else
                {
                    //fix for CustomJoins
                    CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam, _fv.LeftToRight, item.Item.JoinItemDefinition.Rotate180);
                    isFlipped = item.Item.JoinItemDefinition.Rotate180;
                }
                // BeamRotator.Flip gets the last word on the flag for every item that is not
                // Rotate90.
                isFlipped = BeamRotator.Flip(beam, item?.Item?.JoinItemDefinition, isFlipped);
            }
            return isFlipped;
        }
    }
}
