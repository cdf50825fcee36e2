/*
 * Computes end-cut planes for plate profile segments that meet a stepped ridge.
 * FillPlanesHorInPerpendicularToRidge walks each adjacent pair of segments. Where one segment of a
 * pair has a pitch that ProfileSegment.CurrentPitchIsPerpendicular accepts, it asks GetMiterPlane
 * for a plane at the touching end of the other segment. GetMiterPlane reads the ridge block's join
 * items to get a side width and to learn which ridge sides carry elements, then lets
 * GetVectorToRidge pick a direction along the segment curve. It shifts the end point by half that
 * width and stores a signed half-width offset in the plane's settings. The ridge block, document
 * and plate type given to the constructor are the state these steps share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Repository;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class MiterToSteppedRidge : PlatesEndPointMiterBase
    {
        /// <summary>
        /// Settings key under which GetMiterPlane stores the signed offset; anything reading
        /// EndLengthen.Settings for this value must use the same string.
        /// </summary>
        public static string SteppedRidgeOffsetFromProfileEndPoint = "SteppedRidgeOffsetFromProfileEndPoint";
        protected readonly RidgeBlock _ridgeBlock;
        protected readonly Document _doc;
        /// <summary>
        /// Plate kind being mitered; it sets the TopStud flag passed to
        /// MitterByParameters.IsAngle90 and selects which plate setting block
        /// GetSegmentPlateSetting returns for a segment.
        /// </summary>
        private readonly StudType _plateType;

        public MiterToSteppedRidge(TotalFrame frame, RidgeBlock ridgeBlock, Document doc, StudType plateType) : base(frame)
        {
            _plateType = plateType;
            _ridgeBlock = ridgeBlock;
            _doc = doc;
        }

        /// <summary>
        /// Sets LeftLengthen/RightLengthen and flange fields on segments that touch a
        /// perpendicular-pitched neighbour; segments with no such neighbour keep their existing
        /// values.
        /// </summary>
        public void FillPlanesHorInPerpendicularToRidge<T>(List<T> segments, bool rotateBySlope) where T : ProfileSegment
        {
            try
            {
                // Frame bottom-to-top direction; both pitch checks in the loop are measured
                // against it.
                var currentFrameGeneralUp = _frameToMiter.CommonWallFrameInfo.FrameV.BottomToTop;

                // Stopping at Count - 1 visits each pair (i, i+1) once, and lists with fewer than
                // two segments are left as they are. A perpendicular current segment cuts the
                // start of the next one, and a perpendicular next segment cuts the end of the
                // current one, so a segment can be cut at both ends over two iterations.
                for (var i = 0; i < segments.Count - 1; i++)
                {
                    var currentSegment = segments[i];
                    var nextSegment = segments[i + 1];

                    var currAngle = currentSegment.GetRealPitch(rotateBySlope, currentFrameGeneralUp);

                    double connectedRidgeElementSide = 0;

                    if (ProfileSegment.CurrentPitchIsPerpendicular(currAngle))
                    {
                        //so we have horizontal element connecting to vertical ridge
                        if (MitterByParameters.IsAngle90(currAngle, _plateType == StudType.TopStud))
                        {
                            // When IsAngle90 holds, the next segment's start is cut with the
                            // higher-point flag false, and otherwise with it true; the
                            // end-of-segment branch below uses the opposite mapping.
                            nextSegment.LeftLengthen = GetMiterPlane(nextSegment, FrameSide.Left, false, out connectedRidgeElementSide);

                            nextSegment.StartFlange = connectedRidgeElementSide;

                            //always external for profile

                            nextSegment.StartFlangeType = StartFlangeType.External;
                        }
                        else
                        {
                            nextSegment.LeftLengthen = GetMiterPlane(nextSegment, FrameSide.Left, true, out connectedRidgeElementSide);

                            nextSegment.StartFlange = connectedRidgeElementSide;

                            //always external for profile

                            nextSegment.StartFlangeType = StartFlangeType.External;
                        }
                    }

                    // The next segment's pitch is checked on its own, so both branches can fire
                    // for the same pair.
                    var nextAngle = nextSegment.GetRealPitch(rotateBySlope, currentFrameGeneralUp);

                    if (ProfileSegment.CurrentPitchIsPerpendicular(nextAngle))
                    {
                        //so we have horizontal element connecting to vertical ridge
                        if (MitterByParameters.IsAngle90(nextAngle, _plateType == StudType.TopStud))
                        {
                            // Here IsAngle90 maps to the higher-point flag true, the reverse of
                            // the start-end case above.
                            currentSegment.RightLengthen = GetMiterPlane(currentSegment, FrameSide.Right, true, out connectedRidgeElementSide);

                            currentSegment.EndFlange = connectedRidgeElementSide;

                            //always external for profile

                            currentSegment.EndFlangeType = StartFlangeType.External;
                        }
                        else
                        {
                            currentSegment.RightLengthen = GetMiterPlane(currentSegment, FrameSide.Right, false, out connectedRidgeElementSide);

                            currentSegment.EndFlange = connectedRidgeElementSide;

                            //always external for profile

                            currentSegment.EndFlangeType = StartFlangeType.External;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

         /// <summary>
         /// Builds the cut plane for one end of a segment from the frame's left-to-right direction
         /// and the segment end point moved toward a ridge side. Example: a side width of 0.3 moves
         /// the origin by the converted half-width and stores an offset of 0.15, or -0.15 when
         /// IsVectorPointingToSide reports the direction against frame U; a zero direction leaves
         /// the origin in place and stores 0.
         /// </summary>
         protected EndLengthen GetMiterPlane<T>(T segment, FrameSide miterSide, bool isHorProfileConnectingToVertRidgeOnHigerRidgePoint, out double connectedRidgeElementFlange) where T : ProfileSegment
         {
             connectedRidgeElementFlange = 0;

             double additionalLengthenToNonSymmetricRidge = 0;

             var currentFrameU = _frameToMiter.CommonWallFrameInfo.FrameV.LeftToRight;

             // A left miter uses the curve start point and a right miter uses the end point.
             var profileOrigin = GetProfileEndPointOrigin(segment, miterSide);

             try
             {
                 // Also reports which ridge sides hold elements; those two flags steer the choice
                 // of direction on the next call.
                 var connectedSteppedRidgeElementsSideWidth = GetConnectedSteppedRidgeElementsSideWidth(isHorProfileConnectingToVertRidgeOnHigerRidgePoint, out var rollResLower, out var rollResHigher);

                 connectedRidgeElementFlange = connectedSteppedRidgeElementsSideWidth;

                 var normal = GetVectorToRidge(segment, miterSide, isHorProfileConnectingToVertRidgeOnHigerRidgePoint,
                     rollResLower, rollResHigher);

                 // Half the side width is given as a distance along frame U and converted into a
                 // distance along the chosen direction before the origin moves; a zero direction
                 // leaves the origin where it was.
                 profileOrigin += normal * PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(
                                      connectedSteppedRidgeElementsSideWidth / 2,
                                      currentFrameU, normal);


                 additionalLengthenToNonSymmetricRidge = (connectedSteppedRidgeElementsSideWidth - 0) / 2;

                 // A zero direction means no ridge side was chosen, so the offset is cleared.
                 if (VectorUtils.IsZero(normal))
                 {
                     additionalLengthenToNonSymmetricRidge = 0;
                 }

                 // The sign of the stored offset follows how the chosen direction relates to frame
                 // U.
                 if (VectorUtils.IsVectorPointingToSide(normal, currentFrameU, 0))
                 {
                     additionalLengthenToNonSymmetricRidge = -additionalLengthenToNonSymmetricRidge;
                 }
             }
             catch (Exception e)
             {
             }

             // If anything in the try block throws, the plane is still built from whatever origin
             // and offset were reached, starting from the unshifted end point and 0.
             var vec = new EndLengthen(currentFrameU, profileOrigin, EndLengthenType.AutoCalculatedFromProfile);

             // The settings are replaced by a new object that holds only the offset under the key
             // above.
             vec.Settings = new AdditionalSerializableSettingsBase();

             vec.Settings.SetSerializedSetting(SteppedRidgeOffsetFromProfileEndPoint, additionalLengthenToNonSymmetricRidge);

             connectedRidgeElementFlange = 0;

             return vec;
         }

        private XYZ GetProfileEndPointOrigin<T>(T segment, FrameSide miterSide) where T : ProfileSegment
        {
            if (miterSide == FrameSide.Left)
            {
                return segment.ProfileCurve.GetStartPoint();
            }
            return segment.ProfileCurve.GetEndPoint();
        }

        /// <summary>
        /// Chooses which way along the segment curve the cut origin moves. With the higher-point
        /// flag set, a single-beam block (the count from GetTotalBeamCount includes blocking)
        /// points toward the lower ridge and any other count gives zero. Otherwise, elements on the
        /// higher side point toward it; elements only on the lower side point toward it for a
        /// single-beam block and give zero otherwise. No elements on either side, or an exception,
        /// give zero.
        /// </summary>
        private XYZ GetVectorToRidge<T>(T segment, FrameSide miterSide, bool isHorProfileConnectingToVertRidgeOnHigerRidgePoint,
            bool lowerRidgeHasElements, bool higherRidgeHasElements) where T : ProfileSegment
        {
            try
            {
                var countWithAccountOfBlocking = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment, _frameToMiter, _plateType).Block.Definition.GetTotalBeamCount();

                if (isHorProfileConnectingToVertRidgeOnHigerRidgePoint)
                {
                    if (countWithAccountOfBlocking == 1)
                        return GetVectorToLowerRidge(segment, miterSide);
                    else
                    {
                        return XYZ.Zero;
                    }
                }

                if (lowerRidgeHasElements)
                {
                    if (higherRidgeHasElements)
                        return GetVectorToHigherRidge(segment, miterSide);

                    if ((countWithAccountOfBlocking == 1))
                        return GetVectorToLowerRidge(segment, miterSide);
                    return XYZ.Zero;
                }

                if (higherRidgeHasElements)
                    return GetVectorToHigherRidge(segment, miterSide);
            }
            catch (Exception e)
            {
            }

            return XYZ.Zero;
        }

        /// <summary>
        /// At the left end the curve's own vector is returned and at the right end its negation;
        /// GetVectorToHigherRidge does the reverse, so for the same end the two point opposite
        /// ways.
        /// </summary>
        private static XYZ GetVectorToLowerRidge<T>(T segment, FrameSide miterSide) where T : ProfileSegment
        {
            if (miterSide == FrameSide.Left)
            {
                return segment.ProfileCurve.GetVector();
            }
            return segment.ProfileCurve.GetVector().Negate();
        }

        private static XYZ GetVectorToHigherRidge<T>(T segment, FrameSide miterSide) where T : ProfileSegment
        {
            if (miterSide == FrameSide.Left)
            {
                return segment.ProfileCurve.GetVector().Negate();
            }
            return segment.ProfileCurve.GetVector();
        }

        /// <summary>
        /// Finds the ridge join item whose width drives the cut and reports which ridge sides have
        /// items; only items with a non-null definition and a Count above zero qualify. A
        /// higher-side item is preferred, and the lower side is searched for the width only when no
        /// higher item exists. With the higher-point flag set the lower side is never searched, so
        /// lowerRidgeHasElements stays false.
        /// </summary>
        private double GetConnectedSteppedRidgeElementsSideWidth(bool isHorProfileConnectingToVertRidgeOnHigerRidgePoint, 
            out bool lowerRidgeHasElements, out bool higherRidgeHasElements)
        {
            var joinItem = (CustomJoinItemWithType)null;

            var connectedSteppedRidgeElementsSideWidth = 0.0;

            lowerRidgeHasElements = false;

            higherRidgeHasElements = false;

            try
            {
                if (isHorProfileConnectingToVertRidgeOnHigerRidgePoint)
                {
                    joinItem = _ridgeBlock.Block.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0 &&
                                                                                      JoinItemPositionUtils.IsRidgeHigherSide(x.JoinItemDefinition.Position));
                    higherRidgeHasElements = (joinItem != null);
                }
                else
                {
                    joinItem = _ridgeBlock.Block.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0 &&
                                                                                      JoinItemPositionUtils.IsRidgeHigherSide(x.JoinItemDefinition.Position));
                    higherRidgeHasElements = joinItem!= null;

                    if (joinItem == null)
                    {
                        joinItem = _ridgeBlock.Block.Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0 &&
                                                                                          JoinItemPositionUtils.IsRidgeLowerSide(x.JoinItemDefinition.Position));
                        lowerRidgeHasElements = joinItem != null;
                    }
                    else
                    {
                        // A higher item already supplies the width, so this lookup only sets the
                        // lower-side flag.
                        lowerRidgeHasElements = _ridgeBlock.Block.Definition.Items.FirstOrDefault(x =>
                            x?.JoinItemDefinition?.Count > 0 &&
                            JoinItemPositionUtils.IsRidgeLowerSide(x.JoinItemDefinition.Position)) != null;
                    }
                }

                if (joinItem != null)
                {
                    // The width depends on the document and on the frame's current layer width;
                    // with no qualifying item it stays 0.
                    connectedSteppedRidgeElementsSideWidth = joinItem.GetItemSideWidth(_doc, _frameToMiter.GetCurrentLayerWidth());
                }
            }
            catch (Exception e)
            {
            }

            return connectedSteppedRidgeElementsSideWidth;
        }
    }
}
