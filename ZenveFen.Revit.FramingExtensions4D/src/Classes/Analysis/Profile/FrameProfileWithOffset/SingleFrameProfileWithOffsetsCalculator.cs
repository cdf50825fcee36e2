/*
 * Builds a profile for one frame of a framed host. A FramingUpdater for that frame supplies the
 * offset top and bottom lines and, through its frame manager, the start and end points for stud
 * placement. The frame manager's host profile decides whether side lines are added. Any failure
 * returns the model as far as it was filled.
 */
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.OpeningsInLayerProfile;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Profile.FrameProfileWithOffset
{
  public class SingleFrameProfileWithOffsetsCalculator
  {
    private TotalFrame _frame;
    private FramingHost _frameHost;

    public SingleFrameProfileWithOffsetsCalculator(TotalFrame frame, FramingHost frameHost)
    {
      _frame = frame;
      _frameHost = frameHost;
    }

    public ProfileCurveModel GetProfileWithOffsets()
    {
      // When a later step throws, the model comes back partly filled, for example with top and
      // bottom curves but no sides.
      ProfileCurveModel profileWithOffset = new ProfileCurveModel();

      try
      {
        List<Curve> tempTopCurves, tempBotCurves;
        FramingUpdater frameUpdater = FramingUpdater.GetUpdaterForFrame(_frameHost, _frame);
        frameUpdater.CalculateTopBottomLinesWithOffset(out tempTopCurves, out tempBotCurves);
        profileWithOffset.TopCurves = tempTopCurves;
        profileWithOffset.BottomCurves = tempBotCurves;

        XYZ startPointLeftSide = null;
        XYZ endPointRightSide = null;

        // The start and end points are filled by reference along the frame's LeftToRight direction
        // and stay null if the call does not set them.
        frameUpdater._frameManager.GetStartEndPointsForVerticalStudPlacement(_frame, _frame.CommonWallFrameInfo.FrameV.LeftToRight, ref startPointLeftSide, ref endPointRightSide);

        // A side line is added only when the frame manager's host profile has curves on that side.
        // Each line starts at the stud-placement point and runs along BottomToTop.
        if (frameUpdater._frameManager.FrameHostProfileCurveModel.LeftSideCurves.Count > 0)
          profileWithOffset.LeftSideCurves.Add(LineUtils.NewLineBound(startPointLeftSide, startPointLeftSide + _frame.CommonWallFrameInfo.FrameV.BottomToTop * 5));

        if (frameUpdater._frameManager.FrameHostProfileCurveModel.RightSideCurves.Count > 0)
          profileWithOffset.RightSideCurves.Add(LineUtils.NewLineBound(endPointRightSide, endPointRightSide + _frame.CommonWallFrameInfo.FrameV.BottomToTop * 5));

        // Top and bottom get zero offset here, so only the side lines move, by the negated values
        // from GetSideOffset.
        OffsetInfo offsetInfo = new OffsetInfo
        {
          BottomOffset = 0,
          TopOffset = 0,
          LeftOffset = -_frame.GetSideOffset(FrameSide.Left),
          RightOffset = -_frame.GetSideOffset(FrameSide.Right)
        };

        ProfileCurveModelOffseter.OffsetProfileCurveModel(profileWithOffset, offsetInfo, _frame.CommonWallFrameInfo.FrameV);
      }
      catch { }

      return profileWithOffset;
    }
  }
}
