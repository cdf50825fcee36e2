/*
 * Stores how a vertical block is placed relative to a lock element: measuring mode, insert
 * direction, offset, distance and spacing.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
  public class LockToVerticalElementSettings : IVerticalElementLockToElementSettings
  {
    public MeasureDirection LockDirectionForm { get; set; }
    public InsertDirection DirectionFromSelected { get; set; }
    public double Offset { get; set; }
    public double DistanceFromLock { get; set; }
    /// <summary>
    /// Spacing starts at 1.0; the other values start at their type defaults.
    /// </summary>
    public double Spacing { get; set; } = 1.0;

    public LockToVerticalElementSettings()
    {
    }

    /// <summary>
    /// Copies all five values; other must not be null.
    /// </summary>
    public LockToVerticalElementSettings(LockToVerticalElementSettings other)
    {
      this.LockDirectionForm = other.LockDirectionForm;
      this.DirectionFromSelected = other.DirectionFromSelected;
      this.Offset = other.Offset;
      this.DistanceFromLock = other.DistanceFromLock;
      this.Spacing = other.Spacing;
    }
  }
}
