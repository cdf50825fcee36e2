/*
 * Offers Revit's StructuralMaterialType values in a combo box, preselecting Steel once the base
 * constructor has filled the list.
 */
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Models
{
    public class RevitStructuralMaterialComboboxVm : EnumComboboxVm<StructuralMaterialType>
    {
        #region Constructors

        public RevitStructuralMaterialComboboxVm()
        {
            CurrentItem = StructuralMaterialType.Steel;
        }

        #endregion Constructors
    }
}
