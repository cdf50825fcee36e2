/*
 * Exposes a TextNoteFormula to the UI as two collections of dimension mark items, the ones on
 * offer and the ones chosen. Each collection is read and replaced through the base wrapper's
 * GetValue and SetValue.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using ZenveFen.Revit.WPFStyles.Collections;
using ZenveFen.WorkshopDrawings.Features.TextNoteFormula;
using ZenveFen.WorkshopDrawings.TextNote.TextNoteFormula;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers.TextNote
{
    public class TextNoteFormulaWrapper : ModelWrapper<TextNoteFormula>
    {
        #region Constructors

        public TextNoteFormulaWrapper(TextNoteFormula model) : base(model)
        {
        }

        public TrulyObservableCollection<DimensionMarkMajorItemBase> AvailableItems
        {
            get => GetValue<TrulyObservableCollection<DimensionMarkMajorItemBase>>();
            set => SetValue(value);
        }

        /// <summary>
        /// Both lists hold the same item type, DimensionMarkMajorItemBase, so an item can move from
        /// the available list to the selected one without conversion.
        /// </summary>
        public TrulyObservableCollection<DimensionMarkMajorItemBase> SelectedItems
        {
            get => GetValue<TrulyObservableCollection<DimensionMarkMajorItemBase>>();
            set => SetValue(value);
        }

        #endregion Constructors
    }
}
