/*
 * Labels four corner connection settings used for wall ends: two for the start end, split by inner
 * and outer sheathing, and two for free ends. InitDisplayAttributes first lets each
 * CornerConnectionSettings set its default captions and images with the V flag off. It then
 * overwrites the captions and image keys of all four slots in each set with free-end and start-end
 * ones. The secondary images cleared by that first call are left as they are, and the properties
 * only store and return the objects.
 */
using Ac.Mui;
using Ac.WpfControls;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Repository.Configuration;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
    {
    //********************************************************************************************
    public class FreeEndConnectionSet
        {
        //********************************************************************************************
        private CornerConnectionSettings _freeEndConnectionSheatingSettings = new CornerConnectionSettings();
        /// <summary>
        /// Each field starts with a new instance, so InitDisplayAttributes can run without the
        /// setters having been called. A null assigned through a setter makes that method throw.
        /// </summary>
        private CornerConnectionSettings _freeEndEndConnectionSheatingSettings = new CornerConnectionSettings();
        private CornerConnectionSettings _startEndConnectionInnerSheatingSettings = new CornerConnectionSettings();
        private CornerConnectionSettings _startEndConnectionOuterSheatingSettings = new CornerConnectionSettings();

        //********************************************************************************************
        public CornerConnectionSettings FreeEndConnectionSheatingSettings
            {
            get => _freeEndConnectionSheatingSettings;
            set => _freeEndConnectionSheatingSettings = value;
            }

        public CornerConnectionSettings FreeEndEndConnectionSheatingSettings
            {
            get => _freeEndEndConnectionSheatingSettings;
            set => _freeEndEndConnectionSheatingSettings = value;
            }

        public CornerConnectionSettings StartEndConnectionInnerSheatingSettings
            {
            get => _startEndConnectionInnerSheatingSettings;
            set => _startEndConnectionInnerSheatingSettings = value;
            }

        public CornerConnectionSettings StartEndConnectionOuterSheatingSettings
            {
            get => _startEndConnectionOuterSheatingSettings;
            set => _startEndConnectionOuterSheatingSettings = value;
            }

        //********************************************************************************************
        public void InitDisplayAttributes()
            {
            // The base call must come first. It rewrites every caption and image in the set, so
            // running it after the overrides below would undo them.
            StartEndConnectionInnerSheatingSettings.InitDisplayAttributes( false );
            StartEndConnectionInnerSheatingSettings.LConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeStartInnerSheathing" );
            StartEndConnectionInnerSheatingSettings.LConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeStartInnerSheathingSecondLayer" );
            // For the start end, the L slots carry start captions with images S1 and S2, while the
            // butt slots below carry free-end captions with E1 and E2.
            StartEndConnectionInnerSheatingSettings.LConnectionFirstLayerSettings.DisplayImage = "S1";
            StartEndConnectionInnerSheatingSettings.LConnectionSecondLayerSettings.DisplayImage = "S2";

            StartEndConnectionInnerSheatingSettings.ButtConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeEndInnerSheathing" );
            StartEndConnectionInnerSheatingSettings.ButtConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeEndInnerSheathingSecondLayer" );
            StartEndConnectionInnerSheatingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "E1";
            StartEndConnectionInnerSheatingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "E2";

            // The outer start-end set follows the same pattern as the inner one, using
            // outer-sheathing captions and the same S and E image keys. The two sets differ only
            // in caption text.
            StartEndConnectionOuterSheatingSettings.InitDisplayAttributes( false );
            // These two captions are looked up through Localization, while the other captions in
            // this method use FramingLocalizationUtils.
            StartEndConnectionOuterSheatingSettings.LConnectionFirstLayerSettings.DisplayName = Localization.GetString( "globalCaptionFreeStartOuterSheathing" );
            StartEndConnectionOuterSheatingSettings.LConnectionSecondLayerSettings.DisplayName = Localization.GetString( "globalCaptionFreeStartOuterSheathingSecondLayer" );
            StartEndConnectionOuterSheatingSettings.LConnectionFirstLayerSettings.DisplayImage = "S1";
            StartEndConnectionOuterSheatingSettings.LConnectionSecondLayerSettings.DisplayImage = "S2";

            StartEndConnectionOuterSheatingSettings.ButtConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeEndOuterSheathing" );
            StartEndConnectionOuterSheatingSettings.ButtConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeEndOuterSheathingSecondLayer" );
            StartEndConnectionOuterSheatingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "E1";
            StartEndConnectionOuterSheatingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "E2";

            // In the free-end set, the L slots take inner-sheathing captions with I1 and I2, and
            // the butt slots take outer-sheathing captions with O1 and O2. So the slot that
            // GetSettings returns when its butt flag is set carries the outer-sheathing caption.
            FreeEndConnectionSheatingSettings.InitDisplayAttributes( false );
            FreeEndConnectionSheatingSettings.LConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeEndInnerSheathing" );
            FreeEndConnectionSheatingSettings.LConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeEndInnerSheathingSecondLayer" );
            FreeEndConnectionSheatingSettings.LConnectionFirstLayerSettings.DisplayImage = "I1";
            FreeEndConnectionSheatingSettings.LConnectionSecondLayerSettings.DisplayImage = "I2";

            FreeEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeEndOuterSheathing" );
            FreeEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeEndOuterSheathingSecondLayer" );
            FreeEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "O1";
            FreeEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "O2";


            // The end-end set gets exactly the same captions and image keys as the free-end set
            // above. After this method, the two are told apart only by which property holds them.
            FreeEndEndConnectionSheatingSettings.InitDisplayAttributes( false );
            FreeEndEndConnectionSheatingSettings.LConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeEndInnerSheathing" );
            FreeEndEndConnectionSheatingSettings.LConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeEndInnerSheathingSecondLayer" );
            FreeEndEndConnectionSheatingSettings.LConnectionFirstLayerSettings.DisplayImage = "I1";
            FreeEndEndConnectionSheatingSettings.LConnectionSecondLayerSettings.DisplayImage = "I2";

            FreeEndEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeEndOuterSheathing" );
            FreeEndEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.DisplayName = FramingLocalizationUtils.GetString( "globalCaptionFreeEndOuterSheathingSecondLayer" );
            FreeEndEndConnectionSheatingSettings.ButtConnectionFirstLayerSettings.DisplayImage = "O1";
            FreeEndEndConnectionSheatingSettings.ButtConnectionSecondLayerSettings.DisplayImage = "O2";
            }
        }
    }
