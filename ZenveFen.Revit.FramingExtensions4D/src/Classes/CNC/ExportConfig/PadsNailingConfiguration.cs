/*
 * Holds the pad nailing settings: an on/off switch, start, end and side offsets, a spacing, an
 * incremental spacing and a device index. Each setter stores the value and then calls the
 * inherited OnPropertyChanged with the property's name, so a bound view sees every edit. No setter
 * checks its input, so negative, zero or out-of-range values are kept exactly as given.
 */
using ZenveFen.CollectionExtensions;

using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class PadsNailingConfiguration : ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View.UiGroupCaption
    {
        public bool PerformPadsNailing
        {
            get
            {
                return _performPadsNailing;
            }

            set
            {
                _performPadsNailing = value;
                // The name passed must equal the property name exactly, or listeners bound to it
                // miss the change; the same holds for every setter below.
                OnPropertyChanged("PerformPadsNailing");
            }
        }

        public double StartOffset
        {
            get
            {
                return _startOffset;
            }

            set
            {
                _startOffset = value;
                OnPropertyChanged("StartOffset");
            }
        }

        public double EndOffset
        {
            get
            {
                return _endOffset;
            }

            set
            {
                _endOffset = value;
                OnPropertyChanged("EndOffset");
            }
        }

        public double SideOffset
        {
            get
            {
                return _sideOffset;
            }

            set
            {
                _sideOffset = value;
                OnPropertyChanged("SideOffset");
            }
        }

        public double NailingSpacing
        {
            get
            {
                return _nailingSpacing;
            }

            set
            {
                _nailingSpacing = value;
                OnPropertyChanged("NailingSpacing");
            }
        }

        public double IncrementalNailingSpacing
        {
            get
            {
                return _incrementalNailingSpacing;
            }

            set
            {
                _incrementalNailingSpacing = value;
                OnPropertyChanged("IncrementalNailingSpacing");
            }
        }

        public int NailingDeviceIndex
        {
            get
            {
                return _nailingDeviceIndex;
            }

            set
            {
                _nailingDeviceIndex = value;
                OnPropertyChanged("NailingDeviceIndex");
            }
        }




        /// <summary>
        /// Because InitNew does no setup, a new instance has nailing off, every offset and spacing
        /// at 0.0, and the device index at 0.
        /// </summary>
        private bool _performPadsNailing;
        private double _startOffset;
        private double _endOffset;
        private double _sideOffset;
        private double _nailingSpacing;
        private double _incrementalNailingSpacing;
        private int _nailingDeviceIndex;

        /// <summary>
        /// This is the same as calling the constructor, so callers get the field defaults above.
        /// </summary>
        public static PadsNailingConfiguration InitNew()
        {
            PadsNailingConfiguration configuration = new PadsNailingConfiguration();

            return configuration;
        }


    }
}
