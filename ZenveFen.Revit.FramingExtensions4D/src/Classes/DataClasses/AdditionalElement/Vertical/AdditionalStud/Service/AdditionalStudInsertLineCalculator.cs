/*
 * Works out where an added vertical stud goes in a framed wall or floor and returns its centre
 * line. GetInsertLineAndVerticalFrameSegment first tries to build a frame polygon. It then picks a
 * start point from the lock settings, measured either from the frame's start or end or as an
 * offset from a selected segment, and passes both to GetInsertLine. GetInsertLine moves the point
 * onto the host profile's bottom edge, raised by the frame's bottom offset, tests it against the
 * polygon, and asks the framing manager for the vertical segment there. Most failures in the
 * helpers are swallowed and surface as a null point or line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Comparers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service
{
    public partial class AdditionalStudInsertLineCalculator
    {
        /// <summary>
        /// Frame and host are read from the manager once, in the constructor, so they reflect the
        /// manager's state at that time.
        /// </summary>
        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        private readonly WallFramingManager _frameManager;


        public AdditionalStudInsertLineCalculator(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _frame = frameManager.Frame;
            _frameHost = frameManager.FrameHost;
        }


        public Line GetInsertLineAndVerticalFrameSegment(out VerticalFrameSegment vfs, AdditionalVerticalCreateData createData, FamilySymbol fs)
        {
            FramePolygon framePolygon = null;

            // Polygon building may throw; the exception is dropped and framePolygon stays null,
            // which makes GetInsertLine skip the inside-frame test instead of failing.
            try
            {
                var fup = new FramingUpdater(_frameHost, _frame) {_frameManager = _frameManager, _frame = _frame};
                framePolygon = FramePolygon.GetFramePolygon(fup);
            }
            catch
            {
            }

            // Calculate the start point
            var startPoint = GetVerticalStartPoint(createData, _frameManager);

            // Calculate the insert line
            var insertLine = GetInsertLine(startPoint, _frameManager, fs, out vfs, framePolygon);

            // vfs is null whenever GetInsertLine returned before the segment lookup; it can be
            // non-null alongside a null line if the segment's curve is not a Line.
            return insertLine;
        }


        /// <summary>
        /// The line of an added stud standing at the point: the point is first brought onto the
        /// frame's bottom outline (GetStartPointRecalculatedSuchThatItIsInsideFrameProfile), then a
        /// line bottom to top through it is cut by the host profile; through verticalSegment the
        /// segment along that line. With a frame polygon, a point outside the frame's ends gives no
        /// line (null). The symbol is not read (the line is the stud's centre line whatever its
        /// size).
        /// </summary>
        public static Line GetInsertLine(XYZ point, WallFramingManager frameManager, FamilySymbol symbol,
            out VerticalFrameSegment verticalSegment, FramePolygon framePolygon)
        {
            verticalSegment = null;
            // Null input gives null rather than an exception, and verticalSegment has already been
            // cleared.
            if (point == null || frameManager == null)
            {
                return null;
            }
            var startPoint = GetStartPointRecalculatedSuchThatItIsInsideFrameProfile(point, frameManager);
            if (startPoint == null)
            {
                return null;
            }
            // The test runs only when a polygon exists; a point outside it gives null, with
            // verticalSegment still null.
            if (framePolygon != null && !framePolygon.IsPointInFrame(startPoint, true, frameManager.DatumPlane, true))
            {
                return null;
            }
            verticalSegment = frameManager.GetAdditionalVerticalFrameSegment(frameManager.Frame, startPoint);
            // The cast yields null for any curve other than a Line, yet verticalSegment is still
            // handed back.
            return verticalSegment?.ProfileCurve?.GetCurve() as Line;
        }


        private static XYZ GetStartPointRecalculatedSuchThatItIsInsideFrameProfile(XYZ startPoint, WallFramingManager wallFramingMngr)
        {
            try
            {
                XYZ leftP;
                XYZ rightP;
                GetStartPointForAdditionalVertical(wallFramingMngr, out leftP, out rightP);

                // leftP already carries the bottom-offset lift; it is flattened onto the datum
                // plane so the distance below is measured in the plane.
                leftP = wallFramingMngr.DatumPlane.PointProjectionOnPlane(leftP);
                var intersector = new IntersectManager(wallFramingMngr.FrameHostProfile.Profile, wallFramingMngr.DatumPlane);
                double maxDist;

                var closestPoint = ProfileUtilities.GetClosestPoint(wallFramingMngr.FrameHostProfile.Profile, leftP, true);
                closestPoint = wallFramingMngr.DatumPlane.PointProjectionOnPlane(closestPoint);

                // Cast a line from the start point to determine the intersection with the frame profile
                startPoint = wallFramingMngr.DatumPlane.PointProjectionOnPlane(startPoint);
                // maxDist is the in-plane gap from the raised left point to the profile point
                // nearest it, plus a 0.01 margin; a gap of 0.25 gives 0.26. It is passed to
                // Intersect together with the cast line.
                maxDist = PointUtils.Get2DDistance(closestPoint, leftP) + 0.01;
                // The line is unbound, so hits on either side of the point along bottom-to-top are
                // returned.
                var castLine = LineUtils.NewLineUnbound(startPoint, wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop);
                var points3D = intersector.Intersect(castLine, maxDist);


                // Sort along the bottom-to-top direction (could be multiple intersections)
                IComparer<XYZ> comp = new XYZ_ByDirectionComparer(wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop);

                if (points3D != null && points3D.Count > 0)
                {
                    // The comparer orders hits by the bottom-to-top direction, and the first point
                    // after sorting is the one used as the bottom edge.
                    points3D.Sort(comp);
                    points3D = wallFramingMngr.DatumPlane.PushPointsOnPlane(points3D);
                }

                // If Intersect returned null, Any throws here and the catch keeps the flattened
                // input; an empty list also keeps it.
                if (points3D.Any())
                {
                    startPoint = points3D.First();
                    // The hit is lifted by the same bottom offset that was applied to leftP; a hit
                    // at height 0 with an offset of 0.125 ends at 0.125.
                    startPoint += wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop * wallFramingMngr.Frame.GetBottomOffset(true);
                }
            }
            catch
            {
            }

            // This runs even after a failure above, on whatever point is current; that point is
            // unprojected if the exception came before the flattening.
            startPoint = VerticalSupportStudInsertLineCalculator.ModifyStartPointForCheckingWithFramePolygon(wallFramingMngr, startPoint);
            return startPoint;
        }


        /// <summary>
        /// Wall hosts take the stud placement ends along left-to-right; other host types take the
        /// floor ends along start-to-end with no offset. Both ends are then raised by the frame's
        /// bottom offset.
        /// </summary>
        public static void GetStartPointForAdditionalVertical(WallFramingManager wallFramingMngr, out XYZ leftP, out XYZ rightP)
        {
            leftP = null;
            rightP = null;
            if (GLOBAL_STATE.FRAME_HOST_TYPE == FRAME_HOST_TYPE.WALL)
            {
                wallFramingMngr.GetStartEndPointsForVerticalStudPlacement(wallFramingMngr.Frame,
                    wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.LeftToRight, ref leftP, ref rightP);
            }
            else
            {
                wallFramingMngr.GetFloorStartEndPointsWithNoOffset(wallFramingMngr.Frame,
                    wallFramingMngr.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), out leftP, out rightP);
            }

            leftP = leftP + wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop * wallFramingMngr.Frame.GetBottomOffset(true);
            rightP = rightP + wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop * wallFramingMngr.Frame.GetBottomOffset(true);
        }


        /// <summary>
        /// The start/end lock forms use the frame ends; any other form, or a null result from that
        /// path, falls back to offsetting the first endpoint of the selected segment.
        /// </summary>
        private XYZ GetVerticalStartPoint(AdditionalVerticalCreateData createData, WallFramingManager wallFramingMngr)
        {
            XYZ startPoint = null;
            try
            {
                if (MeasureDirectionUtils.IsFromStartOrEnd(createData.Settings.LockToElementSettings.LockDirectionForm))
                {
                    startPoint = GetStartPointWhenFromStartEndOfWall(createData, wallFramingMngr, true);
                }

                if (startPoint == null)
                {
                    // The offset direction is chosen by the lock settings relative to the frame's
                    // left-to-right vector.
                    var insertDir = createData.Settings.LockToElementSettings.DirectionFromSelected.PickDirection(_frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    startPoint = wallFramingMngr.DatumPlane.OffsetPointOnLayerSurface(
                        CurveUtils.GetEndPoint(createData.StartSegment.SegmentLine, 0),
                        insertDir,
                        createData.Settings.LockToElementSettings.Offset, false, true);
                }
            }
            catch
            {
            }

            // The result is null when both paths fail or throw, and GetInsertLine then returns
            // null for it.
            return startPoint;
        }


        /// <summary>
        /// Reads the lock direction and offset from the create data; passing false for withOffset
        /// puts the point exactly on the chosen end.
        /// </summary>
        public static XYZ GetStartPointWhenFromStartEndOfWall(AdditionalVerticalCreateData createData, WallFramingManager wallFramingMngr, bool withOffset)
        {
            XYZ startPoint = null;
            try
            {
                startPoint = GetStartPointWhenFromStartEndOfWall(createData.Settings.LockToElementSettings.LockDirectionForm,
                    createData.Settings.LockToElementSettings.Offset, wallFramingMngr, withOffset);
            }
            catch
            {
            }

            return startPoint;
        }


        /// <summary>
        /// Uses the floor start/end points for every host type, unlike
        /// GetStartPointForAdditionalVertical, which uses the stud placement points for walls.
        /// </summary>
        public static XYZ GetStartPointWhenFromStartEndOfWall(MeasureDirection lockDirectionForm, double offset, WallFramingManager wallFramingMngr, bool withOffset)
        {
            XYZ startPoint = null;
            try
            {
                XYZ left, right;
                wallFramingMngr.GetFloorStartEndPointsWithNoOffset(wallFramingMngr.Frame,
                    wallFramingMngr.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), out left, out right);

                left += wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop * wallFramingMngr.Frame.GetBottomOffset(true);
                right += wallFramingMngr.Frame.CommonWallFrameInfo.FrameV.BottomToTop * wallFramingMngr.Frame.GetBottomOffset(true);

                // A zero distance leaves the point on the raised end itself.
                if (!withOffset) offset = 0;

                // With FromStart and an offset of 0.5, the raised left point moves 0.5 toward the
                // end.
                if (lockDirectionForm == MeasureDirection.FromStart)
                {
                    startPoint = wallFramingMngr.DatumPlane.OffsetPointOnLayerSurface(left, wallFramingMngr.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                        offset, false, true);
                }
                else if (lockDirectionForm == MeasureDirection.FromEnd)
                {
                    // With FromEnd, the raised right point moves by the offset back toward the
                    // start.
                    startPoint = wallFramingMngr.DatumPlane.OffsetPointOnLayerSurface(right, wallFramingMngr.Frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ(),
                        offset, false, true);
                }
                else
                {
                    // Any other direction form is measured from the start, like FromStart.
                    startPoint = wallFramingMngr.DatumPlane.OffsetPointOnLayerSurface(left, wallFramingMngr.Frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                        offset, false, true);
                }
            }
            catch
            {
            }

            return startPoint;
        }
    }
}
