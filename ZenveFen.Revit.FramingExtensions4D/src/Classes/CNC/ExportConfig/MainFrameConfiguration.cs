/*
 * Groups the frame export settings into a pad-type configuration and a pad-nailing configuration,
 * each built through its own InitNew as the field initializers run. Individual values are edited
 * on those sub-objects, which raise their own change notifications.
 */
using ZenveFen.CollectionExtensions;

using ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class MainFrameConfiguration : ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.View.UiGroupCaption
    {
        public PadsConfiguration PadsSettings
        {
            get
            {
                return _padsSettings;
            }

            set
            {
                // Replacing a whole sub-configuration raises no change notification here, and a
                // null value is stored as is.
                _padsSettings = value;

            }
        }

        public PadsNailingConfiguration PadsNailingSettings
        {
            get
            {
                return _padsNailingSettings;
            }

            set
            {
                _padsNailingSettings = value;

            }
        }

        private PadsConfiguration _padsSettings = PadsConfiguration.InitNew();
        private PadsNailingConfiguration _padsNailingSettings = PadsNailingConfiguration.InitNew();

        public static MainFrameConfiguration InitNew()
        {
            MainFrameConfiguration configuration = new MainFrameConfiguration();

            return configuration;
        }


    }
}
