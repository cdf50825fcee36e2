/*
 * Stores a split-on-equality switch and a minimum count of equal segments, which defaults to 2.
 * PropertyChanged is raised only when the switch is set.
 */
using System.ComponentModel;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    public class SplitDimensionOnEquality : INotifyPropertyChanged
    {
       
        #region SplitDimensionOnEquality

        private bool _splitDimensionsOnEquality;
        
        private int _minimumNumberOfEqualSegmentsToSplit = 2;

        #region Parents

        public SplitDimensionOnEquality()
        {

        }

        #endregion Parents

        #region Properties



        /// <summary>
        /// The setter raises no change notification and stores any value, including zero or
        /// negatives.
        /// </summary>
        public int MinimumNumberOfEqualSegmentsToSplit
        {
            get => _minimumNumberOfEqualSegmentsToSplit;
            set => _minimumNumberOfEqualSegmentsToSplit = value;
        }

        public bool SplitDimensionsOnEquality
        {
            get => _splitDimensionsOnEquality;
            set
            {
                _splitDimensionsOnEquality = value; OnPropertyChanged("SplitDimensionsOnEquality");
            }
        }

        #endregion Properties

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Functions

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// MemberwiseClone copies both value fields and the PropertyChanged delegate, so the copy
        /// holds its own data but still notifies the source's subscribers.
        /// </summary>
        public SplitDimensionOnEquality GetCopy()
        {
            return (SplitDimensionOnEquality)this.MemberwiseClone();
        }

        #endregion Functions

        #endregion SplitDimensionOnEquality
    }
}
