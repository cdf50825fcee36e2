/*
 * View model listing the dimension mark types that can be chosen. It starts with the bottom,
 * middle and plywood frame marks, and it can drop from that list the types already selected.
 */
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.WPFStyles.Collections;
using ZenveFen.WorkshopDrawings.Features.TextNoteFormula;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensionMarks {
  public class DimensionMarksVm : DimensionMarksBase<DimensionMarkMajorItem> {
    public DimensionMarksVm() {
      TrulyObservableCollection<DimensionMarkMajorItem> availableItems = new TrulyObservableCollection<DimensionMarkMajorItem>();
      availableItems.Add(new DimensionMarkMajorItem(DimensionMarkMajorItemType.FRAME_BOTTOM_MARK));
      availableItems.Add(new DimensionMarkMajorItem(DimensionMarkMajorItemType.FRAME_MIDDLE_MARK));
      availableItems.Add(new DimensionMarkMajorItem(DimensionMarkMajorItemType.FRAME_PLYWOOD_MARK));
      AvailableItems = availableItems;
    }

    public void SynchronizeSelectedWithAvailabale() {
      // For each selected item, only the first available item with the same Parameter is removed;
      // SelectedItems itself is left unchanged.
      foreach (var selected in SelectedItems) {
        var availableItem = AvailableItems.FirstOrDefault(x => x.Parameter == selected.Parameter);
        if (availableItem != null) {
          AvailableItems.Remove(availableItem);
        }
      }
    }

    public DimensionMarksVm GetCopy() {
      // Unlike the item's GetCopy, this copy goes through ObjectCopier.CloneXML rather than
      // MemberwiseClone.
      return ObjectCopier.CloneXML(this);
    }
  }
}
