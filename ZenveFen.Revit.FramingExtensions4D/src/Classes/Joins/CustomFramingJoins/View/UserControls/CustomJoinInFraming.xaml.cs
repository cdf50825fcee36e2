/*
 * Lets a user pick a stored configuration for a framing connection and keeps the drawn preview in
 * step with later edits. On a combo selection it takes the connection from DataContext, applies
 * the chosen configuration, rebuilds the preview data, and hooks change handlers on the
 * definition, on each current item and on the items collection. A property change on the
 * definition rebuilds the preview, and a "Position" change makes every other item re-raise
 * AllignType so its bindings read it again. Errors in these handlers are caught and ignored.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.WPFStyles.EventsHandlers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    /// <summary>
    ///     Interaction logic for CustomJoinInFraming.xaml
    /// </summary>
    public partial class CustomJoinInFraming : UserControl, INotifyPropertyChanged
    {
        private CustomConnectionBase _customConnectionWithTypes;

        public CustomJoinInFraming()
        {
            InitializeComponent();
        }

        public CustomConnectionBase CustomConnectionWithTypes
        {
            get { return _customConnectionWithTypes; }
            set
            {
                _customConnectionWithTypes = value;
                OnPropertyChanged();
            }
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Headers are 1-based. Every realized row is renumbered because an insert or removal
            // shifts the indices of rows already shown. Rows that virtualization has not realized
            // return null and are skipped.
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

        /// <summary>
        /// The connection comes from DataContext, not from the combo. The handler applies the
        /// chosen stored configuration and redraws the preview. It then rewires the change handlers
        /// so later edits redraw the preview or refresh the items' AllignType.
        /// </summary>
        private void ComboboxConfigurationsSelectedItemChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The field is set directly and the notification is raised by name, as the setter
                // would do.
                _customConnectionWithTypes = DataContext as CustomConnectionBase;
                OnPropertyChanged(nameof(this.CustomConnectionWithTypes));
                var customConnectionDefinition = comboBoxConfigurations.SelectedItem as CustomConnectionBaseBase;
                // An entry whose GUID is "-1" is not applied; only the preview is rebuilt.
                if (customConnectionDefinition != null && customConnectionDefinition.GUID != "-1")
                    CustomConnectionWithTypes.AssignConfigurationFromDatabase(customConnectionDefinition, CustomConnectionWithTypes?.Definition?._eventAggregator);
                // If DataContext is not a CustomConnectionBase, this call throws on the null
                // connection, and the catch below skips the handler wiring.
                GeneratePreviewData();

                if (_customConnectionWithTypes != null)
                {

                    _customConnectionWithTypes.Definition.PropertyChanged -= EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(OnCustomConnectionChanged, h => _customConnectionWithTypes.Definition.PropertyChanged -= OnCustomConnectionChanged);


                    foreach(var item in _customConnectionWithTypes.Definition.Items)
                        item.JoinItemDefinition.PropertyChanged -= EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(OnCustomConnectionChanged, h => item.JoinItemDefinition.PropertyChanged -= OnCustomConnectionChanged);


                    _customConnectionWithTypes.Definition.Items.PropertyChanged -= EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(OnItemPositionChanged, h => _customConnectionWithTypes.Definition.Items.PropertyChanged -= OnItemPositionChanged);





                    // Only changes on the definition itself also redraw the preview. Item and
                    // collection changes go through OnItemPositionChanged alone.
                    _customConnectionWithTypes.Definition.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(OnCustomConnectionChanged, h => _customConnectionWithTypes.Definition.PropertyChanged -= OnCustomConnectionChanged);

                    // Only the items present at this moment get a handler of their own.
                    foreach(var item in _customConnectionWithTypes.Definition.Items)
                        item.JoinItemDefinition.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(OnItemPositionChanged, h => item.JoinItemDefinition.PropertyChanged -= OnItemPositionChanged);

                    _customConnectionWithTypes.Definition.Items.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(OnItemPositionChanged, h => _customConnectionWithTypes.Definition.Items.PropertyChanged -= OnItemPositionChanged);


                }
                
            }
            catch
            {

            }
        }
        /// <summary>
        /// The item position logic runs first. The preview is then rebuilt for every property name,
        /// not only "Position".
        /// </summary>
        private void OnCustomConnectionChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            OnItemPositionChanged(sender, propertyChangedEventArgs);
            GeneratePreviewData();
        }

        /// <summary>
        /// After a "Position" change, every item other than the sender re-raises AllignType so its
        /// bindings are read again. A sender that is not an ItemInJoinVm, such as the definition or
        /// the items collection, leaves the comparison target null, so every item re-raises.
        /// </summary>
        private void OnItemPositionChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            try
            {
                if (propertyChangedEventArgs.PropertyName != "Position")
                    return;
                var customJoin = CustomConnectionWithTypes.Definition;
                if (customJoin != null)
                {
                    var itemThatWasUpdated = sender as ItemInJoinVm;


                    for (int i = 0; i < customJoin.Items.Count; i++)
                    {
                        var item = customJoin.Items[i].JoinItemDefinition;
                        if (item != itemThatWasUpdated)
                            item.OnPropertyChanged(nameof(item.AllignType));
                    }
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// The preview data is cleared, rebuilt from the definition by the converter, and the
        /// connection is announced as changed. The preview control then gets JoinType before its
        /// DataContext, so a redraw started by the DataContext change sees the new join identity.
        /// Failures while handing data to the preview control are ignored, but a null connection
        /// throws out of this method.
        /// </summary>
        private void GeneratePreviewData()
        {
            CustomConnectionWithTypes.UiData.PreviewData = null;
            CustomConnectionWithTypes.UiData.PreviewData = CustomConnectionToConnectionWithTypesConverter.ConvertToTypeConfiguration(CustomConnectionWithTypes.Definition);
            OnPropertyChanged(nameof(CustomConnectionWithTypes));
            try
            {
                joinPreviewControl.JoinType = CustomConnectionWithTypes.UiData.Identity;
                joinPreviewControl.DataContext = CustomConnectionWithTypes.UiData.PreviewData;
            }
            catch
            { }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member, so the property setter above raises
        /// "CustomConnectionWithTypes" without passing an argument.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
