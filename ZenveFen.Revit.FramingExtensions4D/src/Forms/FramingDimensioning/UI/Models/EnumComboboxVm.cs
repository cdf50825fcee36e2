/*
 * Builds a combo box view model for any enum type, filling the selectable items once from the
 * enum's values.
 */
using System;
using System.Collections.ObjectModel;
using ZenveFen.CommonControls.UI.DisplayModel;
using ZenveFen.Common.Model;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models
{
    public class EnumComboboxVm<TEnum> : ComboBoxVm<TEnum> 
    where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        #region Constructors

        public EnumComboboxVm()
        {
            AvailableItems = new ObservableCollection<DisplayModel<TEnum>>();

            // Enum.GetValues returns values ordered by their underlying value, not by name. Each
            // item uses the value's ToString text as both of its name strings, so a member Steel
            // becomes an item named Steel. CurrentItem is left at its default here.
            foreach (TEnum enumValue in Enum.GetValues(typeof(TEnum)))
            {
                AvailableItems.Add(new DisplayModel<TEnum>(enumValue.ToString(), enumValue.ToString(), enumValue));
            }
        }

        #endregion Constructors
    }
}
