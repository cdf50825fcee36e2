using System.ComponentModel;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI
{
    /// <summary>
    /// Base of the view models that tell bindings when a property changes.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
