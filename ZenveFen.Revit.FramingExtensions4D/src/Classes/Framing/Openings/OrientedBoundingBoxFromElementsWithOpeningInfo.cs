/*
 * Treats the framing beams tied to an opening as one oriented box. Beams are added to the
 * inherited member set, the merged box is recomputed from them, and its height is read along the
 * box's top direction.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Openings {
  public class OrientedBoundingBoxFromElementsWithOpeningInfo : OrientedBoundingBoxFromElements{
    public string OpeningUid = "";
    public StudType StudType;
    public List<FamilyInstance> Beams = new List<FamilyInstance>();

    public OrientedBoundingBoxFromElementsWithOpeningInfo(XYZ boxFacingDirection, XYZ boxWidthDirection, XYZ boxTopDirection) : base(boxFacingDirection, boxWidthDirection, boxTopDirection)
    {
    }

    /// <summary>
    /// Adds beams to the members already held rather than replacing them, so use Refresh to start
    /// over. A null list sets Beams to null and StudType, and leaves the box unchanged.
    /// </summary>
    public void AddBeamsWithType(List<FamilyInstance> beams, StudType studType, bool useEndAlso = false) {
      Beams = beams;
      StudType = studType;
      if (beams != null) {
        foreach (var beam in beams)
          Add(beam, useEndAlso);
        mergedBox = CalculateMergedBox(useEndAlso);
      }
    }

    /// <summary>
    /// Rebuilds the box from scratch and keeps StudType. With a null list, the merged box stays
    /// null.
    /// </summary>
    public void Refresh(List<FamilyInstance> beams, bool useEndAlso = false) {
      Beams = beams;
      members.Clear();
      mergedBox = null;
      if (beams != null) {
        foreach (var beam in beams)
          Add(beam, useEndAlso);
        mergedBox = CalculateMergedBox(useEndAlso);
      }
    }

    /// <summary>
    /// Needs a merged box, so call it only after a non-null list was added. The six pairs cover
    /// every corner pair, so corners at top-direction heights 0, 0, 3 and 3 give 3 whatever their
    /// order.
    /// </summary>
    internal double GetHeight()    {
      return (new[]
      {
        // compute all diagonals to find box max height
        // first compute height from P1 
        mergedBox.P1.GetDistance(mergedBox.P2, boxTopDirection),
        mergedBox.P1.GetDistance(mergedBox.P3, boxTopDirection),
        mergedBox.P1.GetDistance(mergedBox.P4, boxTopDirection),
        mergedBox.P2.GetDistance(mergedBox.P3, boxTopDirection),
        mergedBox.P2.GetDistance(mergedBox.P4, boxTopDirection),
        mergedBox.P3.GetDistance(mergedBox.P4, boxTopDirection)
      }).GetMax();
    }
  }
}
