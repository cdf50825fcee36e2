using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical
{
    /// <summary>
    /// The settings of vertical elements added to a frame: the type they are made of (the common
    /// type settings), their group (blank until the first is placed) and place in it, and the block
    /// they are built as with where it is locked (Settings). Older settings kept the lock fields,
    /// the side, the cut and build-in-place flat; Settings is made from them when first read.
    /// </summary>
    public class AdditionalVerticalInfo : CommonTypeInfoBase
    {
        private AdditionalVerticalBlockSettings _settings;

        public string GroupUid { get; set; } = "";

        public int Number { get; set; } = 1;

        public int NumberInGroup { get; set; } = 1;

        public MeasureDirection LockDirectionForm { get; set; }

        public InsertDirection DirectionFromSelected { get; set; }

        public double Offset { get; set; }

        public double DistanceFromLock { get; set; }

        public double Spacing { get; set; } = 1.0;

        public BraceAddPossiton AddToSide { get; set; }

        public BridgingCutType CutType { get; set; }

        public bool BuildInPlace { get; set; }

        /// <summary>
        /// Made from the older flat settings on first read when none was set or stored.
        /// </summary>
        public AdditionalVerticalBlockSettings Settings
        {
            get
            {
                if (_settings == null)
                {
                    _settings = AdditionalVerticalBlockSettingsUtils.Migrate(this);
                }
                return _settings;
            }
            set { _settings = value; }
        }
    }
}
