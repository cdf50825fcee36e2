/*
 * Offers Revit structural material types for filtering elements, as int-valued combo box items
 * headed by a None entry with value -1. With a FilterElementsConfiguration the selection lives in
 * that model's field; without one, the base combo box holds it. A separate visibility property,
 * changed only through SetVisibility, lets the UI show or hide the filter.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using ZenveFen.CommonControls.UI.DisplayModel;
using ZenveFen.Common.Model;
using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models
{
    public class RevitStructuralMaterialWithNoneComboboxVm : ComboBoxVm<int>
    {
        /// <summary>
        /// Null when the parameterless constructor is used, and that null is what switches
        /// CurrentItem to the base storage.
        /// </summary>
        private readonly FilterElementsConfiguration _model;
        private Visibility _structuralMaterialFilterVisibility;

        #region Constructors

        public Visibility StructuralMaterialFilterVisibility
        {
            get => _structuralMaterialFilterVisibility;
            private set => SetProperty(ref _structuralMaterialFilterVisibility, value);
        }

        public RevitStructuralMaterialWithNoneComboboxVm(FilterElementsConfiguration model) 
        {
            _model = model;

            // No CurrentItem is set here, so the selection starts as whatever value the model
            // already holds.
            Init();
        }

        public RevitStructuralMaterialWithNoneComboboxVm()
        {
            Init();
            base.CurrentItem = -1;
        }

        private void Init()
        {
            // Items hold the enum value cast to int, so the combo box type stays int and None can
            // carry -1 next to the material values.
            AvailableItems = new ObservableCollection<DisplayModel<int>>();

            foreach (StructuralMaterialType materialType in System.Enum.GetValues(typeof(StructuralMaterialType)))
            {
                AvailableItems.Add(new DisplayModel<int>(materialType.ToString(), materialType.ToString(), (int)materialType));
            }

            // Sorting builds a new collection ordered alphabetically by Name. None is inserted
            // only afterwards, so it stays first whatever its spelling.
            AvailableItems = new ObservableCollection<DisplayModel<int>>(AvailableItems.OrderBy(x => x.Name));
            AvailableItems.Insert(0, new DisplayModel<int>("None", "None", -1));
        }

        /// <summary>
        /// The selection is read from and written to the model field directly, so the wrapper keeps
        /// no separate copy; without a model the base combo box keeps it, starting at "None" as the
        /// model does.
        /// </summary>
        public override int CurrentItem
        {
            get => _model != null ? _model.FilterByStructuralMaterialType : base.CurrentItem;
            set
            {
                // The ref argument compiles only because FilterByStructuralMaterialType is a field
                // of the model, and SetProperty writes through that reference directly.
                if (_model != null)
                    SetProperty(ref _model.FilterByStructuralMaterialType, value);
                else
                    base.CurrentItem = value;
            }
        }

        public void SetVisibility(Visibility visibility)
        {
            StructuralMaterialFilterVisibility = visibility;
        }

        #endregion Constructors
    }
}
