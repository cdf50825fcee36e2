using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The page of one row of noggings: where the row goes (its placement page, the filter), or
    /// for an additional horizontal element that element's page, followed by the members each
    /// nogging of the row is built of (a custom connection).
    /// </summary>
    public class NoggingBlockVm : CustomJoinVmBase
    {
        private readonly NoggingInfoVM _filter;
        private readonly HorAdditionalElementVM _horAdditionalElementVM;

        public NoggingBlockVm(NoggingBlock noggingSettings, NoggingInfoVM filter, bool extendEnds, StudType studType,
            ConfigurationType configurationType, bool isFixedAnglesEnabled, TypesFilter typesFilter, Document doc,
            TypeOfNogging typeOfNogging, IEventAggregator eventAggregator, HorAdditionalElementVM horAdditionalElementVM = null)
            : base(noggingSettings.Block, extendEnds, studType, false, typesFilter, doc, false, eventAggregator)
        {
            _filter = filter;
            _horAdditionalElementVM = horAdditionalElementVM;
            Block = noggingSettings;
            ConfigurationType = configurationType;
            IsFixedAnglesEnabled = isFixedAnglesEnabled;
            TypeOfNogging = typeOfNogging;
            GroupName = "NoggingBlock";
            TAG = filter?.TAG ?? "Nogging";
            if (filter != null)
                Index = filter.Index;
        }

        public NoggingBlock Block { get; }

        public ConfigurationType ConfigurationType { get; }

        public bool IsFixedAnglesEnabled { get; }

        public TypeOfNogging TypeOfNogging { get; }

        /// <summary>
        /// The row's place among the rows of its kind, from 1.
        /// </summary>
        public int Index { get; private set; } = 1;

        public void SetIndex(int index)
        {
            Index = index;
            if (_filter != null)
                _filter.Index = index;
        }

        /// <summary>
        /// What the row's caption gets after its kind's name: the Roman number of rows after the
        /// first (" - II"), nothing for the first.
        /// </summary>
        public string GetIndexString()
        {
            return _filter?.GetRomanNumberFromIndex(Index) ?? string.Empty;
        }

        /// <summary>
        /// The placement page's parameters (without the type, which the block gives), then the
        /// block's.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
        {
            _ruleParameters.Clear();
            if (_filter != null)
            {
                _filter.CreateRuleParameters(doc, lengthFormat, beamCache, ct, mt, true);
                _ruleParameters.AddRange(_filter.RuleParameters);
            }
            if (_horAdditionalElementVM != null)
            {
                _horAdditionalElementVM.CreateRuleParameters(doc, beamCache, mt);
                _ruleParameters.AddRange(_horAdditionalElementVM.RuleParameters);
            }
            CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            _filter?.UpdateFromRuleParameters(doc);
            _horAdditionalElementVM?.UpdateFromRuleParameters(doc);
            UpdateCustomJoinParameters();
        }

        /// <summary>
        /// Runs the placement page's reaction to a change of its parameter of that name.
        /// </summary>
        public void RaisePropertyChanged(string ruleName)
        {
            var rp = _filter?.RuleParameters?.FindParameter(ruleName);
            if (rp != null)
                _filter.PropertyChangedMy(rp, null);
        }
    }
}
