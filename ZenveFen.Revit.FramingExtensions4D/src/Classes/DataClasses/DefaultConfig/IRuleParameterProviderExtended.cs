/*
 * Extends a rule parameter provider with a group name and a handler for cell value changes in a
 * Windows Forms grid.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    using System.Windows.Forms;

    public interface IRuleParameterProviderExtended : IRuleParameterProvider
    {
        void CellValueChanged(object sender, DataGridViewCellEventArgs e);

        string GroupName { get; set; }
    }
}
