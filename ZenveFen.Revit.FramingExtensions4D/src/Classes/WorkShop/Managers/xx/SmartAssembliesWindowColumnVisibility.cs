/*
 * Builds the WPF Visibility flags and the rotate caption for the columns of an assemblies window
 * from global mode flags: framing or smart assemblies, floor/roof or wall, and truss. Properties
 * with an initializer start as Collapsed; GetColumnVisibility switches on the columns for the
 * current mode, and the truss rules run last, so they override either branch.
 */
using System.Windows;
using Ac.Mui;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    public class SmartAssembliesWindowColumnVisibility
    {
        /// <summary>
        /// These properties have no initializer, so they start as Visible, the zero value of
        /// Visibility, until GetColumnVisibility collapses them.
        /// </summary>
        public Visibility ViewTypeVisibility { get; set; }
        public Visibility TagElementsVisibility { get; set; }
        public Visibility GravityPointisVisibleVisibility { get; set; }
        public Visibility UpdateViewsVisibility { get; set; }
        public Visibility ViewsAreVisibleVisibility { get; set; }
        public Visibility InsertGravityPointVisibility { get; set; }
        public Visibility LengthenSectionViewVisibility { get; set; }
        public Visibility AllignAssemblyFrontViewVisibility { get; set; }

        public Visibility RotateViews90Visibility { get; set; }
        public Visibility CreateDetailViewVisibility { get; set; }
        public Visibility CreateDetailViewLaterVisibility { get; set; }

        public static SmartAssembliesWindowColumnVisibility GetColumnVisibility()
        {
            var wcv = new SmartAssembliesWindowColumnVisibility();
            //is framing
            if (GLOBAL_SETTINGS.IsSmartAssemblies == false)
            {
                wcv.RotateViews90ColumnVisibility = Visibility.Visible;
                wcv.FramingLayerVisibility = Visibility.Visible;
                wcv.TagFirstVisibility = Visibility.Visible;
                wcv.TagSecondVisibility = Visibility.Visible;
                wcv.TagThirdVisibility = Visibility.Visible;

                wcv.ViewTypeVisibility = Visibility.Collapsed;
                wcv.TagElementsVisibility = Visibility.Collapsed;
                wcv.TagOtherCategoriesVisibility = Visibility.Visible;
                wcv.LayerNumberVisibility = Visibility.Visible;

                wcv.UpdateViewsVisibility = Visibility.Collapsed;
                wcv.LengthenSectionViewVisibility = Visibility.Collapsed;
                wcv.AllignAssemblyFrontViewVisibility = Visibility.Collapsed;
                //Transform views for FLOOR?ROOF
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    wcv.Rotate90Caption = Localization.GetString("globalCaptionRotateViewsRoof");
                }
                else
                {
                    wcv.ReverseFrontBackWallViewsVisibility = Visibility.Visible;
                    wcv.InsertGridsVisibility = Visibility.Visible;
                }
                wcv.CreateDetailViewLaterVisibility = Visibility.Collapsed;
                wcv.NumberOfVisibleViewsVisibility = Visibility.Visible;
            }
            else//smart assemblies
            {
                // Smart assemblies mode only turns these columns on; the other initialized columns
                // stay Collapsed and the uninitialized ones stay Visible.
                wcv.RotateViews90Visibility = Visibility.Visible;
                wcv.RotateViews90ColumnVisibility = Visibility.Visible;
                wcv.ReverseFrontBackWallViewsVisibility = Visibility.Visible;
                wcv.InsertGridsVisibility = Visibility.Visible;
            }
            //is truss
            if (GLOBAL_PARAMETERS.IsTruss)
            {
                wcv.TagThirdVisibility = Visibility.Visible;
                wcv.TagElementsVisibility = Visibility.Collapsed;
                wcv.ViewsAreVisibleVisibility = Visibility.Collapsed;
                wcv.LengthenSectionViewVisibility = Visibility.Collapsed;
                wcv.ReverseFrontBackWallViewsVisibility = Visibility.Collapsed;
                wcv.CreateDetailViewVisibility = Visibility.Collapsed;
            }
            return wcv;
        }
        public Visibility FramingLayerVisibility { get; set; } = Visibility.Collapsed;

        public Visibility TagFirstVisibility { get; set; } = Visibility.Collapsed;

        public Visibility TagSecondVisibility { get; set; } = Visibility.Collapsed;

        public Visibility TagOtherCategoriesVisibility { get; set; } = Visibility.Collapsed;

        public Visibility LayerNumberVisibility { get; set; } = Visibility.Collapsed;

        public Visibility TagThirdVisibility { get; set; } = Visibility.Collapsed;

        public Visibility ReverseFrontBackWallViewsVisibility { get; set; } = Visibility.Collapsed;

        public Visibility RotateViews90ColumnVisibility { get; set; } = Visibility.Collapsed;

        /// <summary>
        /// Default caption; the floor/roof case in GetColumnVisibility replaces it.
        /// </summary>
        public string Rotate90Caption { get; set; } = Localization.GetString("globalCaptionRotateViews");

        public Visibility NumberOfVisibleViewsVisibility { get; set; } = Visibility.Collapsed;

        public Visibility InsertGridsVisibility { get; set; } = Visibility.Collapsed;
    }
}
