/*
 * Writes FmModule parameters onto the beams of a frame's left and right end segments. For a
 * custom-join end, its beams and the nogging bays tied to that side go to a
 * CustomJoinFmModuleManager built from the join's connection, together with a mark from
 * FmModuleWriter. For any other end, the beams plus those noggings go to FmModuleWriter with empty
 * strings. Nogging bays belong to a side only when their bay position is an L connection, resolves
 * to start or end for this frame, and their settings are active. Exceptions on either path are
 * swallowed.
 */
using System.Collections.Generic;

using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins;

using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
  public class FrameEndsFMModuleWriter
  {
    private readonly TotalFrame _frame;
    private readonly Document _doc;
    private readonly string _wallMark;

    public FrameEndsFMModuleWriter(TotalFrame frame, Document doc, string wallMark)
    {
      _frame = frame;
      _doc = doc;
      _wallMark = wallMark;
    }

    public void SetFmModule()
    {
      SetFmModule(_frame.SideSegments);
    }

    /// <summary>
    /// The left side runs before the right, and a single catch covers both, so an exception on the
    /// left leaves the right side unwritten. A side with no matching segment is skipped, and Find
    /// takes the first match if several share a side.
    /// </summary>
    public void SetFmModule(List<EndFrameSegment> sideSegments)
    {
      try
      {
        EndFrameSegment endSegLeft = sideSegments.Find(x => x.Side == FrameSide.Left);
        if (endSegLeft != null)
        {
          if (FrameEndTypeUtils.IsCustomJoin(endSegLeft.EndType))
          {
            List<FamilyInstance> attachedNoggings = GetAttachedNoggingBaysToFrameSide(endSegLeft.Side, _frame, _doc);
            CustomJoinFmModuleManager fmmanager = new CustomJoinFmModuleManager(endSegLeft.ConnectionConfig.CustomConnection);
            string mark = FmModuleWriter.GetFrameEndSegmentFmModuleMark(endSegLeft, _wallMark);
            fmmanager.SetFmModuleParameters(endSegLeft.GetAllBeams(_doc), attachedNoggings, mark);
          }
          else
          {
            // Empty strings are passed where the custom-join path supplies a generated mark.
            FmModuleWriter.SetFmModuleParameters(GetEndModuleBeams(endSegLeft), "", "");
          }
        }

        EndFrameSegment endSegRight = sideSegments.Find(x => x.Side == FrameSide.Right);
        if (endSegRight != null)
        {
          if (FrameEndTypeUtils.IsCustomJoin(endSegRight.EndType))
          {
            List<FamilyInstance> attachedNoggings = GetAttachedNoggingBaysToFrameSide(endSegRight.Side, _frame, _doc);
            CustomJoinFmModuleManager fmmanager = new CustomJoinFmModuleManager(endSegRight.ConnectionConfig.CustomConnection);
            string mark = FmModuleWriter.GetFrameEndSegmentFmModuleMark(endSegRight, _wallMark);
            fmmanager.SetFmModuleParameters(endSegRight.GetAllBeams(_doc), attachedNoggings, mark);
          }
          else
          {
            FmModuleWriter.SetFmModuleParameters(GetEndModuleBeams(endSegRight), "", "");
          }
        }
      }
      catch
      {
        // We might not have nogging for all sides of frame, we need to ignore it
      }
    }

    /// <summary>
    /// The side's nogging bays are appended to the list returned by GetAllBeams, so segment beams
    /// come first, followed by noggings.
    /// </summary>
    public List<FamilyInstance> GetEndModuleBeams(EndFrameSegment endSegment)
    {
      List<FamilyInstance> beams = endSegment.GetAllBeams(_doc);
      beams.AddRange(GetAttachedNoggingBaysToFrameSide(endSegment.Side, _frame, _doc));
      return beams;
    }

    /// <summary>
    /// Start side bays belong to the left end, end side bays to the right, and bays at both sides
    /// to both. Any exception returns the beams gathered so far, never null.
    /// </summary>
    public static List<FamilyInstance> GetAttachedNoggingBaysToFrameSide(FrameSide side, TotalFrame frame, Document doc)
    {
      List<FamilyInstance> noggingBeams = new List<FamilyInstance>();
      try
      {
        // Managers are filtered by NoggingManagerShouldBeInModuleWithFrameSide first, so only
        // active L-connection bays at the start or end can be added below.
        List<NoggingsManager> noggingManagersShouldBeInModuleWithFrameSide =
          frame.NoggingManagers.Managers.FindAll(nm => NoggingManagerShouldBeInModuleWithFrameSide(nm, frame));

        foreach (NoggingsManager nm in noggingManagersShouldBeInModuleWithFrameSide)
        {
          // Resolved against this frame from the bay setting, using the same call as the filter,
          // so the result here is start, end or both.
          BaysPossitionType bayPosition =
            BayCountUtils.GetLBayPosition(frame, nm.Settings.Settings.BayPossition);
          if (side == FrameSide.Left && bayPosition == BaysPossitionType.StartSide ||
              side == FrameSide.Right && bayPosition == BaysPossitionType.EndSide ||
              bayPosition == BaysPossitionType.BothSides)
          {
            noggingBeams.AddRange(nm.GetAllBeams(doc));
          }
        }
      }
      catch
      {
        //ignore we did not get noggings for this side 
      }
      return noggingBeams;
    }

    /// <summary>
    /// All three checks must hold, and because &amp;&amp; short-circuits, GetLBayPosition is
    /// reached only for bay positions that are L connections.
    /// </summary>
    public static bool NoggingManagerShouldBeInModuleWithFrameSide(NoggingsManager nm, TotalFrame frame)
    {
      return nm.Settings.Settings.BayPossition.IsLConnection() &&
        BayCountUtils.GetLBayPosition(frame, nm.Settings.Settings.BayPossition).IsStartOrEnd() &&
        nm.Settings.Settings.BaySettingsAreActive();
    }
  }
}
