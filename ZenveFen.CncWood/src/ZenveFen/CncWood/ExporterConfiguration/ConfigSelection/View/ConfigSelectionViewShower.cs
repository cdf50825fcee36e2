/*
 * Shows a modal configuration-selection window for a view model and turns the outcome into a
 * ViewModelResult. ShowConfigSelection wires the window's Loaded and Closing events and the view
 * model's Close event, sets the view model as DataContext, and then blocks in ShowDialog.
 * ViewLoaded runs on the first Loaded only. A close started by the window asks the view model
 * through CanClose and may be cancelled. A Close raised by the view model sets DialogResult and
 * closes the window. Each call replaces _view, and every handler reads the view model back through
 * _view.DataContext.
 */
using System.ComponentModel;
using ZenveFen.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using ZenveFen.Revit.WPFStyles.Base;

namespace ZenveFen.CncWood.ExporterConfiguration.ConfigSelection.View
{
    public class ConfigSelectionViewShower<T>
    {
        #region Поля

        private ConfigSelectionMainView _view;

        #endregion

        /// <summary>
        /// Отображает менеджер конфигураций
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="title"></param>
        /// <returns>
        ///     Результат модели представления, если менеджер успешно закрыт, иначе <b>ViewModelResult.DialogFalse</b> - если менеджер был
        ///     закрыт с отменой операции
        /// </returns>
        public ViewModelResult ShowConfigSelection(IConfigurationSelectionViewModel<T> viewModel, string title)
        {
            _view = new ConfigSelectionMainView();
            _view.Title = title;
            _view.Closing += ViewClosing;
            _view.Loaded += MainView_Loaded;
            viewModel.Close += CloseView;
            _view.DataContext = viewModel;
            // A dialog result of false or null gives DialogFalse. For true, VmResult is read from
            // the DataContext, falling back to DialogFalse if that is not a ViewModelBase.
            return _view.ShowDialog() != true
                ? ViewModelResult.DialogFalse
                : (_view.DataContext as ViewModelBase)?.VmResult ?? ViewModelResult.DialogFalse;
        }

        private void MainView_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ((IConfigurationSelectionViewModel<T>)_view.DataContext).ViewLoaded();
            // Unsubscribing here means ViewLoaded runs once, even if Loaded fires again.
            _view.Loaded -= MainView_Loaded;
        }

        private void ViewClosing(object sender, CancelEventArgs e)
        {
            IConfigurationSelectionViewModel<T> vm =
                (IConfigurationSelectionViewModel<T>)_view.DataContext;
            // When CanClose returns false, the close is cancelled and the window stays open.
            if (!vm.CanClose(null))
            {
                e.Cancel = true;
                return;
            }
            // Detaching first means that if vm.CloseView raises Close, this closing window's
            // CloseView handler does not run again.
            vm.Close -= CloseView;
            vm.CloseView(true);
        }

        private void CloseView(bool b)
        {
            // Value b becomes the return value of ShowDialog, which ShowConfigSelection maps to
            // VmResult or DialogFalse.
            _view.DialogResult = b;
            ((IConfigurationSelectionViewModel<T>)_view.DataContext).Close -= CloseView;
            _view.Close();
        }
    }
}
