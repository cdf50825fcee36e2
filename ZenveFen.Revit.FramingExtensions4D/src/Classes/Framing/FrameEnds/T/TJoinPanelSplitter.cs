/*
 * Lengthens the top and bottom plates of this wall's frame into a T-connection at its core start
 * or end, and splits the plates of the frame of the wall it meets there (_wall1). ExtendToAndSplit
 * runs ExtendTop for both core ends before it runs ExtendBottom for both. Each extend method finds
 * _wall1's frame in the layer that matches this profile's layer. It then sets a split description
 * for that frame's plates, lengthens this frame's plate beams by the crossing plate height
 * corrected for the wall angle, and has a FramingUpdater rebuild the crossing frame. Every step
 * sits in an empty catch, so a failure at one end does not stop the others.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;

using ZenveFen.ElementUtils;
using ZenveFen.Geometry;

using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    public class TJoinPanelSplitter
    {
        /// <summary>
        /// Frame of the wall being extended. It supplies the beams to lengthen, the split offset
        /// and the FramePanels setting that gates all work.
        /// </summary>
        TotalFrame TotalWallFrame { get; set; }
        /// <summary>
        /// Core start and end points, with the join info and the 90-degree flags for each end.
        /// </summary>
        CoreConnectionInfo ConnectionInfo { get; set; }
        /// <summary>
        /// Layer profile of the extended wall. NeededLayer selects the matching layer in the
        /// crossing wall, and ProfilePlane becomes the split plane.
        /// </summary>
        HostObjectProfileInLayer CurrentWallProfile { get; set; }

        public TJoinPanelSplitter(TotalFrame totalFrame, CoreConnectionInfo connectionInfo, HostObjectProfileInLayer wallsProfile)
        {
            TotalWallFrame = totalFrame;
            ConnectionInfo = connectionInfo;
            CurrentWallProfile = wallsProfile;
        }

        /// <summary>
        /// Does nothing when this frame is set to frame panels. Both top extensions run before
        /// either bottom extension, so the bottom splits see crossing frames already rebuilt by the
        /// top pass. Each end is handled only if its own 90-degree flag is set.
        /// </summary>
        public void ExtendToAndSplit()
        {
            try
            {
                if (!TotalWallFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels)
                {
                    if (ConnectionInfo.IsCoreStart90DegreeConnection)
                    {
                        ExtendTop(ConnectionInfo.CoreStartInfo, ConnectionInfo.CoreStart);
                    }
                    if (ConnectionInfo.IsCoreEnd90DegreeConnection)
                    {
                        ExtendTop(ConnectionInfo.CoreEndInfo, ConnectionInfo.CoreEnd);
                    }
                    if (ConnectionInfo.IsCoreStart90DegreeConnection)
                    {
                        ExtendBottom(ConnectionInfo.CoreStartInfo, ConnectionInfo.CoreStart);
                    }
                    if(ConnectionInfo.IsCoreEnd90DegreeConnection)
                    {
                        ExtendBottom(ConnectionInfo.CoreEndInfo, ConnectionInfo.CoreEnd);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Runs only for a Join connection where _wall0 has an F-type join and _wall1 a T join, and
        /// when this frame passes ValidateForExtendingTop. The crossing frame must also validate,
        /// must not frame panels, and must pass IsConnectedFrameSplittable.
        /// </summary>
        void ExtendTop(WallJoinInfo connectionInfo, XYZ coreEndPoint)
        {
            try
            {
                if (connectionInfo != null &&
                    connectionInfo._connectionType == Extentions.BID.WallJoins.Enums.WallConnectionType.Join &&
                    WallJoinTypeUtils.IsFJoin(connectionInfo._wall0JoinType) &&
                    connectionInfo._wall1JoinType == WallJoinType.T &&
                    TopBottomExtender.ValidateForExtendingTop(TotalWallFrame, 1))
                {
                    // Reads _wall1's profile in the same layer as this wall. The crossing frame is
                    // then the TotalFrame on _wall1 whose LayerInfo LayerComparer finds equal to
                    // that layer.
                    var currentLayerInfo = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo._wall1, CurrentWallProfile.NeededLayer, null);
                    var intersectingLayer = currentLayerInfo.GetCurrentLayer();
                    if (intersectingLayer != null)
                    {
                        Document doc = connectionInfo._wall1.Document;
                        var joinedWall1Frames = TotalFrameUtils.GetTotalFramesFromElement(connectionInfo._wall1);
                        var currentFrame = joinedWall1Frames?.Find(x => Frame.Layers.LayerComparer.IsEqual(doc, x.LayerInfo, intersectingLayer));

                        if (currentFrame != null && TopBottomExtender.ValidateForExtendingTop(currentFrame, 1) && !currentFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels && TopBottomExtender.ValidateForExtendingTop(TotalWallFrame, currentFrame) && IsConnectedFrameSplittable(currentFrame))
                        {
                            string lenghtenEndCurrent;
                            var lastTopSegment = currentFrame.GetTopPlateSegments().Last();
                            if (lastTopSegment != null)
                            {
                                // The split is placed on this wall's profile plane, offset by this
                                // frame's top plate height, on plate row 0.
                                var splitInfo = new SegmentSplitInfo
                                {
                                    SplitPlateType = SplitPlateTypes.OneWithNumber,
                                    SplitPlane = CurrentWallProfile.ProfilePlane,
                                    SplitOffset = PlateFrameExtensionUtils.GetTop_Plate_h(TotalWallFrame)
                                };
                                splitInfo.Settings.Add(SettingsConstants.PlateRowNumber, 0);
                                // The UID of _wall0 is stored with the split, so the split is tied
                                // to this joining wall.
                                splitInfo.Settings.Add(SettingsConstants.TJoinnerUID, connectionInfo._wall0.UniqueId);
                                splitInfo.Settings.Add(SettingsConstants.SplitTop, true);
                                // Also asks for a bottom split when the bottom extension will be
                                // valid for the same pair of frames, so one rebuild covers both
                                // plates.
                                splitInfo.Settings.Add(SettingsConstants.SplitBottom, TopBottomExtender.ValidateForExtendingBottom(TotalWallFrame, currentFrame));

                                // Also returns, through lenghtenEndCurrent, the name of the
                                // parameter for the beam end to lengthen at coreEndPoint.
                                var extendedBeams = GetBeamsForExtendingTop(TotalWallFrame, doc, out lenghtenEndCurrent, coreEndPoint);

                                // Takes the smallest angle between _wall0's location-curve
                                // direction and _wall1's normal, which is 0 when the walls meet
                                // square.
                                var angle = AngleUtils.GetMinAngle(
                                    VectorUtils.GetVectorOfCurve(LocationUtils.GetLocationCurveCurve(connectionInfo._wall0)),
                                    HostObjectUtilities.GetHostObjectNormal(connectionInfo._wall1)
                                    );

                                // Dividing by the cosine stretches the distance for skewed walls.
                                // For a crossing top plate height of 0.1, an angle of 0 gives 0.1
                                // and an angle of 60 degrees gives 0.2.
                                double ExtendDistance = PlateFrameExtensionUtils.GetTop_Plate_h(currentFrame) / Math.Cos(angle);

                                Action<Element> action = x =>
                                {
                                    ParameterUtils.SetParameterValue(x, lenghtenEndCurrent, ExtendDistance);
                                };

                               
                                // The length is set once before the crossing frame is rebuilt, so
                                // the update sees the lengthened beams.
                                extendedBeams.ForEach(x => FramingParameterUtils.SetParameterValue(x, lenghtenEndCurrent, ExtendDistance));

                                var framingUpdater = new FramingUpdater(connectionInfo._wall1.Document,
                                                                    new FramingHost(connectionInfo._wall1),
                                                                    intersectingLayer,
                                                                    currentFrame.GetConfigurationType());

                                // Rebuilding the crossing frame with splitInfo cuts its plates at
                                // the split plane.
                                framingUpdater.UpdateFrame(currentFrame, false, splitInfo, false);
                                // The length is applied again after the update, once before and
                                // once after regeneration, so the value set after the regenerate
                                // is the one that stays.
                                extendedBeams.ForEach(action);
                                DocumentRefreshUtils.RegenerateDocument(extendedBeams[0].Document);
                                extendedBeams.ForEach(action);
                            }
                        }
                    }
                }
            }
            catch
            { }
        }//ExtendTop

        /// <summary>
        /// Returns false only when either of the first two side segments has a V-type join. A null
        /// frame, null SideSegments or any exception while reading them gives true.
        /// </summary>
        bool IsConnectedFrameSplittable(TotalFrame connectingFrame)
        {
            try
            {
                if (connectingFrame != null && connectingFrame.SideSegments != null)
                {
                    if (!WallJoinTypeUtils.IsVJoin(connectingFrame.SideSegments[0].JoinType) &&
                        !WallJoinTypeUtils.IsVJoin(connectingFrame.SideSegments[1].JoinType))
                    {
                        return true;
                    }
                    else return false;
                }
            }
            catch
            { }

            return true;
        }

        /// <summary>
        /// Mirrors ExtendTop for the bottom plates with the bottom validators and bottom plate
        /// heights. It does not look up a last plate segment, and it reapplies the length only
        /// once, after regeneration.
        /// </summary>
        void ExtendBottom(WallJoinInfo connectionInfo, XYZ coreEndPoint)
        {
            try
            {
                if (connectionInfo != null &&
                    connectionInfo._connectionType == Extentions.BID.WallJoins.Enums.WallConnectionType.Join &&
                    WallJoinTypeUtils.IsFJoin(connectionInfo._wall0JoinType) &&
                    connectionInfo._wall1JoinType == WallJoinType.T &&
                    TopBottomExtender.ValidateForExtendingBottom(TotalWallFrame, 1))
                {
                    var currentLayerInfo = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo._wall1, CurrentWallProfile.NeededLayer, null);
                    var intersectingLayer = currentLayerInfo.GetCurrentLayer();
                    if (intersectingLayer != null)
                    {
                        Document doc = connectionInfo._wall1.Document;
                        var joinedWall1Frames = TotalFrameUtils.GetTotalFramesFromElement(connectionInfo._wall1);
                        var currentFrame = joinedWall1Frames?.Find(x => Frame.Layers.LayerComparer.IsEqual(doc, x.LayerInfo, intersectingLayer));

                        if (currentFrame != null && TopBottomExtender.ValidateForExtendingBottom(currentFrame, 1) && !currentFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels && TopBottomExtender.ValidateForExtendingBottom(TotalWallFrame, currentFrame) && IsConnectedFrameSplittable(currentFrame))
                        {
                            string lenghtenEndCurrent;
                            var splitInfo = new SegmentSplitInfo
                            {
                                SplitPlateType = SplitPlateTypes.OneWithNumber,
                                SplitPlane = CurrentWallProfile.ProfilePlane,
                                SplitOffset = PlateFrameExtensionUtils.GetBottom_Plate_h(TotalWallFrame)
                            };
                            splitInfo.Settings.Add(SettingsConstants.PlateRowNumber, 0);
                            splitInfo.Settings.Add(SettingsConstants.TJoinnerUID, connectionInfo._wall0.UniqueId);
                            // A top split is also requested when the top extension is valid for
                            // the same pair, just as ExtendTop asks for the bottom.
                            splitInfo.Settings.Add(SettingsConstants.SplitTop, TopBottomExtender.ValidateForExtendingTop(TotalWallFrame, currentFrame));
                            splitInfo.Settings.Add(SettingsConstants.SplitBottom, true);

                            var extendedBeams = GetBeamsForExtendingBottom(TotalWallFrame, doc, out lenghtenEndCurrent, coreEndPoint);
                            var angle = AngleUtils.GetMinAngle(
                                VectorUtils.GetVectorOfCurve(LocationUtils.GetLocationCurveCurve(connectionInfo._wall0)),
                                HostObjectUtilities.GetHostObjectNormal(connectionInfo._wall1)
                                );

                            // This uses the bottom plate height of the crossing frame, as this
                            // is the bottom extension.
                            double ExtendDistance = PlateFrameExtensionUtils.GetBottom_Plate_h(currentFrame) / Math.Cos(angle);

                            Action<Element> action = x =>
                            {
                                ParameterUtils.SetParameterValue(x, lenghtenEndCurrent, ExtendDistance);
                            };

                            
                            extendedBeams.ForEach(x => FramingParameterUtils.SetParameterValue(x, lenghtenEndCurrent, ExtendDistance));

                            var framingUpdater = new FramingUpdater(connectionInfo._wall1.Document,
                                                                new FramingHost(connectionInfo._wall1),
                                                                intersectingLayer,
                                                                currentFrame.GetConfigurationType());

                            framingUpdater.UpdateFrame(currentFrame, false, splitInfo, false);
                            // Regenerates the document so the rebuilt crossing frame is current
                            // before the final length is written.
                            DocumentRefreshUtils.RegenerateDocument(extendedBeams[0].Document);
                            extendedBeams.ForEach(action);
                        }
                    }
                }
            }
            catch
            { }
        }//ExtendBottom

        /// <summary>
        /// Uses the beam list of the first entry TopBottomExtender returns for this core end. If
        /// anything throws, the result is an empty list and an empty parameter name.
        /// </summary>
        List<FamilyInstance> GetBeamsForExtendingTop(TotalFrame currentFrame, Document doc, out string lengthenEnd, XYZ coreEndPoint)
        {
            try
            {
                return TopBottomExtender.GetBeamsForExtendingTop(currentFrame, doc, out lengthenEnd, coreEndPoint).FirstOrDefault().Item2;
            }
            catch
            { }
            lengthenEnd = string.Empty;
            return new List<FamilyInstance>();
        }//GetBeamsForExtendingTop

        /// <summary>
        /// Bottom counterpart of GetBeamsForExtendingTop with the same fallback: an empty list and
        /// an empty parameter name when an exception is caught.
        /// </summary>
        List<FamilyInstance> GetBeamsForExtendingBottom(TotalFrame currentFrame, Document doc, out string lengthenEnd, XYZ coreEndPoint)
        {
            try
            {
                return TopBottomExtender.GetBeamsForExtendingBottom(currentFrame, doc, out lengthenEnd, coreEndPoint).FirstOrDefault().Item2;
            }
            catch
            { }
            lengthenEnd = string.Empty;
            return new List<FamilyInstance>();
        }//GetBeamsForExtendingBottom
    }//TJoinPanelSplitter
}
