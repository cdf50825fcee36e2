/*
 * Groups four corner connection settings, one for each pairing of an outer or inner corner with
 * inner or outer sheathing, and each field starts as a new CornerConnectionSettings.
 * InitDisplayAttributes passes the same V-connection flag to all four, so the captions and images
 * of every slot in the set are refreshed together.
 */
using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using ZenveFen.Repository.Configuration;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
    {
    public class CornerConnectionSet
        {
        //********************************************************************************************
        private CornerConnectionSettings _outerCornerInnerSheatingSettings = new CornerConnectionSettings();
        private CornerConnectionSettings _outerCornerOuterSheatingSettings = new CornerConnectionSettings();
        private CornerConnectionSettings _innerCornerInnerSheatingSettings = new CornerConnectionSettings();
        private CornerConnectionSettings _innerCornerOuterSheatingSettings = new CornerConnectionSettings();

        //********************************************************************************************
        public CornerConnectionSettings OuterCornerInnerSheatingSettings
            {
            // The setters store whatever instance they are given, including null.
            // InitDisplayAttributes later edits the stored object itself.
            get => _outerCornerInnerSheatingSettings;
            set => _outerCornerInnerSheatingSettings = value;
            }

        public CornerConnectionSettings OuterCornerOuterSheatingSettings
            {
            get => _outerCornerOuterSheatingSettings;
            set => _outerCornerOuterSheatingSettings = value;
            }

        public CornerConnectionSettings InnerCornerInnerSheatingSettings
            {
            get => _innerCornerInnerSheatingSettings;
            set => _innerCornerInnerSheatingSettings = value;
            }

        public CornerConnectionSettings InnerCornerOuterSheatingSettings
            {
            get => _innerCornerOuterSheatingSettings;
            set => _innerCornerOuterSheatingSettings = value;
            }

        //********************************************************************************************
        public void InitDisplayAttributes( bool isVConnection )
            {
            // Each of the four properties must be non-null here, since each one is dereferenced.
            // The calls do not depend on each other, so their order does not matter.
            OuterCornerInnerSheatingSettings.InitDisplayAttributes( isVConnection );
            OuterCornerOuterSheatingSettings.InitDisplayAttributes( isVConnection );
            InnerCornerInnerSheatingSettings.InitDisplayAttributes( isVConnection );
            InnerCornerOuterSheatingSettings.InitDisplayAttributes( isVConnection );
            }
        }
    }
