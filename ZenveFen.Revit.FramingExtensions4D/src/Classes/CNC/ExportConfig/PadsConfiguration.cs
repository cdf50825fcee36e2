/*
 * Stores which kind of bottom pad and top pad to use, each as an enum value, and reports every
 * change through the inherited OnPropertyChanged so that bound views can refresh.
 */
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class PadsConfiguration : ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View.UiGroupCaption
    {

        
        public BottomPadType BottomPadsAs
        {
            get
            {
                return _bottomPadsAs;
            }
            set
            {
                _bottomPadsAs = value;
                // The string must match the property name exactly, and the notification fires even
                // when the new value equals the old one.
                OnPropertyChanged("BottomPadsAs");
            }
        }

        public TopPadType TopPadsAs
        {
            get
            {
                return _topPadsAs;
            }
            set
            {
                _topPadsAs = value;
                OnPropertyChanged("TopPadsAs");
            }
        }

        /// <summary>
        /// Both fields start at their enum's zero value, since InitNew sets nothing.
        /// </summary>
        private BottomPadType _bottomPadsAs;
        private TopPadType _topPadsAs;

        
        public static PadsConfiguration InitNew()
        {
            PadsConfiguration configuration = new PadsConfiguration();

            return configuration;
        }


    }
}
