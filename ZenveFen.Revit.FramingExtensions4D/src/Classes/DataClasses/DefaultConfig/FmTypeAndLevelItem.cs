using System.ComponentModel;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// This type is used to set framings between a top and a bottom level
    /// at a certain distance from a reference level. Framing's type can be selected
    /// </summary>
    public class FmTypeAndLevelItem : INotifyPropertyChanged
    {

        private double fM_Type;
        private double fM_Gauge;

        /// <summary>
        /// Only FM_Type raises PropertyChanged; setting FM_Gauge notifies no listener.
        /// </summary>
        public double FM_Type { get => fM_Type; set { fM_Type = value; OnPropertyChanged("FM_Type"); } }
        public double FM_Gauge { get => fM_Gauge; set => fM_Gauge = value; }

        public FmTypeAndLevelItem()
        { }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // The local copy guards against the last handler unsubscribing between the check and
            // the invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }


    }
}
