using System.ComponentModel;
using Prism.Events;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// How the top and the bottom plates are split and shortened at a frame end, for the join's
    /// settings page: one list per plate with a row for each member of the plate block. The rows
    /// edit the join's <see cref="RotatableConnectionBase.PlatesSplitInfo"/> directly.
    /// </summary>
    public class TopAndBottomPlateSplitShortenVm : INotifyPropertyChanged
    {
        private readonly RotatableConnectionBase _connectionConfig;
        private readonly DefaultFrameInfo _defaultFrameInfo;
        private readonly IEventAggregator _eventAggregator;

        public event PropertyChangedEventHandler PropertyChanged;

        public TopAndBottomPlateSplitShortenVm(RotatableConnectionBase connectionConfig, DefaultFrameInfo defaultFrameInfo,
            IEventAggregator eventAggregator)
        {
            _connectionConfig = connectionConfig;
            _defaultFrameInfo = defaultFrameInfo;
            _eventAggregator = eventAggregator;
        }

        public PlateBlockSplitShortenVm TopPlate { get; private set; }

        public PlateBlockSplitShortenVm BottomPlate { get; private set; }

        private TopAndBottomPlateSplitShortenSettings Settings => _connectionConfig?.PlatesSplitInfo;

        /// <summary>Whether the split group is shown open; kept with the join's settings.</summary>
        public bool IsExpanded
        {
            get => Settings?.IsExpanded == true;
            set
            {
                if (Settings == null || Settings.IsExpanded == value) return;
                Settings.IsExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }

        /// <summary>Whether the plate ends are cut by the angle of the connection.</summary>
        public bool CutEndByConnectionAngle
        {
            get => Settings?.CutEndByConnectionAngle == true;
            set
            {
                if (Settings == null || Settings.CutEndByConnectionAngle == value) return;
                Settings.CutEndByConnectionAngle = value;
                OnPropertyChanged(nameof(CutEndByConnectionAngle));
            }
        }

        /// <summary>
        /// Builds the two plate lists (their split data brought to one entry per plate member) and
        /// returns the parameter that carries this view model onto the page. The types offered are
        /// those of each plate block, or uiData's where the block has none.
        /// </summary>
        public RuleParameterExtended CreateSplitParameters(bool isVJoin, bool isTJoin, CustomConnectionBaseUiData uiData,
            WallJoinType connectionType)
        {
            var settings = Settings;
            if (settings != null && _defaultFrameInfo != null)
            {
                settings.TopPlate = settings.TopPlate ?? new PlateSplitShortenSettings();
                settings.BottomPlate = settings.BottomPlate ?? new PlateSplitShortenSettings();
                if (_defaultFrameInfo.TopPlateSettings?.Block != null)
                {
                    TopPlate = new PlateBlockSplitShortenVm(settings.TopPlate, _defaultFrameInfo.TopPlateSettings,
                        FramingLocalizationUtils.GetString("globalCaptionTopPlate", "Top plate"));
                    TopPlate.CreateSplitParameters(isVJoin, isTJoin, uiData, connectionType);
                }
                if (_defaultFrameInfo.BottomPlateSettings?.Block != null)
                {
                    BottomPlate = new PlateBlockSplitShortenVm(settings.BottomPlate, _defaultFrameInfo.BottomPlateSettings,
                        FramingLocalizationUtils.GetString("globalCaptionBottomPlate", "Bottom plate"));
                    BottomPlate.CreateSplitParameters(isVJoin, isTJoin, uiData, connectionType);
                }
            }
            var parameter = new RuleParameterExtended
            {
                Name = "rpTopAndBottomPlateSplitShorten",
                Caption = FramingLocalizationUtils.GetString("globalCaptionPlateSplitParameters"),
                ToolTipDescription = "Black",
                ValueObject = this
            };
            parameter.DataType = typeof(TopAndBottomPlateSplitShortenVm);
            return parameter;
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
