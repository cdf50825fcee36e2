/*
 * Numbers the rows of the join creation grid from 1 and keeps the numbers correct as rows are
 * loaded.
 */
using System.Windows;
using System.Windows.Controls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    /// <summary>
    ///     Interaction logic for JoinCreation.xaml
    /// </summary>
    public partial class JoinCreation : UserControl
    {
        public JoinCreation()
        {
            InitializeComponent();
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The loaded row gets its own number first. Then every realized row is renumbered,
            // because an added or removed row shifts the index of every row after it.
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
            try
            {
                for (int i = 0; i < dg.Items.Count; i++)
                {
                    var row = (DataGridRow) dg.ItemContainerGenerator.ContainerFromIndex(i);
                    if (row != null) row.Header = (row.GetIndex() + 1).ToString();
                }
            }
            catch
            {
            }
        }

        private void Dg_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
