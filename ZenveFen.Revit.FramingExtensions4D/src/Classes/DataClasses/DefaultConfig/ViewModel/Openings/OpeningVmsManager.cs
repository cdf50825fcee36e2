/*
 * Holds the view models of one opening's settings pages and keeps them in step with a
 * DefaultOpeningFrameInfoBase. CreateRuleParameters must run first: it stores the settings, builds
 * the king, trimmer, top and bottom trimmer, header and cripple pages over them, and can lock
 * every row. GetTabs and the locking pass both go through GetPages, which fixes the page order and
 * drops pages that were not built. UpdateFromRuleParameters writes back the settings' own rows and
 * then each page; null-conditional calls let it run before any page exists.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The settings pages of an opening (its general settings, kings, trimmers, top and bottom
    /// trimmers, headers, sill and cripples), built from the opening's settings and written back
    /// to them.
    /// </summary>
    public class OpeningVmsManager
    {
        /// <summary>
        /// These three values are fixed at construction and passed to every page this manager
        /// builds.
        /// </summary>
        private readonly TypesFilter _typesFilter;
        private readonly bool _extendEndsEnabled;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Holds the settings from the last CreateRuleParameters call; they form the first page and
        /// are passed to each header page.
        /// </summary>
        private DefaultOpeningFrameInfoBase _settings;
        private CustomKingLeftAndRightVm _kings;
        private CustomTrimmerLeftAndRightVm _trimmers;
        private CustomTopBottomTrimmerLeftAndRightVm _topTrimmers;
        private CustomTopBottomTrimmerLeftAndRightVm _bottomTrimmers;
        private CustomTopBottomCrippleVm _cripples;
        private readonly List<CustomHeaderVmBase> _headers = new List<CustomHeaderVmBase>();

        public OpeningVmsManager(TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator)
        {
            _typesFilter = typesFilter;
            _extendEndsEnabled = extendEndsEnabled;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Builds every page from the settings; with readOnly the pages only show the settings.
        /// </summary>
        public void CreateRuleParameters(DefaultOpeningFrameInfoBase settings, Document doc, BeamTypesCahce beamCache, ConfigurationType ct,
            StructuralMaterialType mt, bool readOnly, bool isInstanceConfiguration)
        {
            _settings = settings;
            // Without clearing, a second CreateRuleParameters call would add three more header
            // pages to the old ones.
            _headers.Clear();
            // The settings object builds its own general rows first, with an empty prefix and the
            // shared group ident.
            settings.CreateRuleParameters(doc, "", ComponentWithTypeVM.GroupIdent, ct, mt);

            _kings = new CustomKingLeftAndRightVm(settings, _eventAggregator);
            _kings.CreateRuleParameters(doc, beamCache, ct, mt, isInstanceConfiguration, _typesFilter, _extendEndsEnabled);
            _trimmers = new CustomTrimmerLeftAndRightVm(settings, _eventAggregator);
            _trimmers.CreateRuleParameters(doc, beamCache, ct, mt, isInstanceConfiguration, _typesFilter, _extendEndsEnabled);
            // One class serves both top and bottom trimmers; the type passed and the true or false
            // flag decide which one a page is.
            _topTrimmers = new CustomTopBottomTrimmerLeftAndRightVm(settings, settings.CustomTopTrimmerType, true, _eventAggregator);
            _topTrimmers.CreateRuleParameters(doc, beamCache, ct, mt, isInstanceConfiguration, _typesFilter, _extendEndsEnabled);
            _bottomTrimmers = new CustomTopBottomTrimmerLeftAndRightVm(settings, settings.CustomBottomTrimmerType, false, _eventAggregator);
            _bottomTrimmers.CreateRuleParameters(doc, beamCache, ct, mt, isInstanceConfiguration, _typesFilter, _extendEndsEnabled);

            // The header, top support header and sill pages are added in this order, and GetPages
            // keeps that order in the tabs.
            AddHeader(settings.CustommHeaderType, StudType.HeaderStud, doc, beamCache, ct, mt, isInstanceConfiguration);
            AddHeader(settings.CustommTopSupportHeaderType, StudType.TopSupportHeaderStud, doc, beamCache, ct, mt, isInstanceConfiguration);
            AddHeader(settings.CustomSillType, StudType.SillStud, doc, beamCache, ct, mt, isInstanceConfiguration);

            // The cripple pages take the top and bottom cripple blocks rather than the whole
            // settings object.
            _cripples = new CustomTopBottomCrippleVm(settings.TopCrippleBlock, settings.BottomCrippleBlock, _eventAggregator);
            _cripples.CreateRuleParameters(_extendEndsEnabled, isInstanceConfiguration, _typesFilter, doc, beamCache, ct, mt);

            // Locking runs after every page exists, so all rows, the general ones included, become
            // read-only; a page with no rows adds nothing.
            if (readOnly)
            {
                foreach (var rule in GetPages().SelectMany(x => GetRuleParameters(x) ?? Enumerable.Empty<Forms.RP.RuleParameterExtended>()))
                {
                    rule.ReadOnly = true;
                }
            }
        }

        private void AddHeader(CustomConnectionBase connection, StudType studType, Document doc, BeamTypesCahce beamCache, ConfigurationType ct,
            StructuralMaterialType mt, bool isInstanceConfiguration)
        {
            // Each header page receives the stored _settings, so AddHeader relies on _settings
            // having been set before it is called.
            var header = new CustomHeaderVmBase(connection, _extendEndsEnabled, studType, isInstanceConfiguration, _typesFilter, doc, _settings, _eventAggregator);
            header.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);
            _headers.Add(header);
        }

        private IEnumerable<IRuleParameterExtendedProvider> GetPages()
        {
            // The tab order is fixed: general settings, left and right kings, trimmers, top
            // trimmers and bottom trimmers, then the headers and cripples; a page that was not
            // built is null and is filtered out at the end.
            var pages = new List<IRuleParameterExtendedProvider>
            {
                _settings,
                _kings?.LeftKingsVm, _kings?.RightKingsVm,
                _trimmers?.LeftTrimmersVm, _trimmers?.RightTrimmersVm,
                _topTrimmers?.LeftVm, _topTrimmers?.RightVm,
                _bottomTrimmers?.LeftVm, _bottomTrimmers?.RightVm,
            };
            pages.AddRange(_headers);
            pages.Add(_cripples?.TopCrippleVM);
            pages.Add(_cripples?.BottomCrippleVM);
            return pages.Where(x => x != null);
        }

        /// <summary>
        /// Custom join pages supply RuleParameters and the settings object supplies
        /// RuleParametersB; any other page yields null, which the locking loop treats as empty.
        /// </summary>
        private static IEnumerable<Forms.RP.RuleParameterExtended> GetRuleParameters(IRuleParameterExtendedProvider page)
        {
            return (page as CustomJoinVmBase)?.RuleParameters ?? (page as DefaultOpeningFrameInfoBase)?.RuleParametersB;
        }

        /// <summary>The pages in the order the settings tree shows them.</summary>
        public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
        {
            // Builds a new collection from the current pages on each call.
            return new ObservableCollectionEx<IRuleParameterExtendedProvider>(GetPages());
        }

        /// <summary>Sets the beam type rows of the king and trimmer pages again, so their dependent rows follow.</summary>
        public void ReTriggerBeamTypesOpening()
        {
            // Only the king and trimmer pages are triggered again; the top and bottom trimmer,
            // header and cripple pages are left as they are.
            _kings?.ReTriggerBeamTypesOpening();
            _trimmers?.ReTriggerBeamTypesOpening();
        }

        /// <summary>Writes every page back to the settings.</summary>
        public void UpdateFromRuleParameters(DefaultOpeningFrameInfoBase settings, Document doc)
        {
            // The settings' own rows are written first, then each page in the order it was built;
            // pages that were not built are skipped.
            settings.UpdateFromRuleParameters(doc);
            _kings?.UpdateCustomJoinParameters();
            _trimmers?.UpdateCustomJoinParameters();
            _topTrimmers?.UpdateCustomJoinParameters();
            _bottomTrimmers?.UpdateCustomJoinParameters();
            _headers.ForEach(x => x.UpdateCustomJoinParameters());
            _cripples?.UpdateRuleParameters();
        }
    }
}
