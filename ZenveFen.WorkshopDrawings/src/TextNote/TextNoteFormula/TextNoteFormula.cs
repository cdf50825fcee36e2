/*
 * Holds the pieces a dimension note formula can contain (Quantity, DimensionName and
 * DimensionComment) in two lists: items still available and items already selected. The
 * constructor puts all three kinds into the available list. SynchronizeSelectedWithAvailabale
 * reads SelectedItems, so it only has an effect once that list has been filled. It gives an empty
 * selection a default, drops duplicate selections, and removes every selected kind from the
 * available list.
 */
using System.Linq;
using ZenveFen.Revit.WPFStyles.Collections;
using ZenveFen.CollectionExtensions;
using ZenveFen.WorkshopDrawings.Features.TextNoteFormula;

namespace ZenveFen.WorkshopDrawings.TextNote.TextNoteFormula
{
	public class TextNoteFormula : DimensionMarksBase<DimensionMarkMajorItemBase>
	{
		public TextNoteFormula()
		{
			TrulyObservableCollection<DimensionMarkMajorItemBase> availableItems =
				new TrulyObservableCollection<DimensionMarkMajorItemBase>
				{
					new DimensionMarkMajorItemBase
					{
						Parameter = DimensionMarkMajorItemType.Quantity
					},
					new DimensionMarkMajorItemBase
					{
						Parameter = DimensionMarkMajorItemType.DimensionName
					},
					new DimensionMarkMajorItemBase
					{
						Parameter = DimensionMarkMajorItemType.DimensionComment
					}
				};
			AvailableItems = availableItems;
		}

		public void SynchronizeSelectedWithAvailabale()
		{
			// An empty selection becomes a single DimensionName item, so an empty formula still
			// produces the dimension's own text in the evaluator.
			if (SelectedItems.Count == 0)
			{
				TrulyObservableCollection<DimensionMarkMajorItemBase> selectedItems =
					new TrulyObservableCollection<DimensionMarkMajorItemBase>
					{
						new DimensionMarkMajorItemBase
						{
							Parameter = DimensionMarkMajorItemType.DimensionName
						}
					};
				SelectedItems = selectedItems;
			}
			else
			{
				// Items are de-duplicated by Parameter, so a selection of Name, Quantity, Name
				// becomes a two-item list. The collection is only replaced when the count actually
				// drops.
				var list = SelectedItems.ToList().DistinctByExt(x => x.Parameter).ToList();
				if (list.Count != SelectedItems.Count)
				{
					SelectedItems = new TrulyObservableCollection<DimensionMarkMajorItemBase>(list);
				}
			}

			foreach (DimensionMarkMajorItemBase dimensionMarkMajorItemBase in SelectedItems)
			{
				// At most one available item is removed per selected item, matched by Parameter,
				// so a chosen kind is no longer offered.
				DimensionMarkMajorItemBase availableItem = AvailableItems.FirstOrDefault(x =>
					x.Parameter == dimensionMarkMajorItemBase.Parameter);
				if (availableItem != null)
				{
					AvailableItems.Remove(availableItem);
				}
			}
		}
	}
}
