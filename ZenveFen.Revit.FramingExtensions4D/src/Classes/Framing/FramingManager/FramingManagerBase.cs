/*
 * Holds the host, the compound-structure layer and the TotalFrame for one framing run. It lazily
 * derives and caches the host's profile in that layer, the profile's datum plane, the layer width
 * and the host level. The profile is built from FrameHost, FrameLayer and settings read from
 * Frame, so Frame must be assigned before FrameHostProfile, DatumPlane, CurrentLayerWidth or
 * GetProfileBottomCenterPoint is used. Cached values are not reset when FrameHost, FrameLayer or
 * Frame change.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using ZenveFen.Geometry;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingManager
{
    public class FramingManagerBase
    {
        public FrameInfo TmpFrame { get; set; }
        private CompoundStructureLayerInfo _frameLayer;
        private FramingHost _frameHost;

        private TotalFrame _totalFrame;

        private HostObjectProfileInLayer _wallsProfile;
        private FrameDatumPlane _datumPlane;
        private Level _frameHostLevel;
        private double _currentLayerWidth;
        public bool ProfileTopCenterPointIsLocked;

        public FramingManagerBase(FramingHost frameHost, CompoundStructureLayerInfo layer)
        {
            // Writes a static shared value, so the most recently constructed manager sets the
            // current host for FramingSymbolUtils.
            FramingSymbolUtils.CurrentFrameHost = frameHost.DirectFrameHost;

            // A null layer falls back to the parent host's core layer; if that is also null,
            // FrameLayer stays null.
            if (layer == null)
            {
                CompoundStructureLayerInfo coreLayer = HostObjectProfileUtilities.GetCoreLayer(frameHost.ParentHost);
                if (coreLayer != null)
                    layer = coreLayer;
            }

            _frameLayer = layer;
            _frameHost = frameHost;
        }

        public FrameDatumPlane DatumPlane
        {
            get
            {
                // Falls back to the plane of the profile, which may first build and cache the
                // profile itself.
                if (_datumPlane == null)
                    _datumPlane = FrameHostProfile.ProfilePlane;

                return _datumPlane;
            }
            set { _datumPlane = value; }
        }

        public HostObjectProfileInLayer FrameHostProfile
        {
            get
            {
                if (_wallsProfile == null)
                    _wallsProfile = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(FrameHost, FrameLayer,
                        Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile, Frame.GetOffsetInfo());

                return _wallsProfile;
            }
            set { _wallsProfile = value; }
        }

        public double CurrentLayerWidth
        {
            get
            {
                // Zero marks the width as not yet computed, so a layer whose width really is 0 is
                // recomputed on every read. Assigning FrameHostProfile does not clear this cached
                // width.
                if (_currentLayerWidth.IsDoublesEqual(0))
                    _currentLayerWidth = FrameHostProfile.GetCurrentLayerWidth();

                return _currentLayerWidth;
            }
        }

        public FramingHost FrameHost
        {
            get { return _frameHost; }
            set { _frameHost = value; }
        }

        public TotalFrame Frame
        {
            get { return _totalFrame; }
            set { _totalFrame = value; }
        }

        public CompoundStructureLayerInfo FrameLayer
        {
            get { return _frameLayer; }
            set { _frameLayer = value; }
        }

        public Level FrameHostLevel
        {
            get
            {
                if (_frameHostLevel == null)
                    FrameHostLevel = LevelUtils.GetLevel(FrameHost.DirectFrameHost);

                return _frameHostLevel;
            }
            set { _frameHostLevel = value; }
        }

        public XYZ GetProfileBottomCenterPoint()
        {
            XYZ point = null;

            try
            {
                // Takes the lowest profile entry and returns whichever end of its curve has the
                // smaller Z. When both ends have equal Z, the second end (index 1) is returned.
                // Example: ends at Z 0 and Z 3 give the Z 0 end.
                KeyValuePair<double, Tuple<Curve, List<XYZ>>> frameSegmentsByZ = WallsProfileManager.GetMinZProfilePoints(FrameHostProfile.Profile);
                List<XYZ> pointsList = frameSegmentsByZ.Value.Item2;

                if (CurveUtils.GetEndPoint(frameSegmentsByZ.Value.Item1, 0).Z <
                    CurveUtils.GetEndPoint(frameSegmentsByZ.Value.Item1, 1).Z)
                {
                    return CurveUtils.GetEndPoint(frameSegmentsByZ.Value.Item1, 0);
                }

                return CurveUtils.GetEndPoint(frameSegmentsByZ.Value.Item1, 1);
            }
            catch
            {
            }

            // Reached only when something in the try throws, so the caller gets null instead of a
            // point.
            return point;
        }
    }
}
