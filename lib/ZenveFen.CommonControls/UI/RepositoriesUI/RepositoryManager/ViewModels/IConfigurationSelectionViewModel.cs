using System;

namespace ZenveFen.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels
{
    /// <summary>
    /// The view model of a dialog that selects one configuration of type T: the view calls ViewLoaded
    /// once it is shown, asks CanClose before it closes, and closes when Close is raised.
    /// </summary>
    public interface IConfigurationSelectionViewModel<T>
    {
        event Action<bool> Close;

        void CloseView(bool result);

        void ViewLoaded();

        bool CanClose(object parameter);
    }
}
