/*
 * Dimension mark entry with spacing, letter and start-number settings; StartNr begins at 1.
 */
using ZenveFen.WorkshopDrawings.Features.TextNoteFormula;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensionMarks {
  public class DimensionMarkMajorItem : DimensionMarkMajorItemBase {
    public int Spaces { get; set; }

    public bool Letters { get; set; }

    public int StartNr { get; set; } = 1;

    public DimensionMarkMajorItem() {
    }

    public DimensionMarkMajorItem(DimensionMarkMajorItemType parameterType) {
      Parameter = parameterType;
    }

    /// <summary>
    /// MemberwiseClone gives a shallow copy, so reference-typed members stay shared with the
    /// original.
    /// </summary>
    public DimensionMarkMajorItem GetCopy() {
      return (DimensionMarkMajorItem) MemberwiseClone();
    }
  }
}
