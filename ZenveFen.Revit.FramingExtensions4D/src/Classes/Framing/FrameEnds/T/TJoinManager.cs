/*
 * Finds walls that meet the framed host in a T, works out where each junction falls on the frame,
 * and passes the results to the updater that builds the junction framing. FrameTTypeJoins drives
 * the flow. GetNeededTTypeJoins collects and filters the connecting walls. CalulcateTJoinsData
 * turns each wall, or each member of a cross join, into a TJoinInfo paired with any gap segment
 * already cut for it. The instance beam getters read the TJoins list to gather beam instances,
 * some filtered by facing direction. Most steps swallow exceptions, so callers get empty lists or
 * null rather than errors.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Autodesk.Revit.DB;

using ZenveFen.Geometry;

using ZenveFen.CompoundStructureExtensions.Utilities;

using ZenveFen.ElementUtils;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Split;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

using Ac.ProgressBar;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.Extentions.Calculate.Intersections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T {
  public class TJoinManager {
    /// <summary>
    /// Set only through TJoins. While it is null, every beam getter returns an empty list.
    /// </summary>
    List<TJoinInfo> _tJoins;
    public TJoinManager() { }

    public List<TJoinInfo> TJoins {
      get { return _tJoins; }
      set { _tJoins = value; }
    }

    /// <summary>
    /// Returns true only when the user cancels through the progress dialog. Normal completion and
    /// any exception both return false. Each entry is sent to the updater before the cancel check,
    /// so joins created before a cancel are kept.
    /// </summary>
    public static bool FrameTTypeJoins(Document doc, TotalFrame totalWallFrame, FramingHost frameHost, List<OrientedXYZBox> openingBoxes, HostObjectProfileInLayer currentWallProfile, List<SegmentSplitInfo> gapsInLayerAndSplits, WallFramingManager framingManager) {
      try {
        var wallsAndIntegers = GetNeededTTypeJoins(doc, frameHost, framingManager.FramingSymbols.VerticalStudSymbol.B, currentWallProfile, totalWallFrame);

        foreach (var wi in wallsAndIntegers) {
          var tjointInfoes = new List<Tuple<TJoinInfo, SegmentSplitInfo>>();
          // A cross-join entry holds several member joins. Each member is computed against its own
          // wall, and all of them go to the updater in a single batch.
          if (wi.IsCrossJoin) {
            foreach (var ss in wi.CrossJoins) {
              var connectionParams = CalulcateTJoinsData(frameHost, totalWallFrame, ss.Info.Wall, ss.Info, currentWallProfile, gapsInLayerAndSplits, framingManager);
              tjointInfoes.Add(connectionParams);
            }
          }
          else {
            // CalulcateTJoinsData may return null, and that null tuple is still added to the
            // batch.
            var connectionParams = CalulcateTJoinsData(frameHost, totalWallFrame, wi.Wall, wi, currentWallProfile, gapsInLayerAndSplits, framingManager);
            tjointInfoes.Add(connectionParams);
          }

          TJoinUpdater.CreateUpdateTJoin(frameHost, doc, totalWallFrame, tjointInfoes, frameHost.ParentHost.Level(), openingBoxes, currentWallProfile);

          if (Progress.IsShown) {
            if (Progress.WasTerminatedByUser) {
              return true;
            }
          }
        }
      }
      catch {

      }

      return false;
    }


    /// <summary>
    /// Only a Wall parent host yields joins; any other host gets an empty list.
    /// </summary>
    public static List<WallAndInteger> GetNeededTTypeJoins(
      Document doc, FramingHost frameHost, double verticalStudB,
      HostObjectProfileInLayer currentWallProfile, TotalFrame totalWallFrame) {
      var wallsAndIntegers = new List<WallAndInteger>();

      if (frameHost.ParentHost is Wall) {
        wallsAndIntegers = WallConnectionUtilities.GetTTypeConnectionsFromWall(doc, frameHost.ParentHost as Wall, verticalStudB);

        // When framing a Part, an entry is kept only if this test passes. The vector from the
        // frame's left end to its projection on the connecting wall's core plane must match
        // LeftToRight. The vector from the right end to its projection must match the negated
        // LeftToRight.
        if (frameHost.DirectFrameHost is Part) {
          // An exception stops the filter early. Entries at lower indices that were not yet
          // checked stay in the list.
          try {
            // The loop runs backwards so that RemoveAt does not shift entries that have not been
            // visited yet.
            for (int i = wallsAndIntegers.Count - 1; i >= 0; i--) {
              var wallAndInteger = wallsAndIntegers[i];

              var tw = HostObjectProfileUtilities.GetCoreLayer(wallAndInteger._wall0, false, false);
              var pl = PlaneUtils.NewPlane(HostObjectUtilities.GetHostObjectNormal(wallAndInteger._wall0), CurveUtils.GetEndPoint(tw.CenterCurve, 0));

              var sp = totalWallFrame.GetLeftEndFrameSegment().ProfileCurve.GetStartPoint();
              var ep = totalWallFrame.GetRightEndFrameSegment().ProfileCurve.GetStartPoint();

              var pl1 = ProjectionUtils.PointProjectionOnPlane(pl, sp);
              var pl2 = ProjectionUtils.PointProjectionOnPlane(pl, ep);


              var v1 = VectorUtils.GetVector(sp, pl1);
              var v2 = VectorUtils.GetVector(ep, pl2);

              bool dirIsGood = v1.IsVectorsEqual(frameHost.Fv.LeftToRight) &&
                v2.IsVectorsEqual(frameHost.Fv.LeftToRight.Negate());

              if (!dirIsGood) {
                wallsAndIntegers.RemoveAt(i);
              }
            }
          }
          catch {

          }
        }


        // Cross joins are merged only after filtering, so they are built from the surviving
        // entries alone.
        wallsAndIntegers = WallConnectionUtilities.CombineCrossTTypeJoins(wallsAndIntegers);
      }

      return wallsAndIntegers;
    }


    /// <summary>
    /// Returns null when no frame plane is found or when any step throws.
    /// </summary>
    public static Tuple<TJoinInfo, SegmentSplitInfo> CalulcateTJoinsData(FramingHost framingHost, TotalFrame totalWallFrame,
      Wall connectingWall, WallAndInteger wai, HostObjectProfileInLayer currentWallProfile,
      List<SegmentSplitInfo> gapsInLayerAndSplits, WallFramingManager framingManager) {
      try {
        Plane framePlane = null;

        SegmentSplitInfo tjoinerCutAsGapInLayerSegment = null;

        // Gap-in-layer splits are matched to this wall by comparing their TJoinner setting with
        // the wall's UniqueId.
        var tjoinGaps = gapsInLayerAndSplits.FindAll(x => x.SplitReason == SplitReasons.GapInLayer && x.GetSetting(SettingsConstants.TJoinnerUID) == connectingWall.UniqueId);

        // An existing gap split takes priority and supplies the plane. If several splits match,
        // the first one is used.
        if (tjoinGaps.Count > 0) {
          tjoinerCutAsGapInLayerSegment = tjoinGaps[0];
          framePlane = tjoinerCutAsGapInLayerSegment.SplitPlane.FramePlane;
        }
        else if (FramingUpdater.AllowTJoin(totalWallFrame, tjoinGaps, wai, framingManager)) {
          var tw = HostObjectProfileUtilities.GetCoreLayer(connectingWall, false, false);
          framePlane = PlaneUtils.NewPlane(HostObjectUtilities.GetHostObjectNormal(connectingWall), CurveUtils.GetEndPoint(tw.CenterCurve, 0));
        }

        if (framePlane != null) {
          // The host location curve is first intersected with the plane. The point is then refined
          // using the current layer curve and its height.
          XYZ tPoint = IntersectionUtils.CurvePlaneIntersection(framingHost.ParentHost.GetLocationCurveCurve(), framePlane, true);
          double tHeight;

          var pw = currentWallProfile.GetCurrentLayerCurve(out tHeight);
          tPoint = TotalFrameUtils.GetTIntersectionPoint(framingHost, connectingWall, wai, tPoint, pw, tHeight);

          // AddTJoin registers the join on the frame itself. Its connection config is copied from
          // the default wall frame settings.
          var tjoin = totalWallFrame.AddTJoin(framingHost, connectingWall, tPoint, wai, currentWallProfile);
          tjoin.ConnectionConfig = totalWallFrame.GetDefaultFrameInfo().DefaultWallFrame.TConnectionConfig;

          // The second item is null whenever the plane came from the AllowTJoin branch.
          return new Tuple<TJoinInfo, SegmentSplitInfo>(tjoin, tjoinerCutAsGapInLayerSegment);
        }
      }
      catch {

      }

      return null;
    }


    /// <summary>
    /// Joins without a center segment, profile curve or beam manager are skipped. An exception
    /// inside one join skips only that join.
    /// </summary>
    public List<FamilyInstance> GetAllBeams(Document doc) {
      List<FamilyInstance> beams = new List<FamilyInstance>();

      try {
        if (_tJoins != null) {
          foreach (var tJoinInfo in _tJoins) {
            if (tJoinInfo.CenterSegment != null && tJoinInfo.CenterSegment.ProfileCurve != null &&
                tJoinInfo.CenterSegment.ProfileCurve.FramingBeamsMngr != null) {
              try {
                beams.AddRange(tJoinInfo.CenterSegment.GetAllBeams(doc));
              }
              catch {

              }
            }
          }
        }
      }
      catch {

      }

      return beams;
    }

    /// <summary>
    /// Keeps beams whose FacingOrientation matches frameStartToEndDir under IsVectorsEqualAnySide.
    /// An exception ends collection and returns what was gathered so far.
    /// </summary>
    public List<FamilyInstance> GetAllVerticalBeams(Document doc, XYZ frameStartToEndDir) {
      List<FamilyInstance> beams = new List<FamilyInstance>();

      try {
        if (_tJoins != null) {
          foreach (var tJoinInfo in _tJoins) {
            if (tJoinInfo.CenterSegment?.ProfileCurve?.FramingBeamsMngr != null) {
              beams.AddRange(tJoinInfo.CenterSegment.GetAllBeams(doc).Where(x => x.FacingOrientation.IsVectorsEqualAnySide(frameStartToEndDir)).ToList());
            }
          }
        }
      }
      catch {

      }

      return beams;
    }

    /// <summary>
    /// Same as the vertical getter, but beams are matched against frameBottomToTopDir.
    /// </summary>
    public List<FamilyInstance> GetAllHorizontalBeams(Document doc, XYZ frameBottomToTopDir) {
      List<FamilyInstance> beams = new List<FamilyInstance>();

      try {
        if (_tJoins != null) {
          foreach (var tJoinInfo in _tJoins) {
            if (tJoinInfo.CenterSegment != null && tJoinInfo.CenterSegment.ProfileCurve != null &&
                tJoinInfo.CenterSegment.ProfileCurve.FramingBeamsMngr != null) {
              beams.AddRange(tJoinInfo.CenterSegment.GetAllBeams(doc).Where(x => x.FacingOrientation.IsVectorsEqualAnySide(frameBottomToTopDir)).ToList());
            }
          }
        }
      }
      catch {

      }

      return beams;
    }
  }
}
