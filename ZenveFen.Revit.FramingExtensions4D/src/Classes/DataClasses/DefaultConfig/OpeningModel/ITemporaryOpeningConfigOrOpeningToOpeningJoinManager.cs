/*
 * Lets an opening configuration window, or an opening-to-opening join window, refresh its controls
 * for a material type and handle its WPF save click.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    using System.Windows;
    using Autodesk.Revit.DB.Structure;

    public interface ITemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        void RefreshControls(StructuralMaterialType mt);

        void btSave_Click(object sender, RoutedEventArgs e);
    }
}
