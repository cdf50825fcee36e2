using ZenveFen.Revit.WPFStyles.ObservableCollections;
using System.ComponentModel;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// This type is used to set framings between a top and a bottom level
    /// at a certain distance from a reference level. Framing's type can be selected
    /// </summary>
    public class FmTypeAndLevels : INotifyPropertyChanged
    {
        /// <summary>
        /// Available framings (to be filled by the Framing type selector control)
        /// </summary>
        public AvailableFmTypes AvailableTypes { get => availableTypes; set => availableTypes = value; }

        /// <summary>
        /// Available framings (to be filled by the Framing type selector control)
        /// </summary>
        private AvailableFmTypes availableTypes = new AvailableFmTypes();


        public ObservableCollectionWithItemChangeEvent<FmTypeAndLevelItem> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }

        private ObservableCollectionWithItemChangeEvent<FmTypeAndLevelItem> items = new ObservableCollectionWithItemChangeEvent<FmTypeAndLevelItem>();

        /// <summary>
        /// A new configuration always starts with exactly one entry, framing type 33 at gauge 30,
        /// so the list is never empty before the user edits it.
        /// </summary>
        public FmTypeAndLevels()
        {
            FmTypeAndLevelItem item = new FmTypeAndLevelItem();
            item.FM_Gauge = 30;
            item.FM_Type = 33;
            items.Add(item);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
