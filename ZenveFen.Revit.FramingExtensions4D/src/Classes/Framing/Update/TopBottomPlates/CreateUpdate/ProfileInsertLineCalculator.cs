/*
 * Works out the insert lines that bottom plates follow along wall profile segments. The static
 * helpers extend a straight insert line so that its ends land on the segment's end planes. They
 * also ask a custom join analyzer for the pass-through distance to the last connectable element
 * and for that element's flange. BottomProfileInsertLineCalculator reads the frame, profile plane,
 * bottom offset and frame vectors from a framing manager once, at construction. For each segment
 * it then projects the line onto the profile plane, raises it, optionally raises it again by the
 * pitch-corrected pass-through distance, and lengthens it to the end planes.
 */
using System;

using Autodesk.Revit.DB;

using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Utilities;

using static ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrameExtensionMethods;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate {
  public static class ProfileInsertLineCalculator {
    public static Curve LengthenToPlanes(Curve insertCurve, ProfileSegment segment)
      => LengthenToPlanes(insertCurve, segment?.LeftLengthen, segment?.RightLengthen);

    public static Curve LengthenToPlanes(Curve insertCurve, HorizontalFrameSegment segment)
      => LengthenToPlanes(insertCurve, segment?.LeftLengthen, segment?.RightLengthen);

    public static Curve LengthenToPlanes(Curve insertCurve, HorizontalFrameSegment segment, XYZ startOrigin, XYZ endOrigin)
      => LengthenToPlanes(insertCurve, segment?.LeftLengthen, segment?.RightLengthen, startOrigin, endOrigin);

    /// <summary>
    /// Arcs, and lines with no lengthen data on either end, come back unchanged. Both intersections
    /// are taken on the same unbound clone of the input, so doing the right end first does not move
    /// the left intersection. The right step keeps end point 0 and the left step keeps the new end
    /// point 1, so the result runs from the left hit to the right hit. An exception keeps whatever
    /// insertCurve held at that moment, so a right-only extension survives if the left step throws.
    /// </summary>
    public static Curve LengthenToPlanes(
      Curve insertCurve, EndLengthen leftLengthen, EndLengthen rightLengthen
    ) {
      try {
        if(insertCurve is Arc) return insertCurve;
        if(leftLengthen == null && rightLengthen == null) return insertCurve;
        // Cloning keeps MakeUnbound from altering the caller's curve, and the unbound copy can
        // meet planes that lie beyond its current ends.
        Curve unboundInsert = insertCurve.Clone();
        unboundInsert.MakeUnbound();
        if(rightLengthen?.Plane != null) {
          // A null hit, such as from a plane parallel to the line, leaves that end as it is.
          XYZ rightIntersect = unboundInsert.CurvePlaneIntersection(rightLengthen.Plane, true);
          if(rightIntersect != null) insertCurve = LineUtils.NewLineBound(insertCurve.GetEndPoint(0), rightIntersect);
        }

        if(leftLengthen?.Plane != null) {
          XYZ leftIntersect = unboundInsert.CurvePlaneIntersection(leftLengthen.Plane, true);
          if(leftIntersect != null) insertCurve = LineUtils.NewLineBound(leftIntersect, insertCurve.GetEndPoint(1));
        }
      } catch {
        // ignored
      }

      return insertCurve;
    }

    /// <summary>
    /// Uses only the normals of the lengthen planes: the right plane is rebuilt through endOrigin
    /// and the left plane through startOrigin, so each end stops at the given origin rather than at
    /// the stored plane's position.
    /// </summary>
    public static Curve LengthenToPlanes(
      Curve insertCurve, EndLengthen leftLengthen, EndLengthen rightLengthen, XYZ startOrigin, XYZ endOrigin
    ) {
      try {
        if(insertCurve is Arc) return insertCurve;
        if(leftLengthen == null && rightLengthen == null) return insertCurve;
        Curve unboundInsert = insertCurve.Clone();
        unboundInsert.MakeUnbound();
        if(rightLengthen?.Plane != null) {
          XYZ rightIntersect = unboundInsert.CurvePlaneIntersection(Plane.CreateByNormalAndOrigin(rightLengthen.Plane.Normal, endOrigin), true);
          if(rightIntersect != null) insertCurve = LineUtils.NewLineBound(insertCurve.GetEndPoint(0), rightIntersect);
        }

        if(leftLengthen?.Plane != null) {
          XYZ leftIntersect = unboundInsert.CurvePlaneIntersection(Plane.CreateByNormalAndOrigin(leftLengthen.Plane.Normal, startOrigin), true);
          if(leftIntersect != null) insertCurve = LineUtils.NewLineBound(leftIntersect, insertCurve.GetEndPoint(1));
        }
      } catch {
        // ignored
      }

      return insertCurve;
    }

    public static double GetToLastConnectableMidPoint(
      TotalFrame frame, Document doc, CustomConnectionBase block
    ) {
      double flangeOfElementThatStopsPassThrough = 0;
      return GetToLastConnectableMidPoint(frame, doc, block, out flangeOfElementThatStopsPassThrough);
    }

    public static double GetLastConnectableElementFlange(
      TotalFrame frame, Document doc, CustomConnectionBase block
    ) {
      double flangeOfElementThatStopsPassThrough = 0;
      GetToLastConnectableMidPoint(frame, doc, block, out flangeOfElementThatStopsPassThrough);
      return flangeOfElementThatStopsPassThrough;
    }

    /// <summary>
    /// Builds the analyzer from the block, the frame's current layer width and the document, and
    /// measures from the join end in the BasisX/BasisY frame; the element count is discarded. Any
    /// exception yields 0 for both the distance and the flange.
    /// </summary>
    private static double GetToLastConnectableMidPoint(
      TotalFrame frame, Document doc, CustomConnectionBase block, out double flangeOfElementThatStopsPassThrough
    ) {
      flangeOfElementThatStopsPassThrough = 0;
      try {
        var dimAn = new CustomJoinDimensionAnalyzer(block, frame.GetCurrentLayerWidth(), doc);
        int elemCount = 0;
        return dimAn.GetPassThroughFromJoinEnd(XYZ.BasisX, XYZ.BasisY, out flangeOfElementThatStopsPassThrough, out elemCount);
      } catch {
        // ignored
      }

      return 0;
    }
  }

  /// <summary>
  /// Instance state is fixed at construction, so one calculator serves every bottom segment of a
  /// single framing manager.
  /// </summary>
  public class BottomProfileInsertLineCalculator {
    private FrameVectors _fv;
    private Func<string, ProfileNode> _bottomNodeSearch;
    private readonly FrameDatumPlane _profilePlane;
    private readonly TotalFrame _frame;
    private readonly double _bottomOffset;
    private readonly WallFramingManager _frameManager;

    public BottomProfileInsertLineCalculator(WallFramingManager frameManager, double bottomOffset = 0) {
      _frameManager = frameManager;
      _frame = frameManager.Frame;
      _profilePlane = frameManager.FrameHostProfile.ProfilePlane;
      // Reads the frame's own bottom offset, not the constructor argument.
      _bottomOffset = _frame.GetBottomOffset(true);
      _fv = frameManager.FrameHost.Fv;
    }

    /// <summary>
    /// zOffset is the per-segment bottom plate offset and takes into account whether the bottom
    /// plate rotates by slope.
    /// </summary>
    public Curve GetBottomSegmentInsertCurve2(ProfileSegment segment, PlateInsertLineType insertLineType) {
      var upVector = _profilePlane.BottomToTop;

      //Если установлены пользовательские размеры нижней обвязки для сегмента, то берем для него свое значение
      double zOffset = WallFramingManager.GetBottomPlateAppliedOffset(
                                                                      segment, _bottomOffset,
                                                                      _frame.IsBottomRotateBySlope(segment)
                                                                     );


      // Arc segments are only pushed up by zOffset; they get no pass-through rise and no
      // lengthening.
      if(segment.ProfileCurve.GetCurve() is Arc) return segment.ProfileCurve.GetCurvePushed(upVector, zOffset);

      XYZ startPoint, endPoint;
      // Left-side segments are anchored at the profile start and reach forward by segment.Length;
      // other segments are anchored at the end and reach back. For example, with length 3.0 on the
      // left side, the end point is the start plus 3.0 times the curve direction, and both points
      // are then pushed onto the profile plane.
      if(segment.Side == Revit.FramingExtensions4D.Frame.FrameSide.Left) {
        startPoint = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint());
        endPoint = _profilePlane.PushPointsOnPlane(
                                                   segment.ProfileCurve.GetStartPoint() + segment.ProfileCurve.GetLine().GetVectorOfCurve() * segment.Length
                                                  );
      } else {
        endPoint = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint());
        startPoint = _profilePlane.PushPointsOnPlane(
                                                     segment.ProfileCurve.GetEndPoint() + segment.ProfileCurve.GetLine().GetVectorOfCurve().Negate() *
                                                     segment.Length
                                                    );
      }

      startPoint += upVector * zOffset;
      endPoint += upVector * zOffset;

      // With a midPoint of 0.1 and a pitch whose cosine is 0.866, dH comes to about 0.1155. This
      // keeps the vertical rise in step with a distance measured along the sloped plate.
      if(insertLineType == PlateInsertLineType.LastConnectableBeamCenter) {
        var block = segment.GetSegmentPlateSetting(_frame, StudType.BottomStud)?.Block;
        // If the segment has no bottom stud setting, the block is null; any resulting exception
        // makes the distance 0, so the line is not raised.
        double midPoint = ProfileInsertLineCalculator.GetToLastConnectableMidPoint(_frame, _frameManager.FrameHost.Document, block);

        midPoint = BeamCreator.RecalculateBIfNotRotateBySlope(_frame.IsBottomRotateBySlope(segment), _fv, segment, midPoint);
        double pitch = segment.Pitch;
        double dH = midPoint / DoubleUtilities.SafeCos(pitch);
        startPoint += upVector * dH;
        endPoint += upVector * dH;
      }

      var line = LineUtils.NewLineBound(startPoint, endPoint);
      // Extends the bounded line to the segment's left and right lengthen planes when they are
      // set.
      line = ProfileInsertLineCalculator.LengthenToPlanes(line, segment) as Line;
      return line;
    }

    /// <summary>
    /// Returns the analyzer's custom dimension for the block of the segment's bottom stud setting,
    /// or 0 if anything throws.
    /// </summary>
    public static double GetBlockHeight(
      TotalFrame frame, Document doc, ProfileSegment blockSegment,
      bool takeRealSizeNotRecalculated = true
    ) {
      try {
        var block = blockSegment.GetSegmentPlateSetting(frame, StudType.BottomStud)?.Block;
        var dimAn = new CustomJoinDimensionAnalyzer(block, frame.GetCurrentLayerWidth(), doc);
        return dimAn.GetCustomDimension(XYZ.BasisX, XYZ.BasisY, false);
      } catch {
        // ignored
      }

      return 0;
    }

    /// <summary>
    /// Resolves the segment's bottom stud block and hands it to the shared flange lookup, which
    /// returns 0 when the analysis throws.
    /// </summary>
    public static double GetLastConnectableElementFlange(
      TotalFrame frame, Document doc, ProfileSegment blockSegment, bool takeRealSizeNotRecalculated = true
    ) {
      var block = blockSegment.GetSegmentPlateSetting(frame, StudType.BottomStud)?.Block;
      return ProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc, block);
    }
  }
}
