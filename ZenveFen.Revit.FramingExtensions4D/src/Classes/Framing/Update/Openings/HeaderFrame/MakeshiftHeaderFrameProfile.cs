using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
  public class MakeshiftHeaderFrameProfile
  {
    public List<LineBeamAndSegmentUID> Top { get; set; }

    public List<LineBeamAndSegmentUID> Bottom { get; set; }

    public LineBeamAndSegmentUID Left { get; set; }

    public LineBeamAndSegmentUID Right { get; set; }

    /// <summary>
    /// The sequence is lazy and yields Top lines before Bottom lines; Left and Right are never
    /// included, and a null list is skipped.
    /// </summary>
    public IEnumerable<Curve> GetTopBottomCurves()
    {
      if (Top != null)
      {
        foreach (var item in Top)
          yield return item.SegmentLine;
      }

      if (Bottom != null)
      {
        foreach (var item in Bottom)
          yield return item.SegmentLine;
      }
    }

    /// <summary>
    /// Returns null for a blank id, for no match, or for a matched segment without a beam. Top is
    /// searched before Bottom and the first match wins. The returned join carries only the beam,
    /// with a null point.
    /// </summary>
    public PointAndElement FindJoinsToOnEnd(string joinsToSegmentUid)
    {
      if (!string.IsNullOrWhiteSpace(joinsToSegmentUid))
      {
        LineBeamAndSegmentUID attachedToItem = null;

        if (Top != null)
          attachedToItem = Top.FirstOrDefault(x => x.SegmentUID == joinsToSegmentUid);

        if (attachedToItem == null && Bottom != null)
          attachedToItem = Bottom.FirstOrDefault(x => x.SegmentUID == joinsToSegmentUid);

        if (attachedToItem != null && attachedToItem.SegmentBeam != null)
          return new PointAndElement(null, attachedToItem.SegmentBeam);
      }

      return null;
    }
  }
}
