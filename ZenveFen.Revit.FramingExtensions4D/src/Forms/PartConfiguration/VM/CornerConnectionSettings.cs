/*
 * Holds four connection settings for one corner: an L (or V) connection and a butt connection,
 * each for a first and a second layer, and gives them captions and images. Init replaces all four
 * with new objects and then labels them through InitDisplayAttributes, which edits the current
 * objects in place. GetSettings picks one of the four from a join's IsFirst flag and from whether
 * the butt slot is wanted.
 */
using Ac.Mui;
using Ac.WpfControls;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Repository.Configuration;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
    {
    /// <summary>
    /// The four slots start as new PartConnectionSettings with no captions until Init or
    /// InitDisplayAttributes runs.
    /// </summary>
    public class CornerConnectionSettings
        {
        //********************************************************************************************
        private PartConnectionSettings _lConnectionFirstLayerSettings = new PartConnectionSettings();
        private PartConnectionSettings _lConnectionSecondLayerSettings = new PartConnectionSettings();

        private PartConnectionSettings _buttConnectionFirstLayerSettings = new PartConnectionSettings();
        private PartConnectionSettings _buttConnectionSecondLayerSettings = new PartConnectionSettings();

        //********************************************************************************************
        public PartConnectionSettings LConnectionFirstLayerSettings
            {
            get => _lConnectionFirstLayerSettings;
            set => _lConnectionFirstLayerSettings = value;
            }

        public PartConnectionSettings LConnectionSecondLayerSettings
            {
            get => _lConnectionSecondLayerSettings;
            set => _lConnectionSecondLayerSettings = value;
            }

        public PartConnectionSettings ButtConnectionFirstLayerSettings
            {
            get => _buttConnectionFirstLayerSettings;
            set => _buttConnectionFirstLayerSettings = value;
            }

        public PartConnectionSettings ButtConnectionSecondLayerSettings
            {
            get => _buttConnectionSecondLayerSettings;
            set => _buttConnectionSecondLayerSettings = value;
            }

        //********************************************************************************************
        public void Init()
            {
            // Init builds new objects, so code elsewhere that kept references to the previous four
            // still holds the old ones. The numeric names given here are overwritten by the
            // InitDisplayAttributes(false) call at the end.
            LConnectionFirstLayerSettings = new PartConnectionSettings
                {
                DisplayName = "1",
                };

            LConnectionSecondLayerSettings = new PartConnectionSettings
                {
                DisplayName = "2",
                };

            ButtConnectionFirstLayerSettings = new PartConnectionSettings
                {
                DisplayName = "3",
                };

            ButtConnectionSecondLayerSettings = new PartConnectionSettings
                {
                DisplayName = "4",
                };

            InitDisplayAttributes( false );
            }

        public void InitDisplayAttributes( bool isVConnection )
            {
            // Each slot gets a localized caption and a fixed image key, and its secondary image is
            // cleared. The objects are changed in place, not replaced.
            ButtConnectionFirstLayerSettings.DisplayName = Localization.GetString( "globalCaptionButtConnectedWall" );
            ButtConnectionFirstLayerSettings.DisplayImage = "B1";
            ButtConnectionFirstLayerSettings.DisplayImageSecondary = "";

            ButtConnectionSecondLayerSettings.DisplayName = Localization.GetString( "globalCaptionButtConnectedWallSecondLayer" );
            ButtConnectionSecondLayerSettings.DisplayImage = "B2";
            ButtConnectionSecondLayerSettings.DisplayImageSecondary = "";

            LConnectionFirstLayerSettings.DisplayName = Localization.GetString( "globalCaptionLConnectedWall" );
            LConnectionFirstLayerSettings.DisplayImage = "L1";
            LConnectionFirstLayerSettings.DisplayImageSecondary = "";

            // The V flag changes only the captions of the two L slots. Their images stay L1 and
            // L2, and the butt slots look the same either way.
            if( isVConnection )
                {
                LConnectionFirstLayerSettings.DisplayName = Localization.GetString( "globalCaptionVConnectedWall" );
                }


            LConnectionSecondLayerSettings.DisplayName = Localization.GetString( "globalCaptionLConnectedWallSecondLayer" );
            LConnectionSecondLayerSettings.DisplayImage = "L2";
            LConnectionSecondLayerSettings.DisplayImageSecondary = "";

            if( isVConnection )
                {
                LConnectionSecondLayerSettings.DisplayName = Localization.GetString( "globalCaptionVConnectedWallSecondLayer" );
                }
            }

        /// <summary>
        /// partJoinInfo must not be null, because IsFirst is read on every path. The flag chooses
        /// the butt slot over the L slot, and IsFirst chooses the layer. For example, IsFirst false
        /// with getButtConnected left false returns LConnectionSecondLayerSettings, and IsFirst
        /// true with getButtConnected true returns ButtConnectionFirstLayerSettings.
        /// </summary>
        internal PartConnectionSettings GetSettings( PartJoinInfo partJoinInfo, bool getButtConnected = false )
            {
            if( getButtConnected )
                {
                if( partJoinInfo.IsFirst )
                    {
                    return ButtConnectionFirstLayerSettings;
                    }

                return ButtConnectionSecondLayerSettings;
                }

            if( partJoinInfo.IsFirst )
                {
                return LConnectionFirstLayerSettings;
                }

            return LConnectionSecondLayerSettings;
            }
        }
    }
