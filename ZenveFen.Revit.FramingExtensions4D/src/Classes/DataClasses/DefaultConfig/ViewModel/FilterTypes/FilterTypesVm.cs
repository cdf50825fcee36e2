/*
 * Turns the persisted filters of a TypesFilter into editable rule parameters and writes the edits
 * back into that same filter. It also supplies an element filter that combines the global types
 * filter with an extra predicate. FilterTypesVm first builds its parameters with
 * CreateCustomJoinRuleParameters. Pressing the command button then copies the UI state back
 * through UpdateRuleParameters before it invokes the refresh callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Serialization;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.Base;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes
{
    public class FilterTypesVm : RuleParameterProviderBase
    {
        private Document _doc;
        private bool _isInstanceConfiguration = true;
        private CustomConnectionBase _customConnection;

        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        private readonly TypesFilter _typesFilter;
        private Action _refreshConfigBinding;

        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }


        /// <summary>
        /// The refresh callback is stored here and runs only after UpdateRuleParameters has written
        /// the current UI values into the filter.
        /// </summary>
        public FilterTypesVm(TypesFilter typesFilter, Action refreshConfigBinding)
        {
            _refreshConfigBinding = refreshConfigBinding;
            _typesFilter = typesFilter;
            TAG = "CustomHeaderSill";

            DisplayName = "Types Filter";
            StudsType = Classes.Mark.StudType.INVALID;
        }

        /// <summary>
        /// Adds one rule parameter for each persisted filter, named with a running index. Any
        /// exception is swallowed, so parameters already added stay in the collection.
        /// </summary>
        public void CreateCustomJoinRuleParameters(Document doc, BeamTypesCahce beamCache, bool isModifyFrame = false)
        {
            try
            {
                int i = 0;
                List<Parameter> paramInstances = beamCache.GetAllTypeParameters();


                foreach (var persistedFilter in _typesFilter.Filters)
                {
                    // Name is set first, and i++ runs there, so ValueObject sees the incremented
                    // i. For example, with 3 filters i is 1, 2 and 3, and only the last filter
                    // passes false.
                    RuleParameters.Add(new RuleParameterExtended()
                    {
                        Name = "filterTypesRulesExtended" + (i++),
                        ValueObject = FilterTypesViewModel.GetDemoModel(doc, paramInstances, persistedFilter, i != _typesFilter.Filters.Count),
                        ReadOnly = isModifyFrame
                    });

                    // After the first filter, an empty rule and "(" are added. After the third,
                    // ")" is added. With three or more filters, the second and third are therefore
                    // grouped in brackets.
                    if (i == 1)
                    {
                        RuleParameters.Add(BottomPlateFrameInfoSingle.GetEmptyRule(GroupName));
                        RuleParameters.Add(RuleParameterExtended.CreateLabelTextParameter("roundBracketOpen", "("));
                    }
                    if (i == 3)
                    {
                        RuleParameters.Add(RuleParameterExtended.CreateLabelTextParameter("roundBracketClose", ")"));
                    }
                }

                var checkboxButton = new RuleParameterExtendedWithCommand()
                {
                    Name = "pickElementToOffsetFrom",
                    Command = new RelayCommandWithRS(
                        execute: param => RefreshTypesInComboboxClicked(),
                        canExecute: param => true),
                    CommandCaption = Ac.Mui.Localization.GetString("labelActivateTypesFilter"),
                    ReadOnly = isModifyFrame
                };

                RuleParameters.Add(checkboxButton);

            }
            catch
            {

            }

        }


        /// <summary>
        /// Writing the UI state back before the callback runs makes the refresh use the current
        /// selections. Without a callback, nothing is written.
        /// </summary>
        private void RefreshTypesInComboboxClicked()
        {
            if (_refreshConfigBinding != null)
            {
                UpdateRuleParameters();
                _refreshConfigBinding();
            }
        }


        /// <summary>
        /// Rule parameters are matched to _typesFilter.Filters by position in collection order, so
        /// their order must match the order in which they were created. Any exception ends the
        /// loop, and writes made before it are kept.
        /// </summary>
        public void UpdateRuleParameters()
        {
            try
            {
                int i = 0;
                foreach (var rp in RuleParameters.Where(x => x.Name.StartsWith("filterTypesRulesExtended")))
                {
                    var fto = rp.ValueObject as FilterTypesViewModel;
                    if (fto != null)
                    {
                        if (fto.CurrentCriteria != null)
                            _typesFilter.Filters[i].FilterCriteriaGuid = fto.CurrentCriteria.Guid;
                        if (fto.CurrentFilter != null)
                            _typesFilter.Filters[i].FilterByGuid = fto.CurrentFilter.Guid;
                        var stringValue = fto.CurrentSearchTerm;
                        try
                        {
                            // When CurrentFilter or its converter is null, CriteriaApi becomes
                            // null. When Convert throws, or returns null so that ToString throws,
                            // CriteriaApi keeps its previous value.
                            _typesFilter.Filters[i].CriteriaApi = (fto.CurrentFilter?.CriteriaValueConverterToApi)?.Convert(stringValue).ToString();
                        }
                        catch
                        {

                        }
                        _typesFilter.Filters[i].Criteria = stringValue;
                        _typesFilter.Filters[i].BooleanOperation = fto.CurrentBooleanOperation;
                    }

                    // The index advances even for parameters that are not FilterTypesViewModel,
                    // which keeps the positions aligned.
                    i++;
                }

            }
            catch
            {

            }
        }

    }

    /// <summary>
    /// Narrows a types filter with an extra predicate, and makes the uid depend on a postfix.
    /// </summary>
    public class TypesFilterInstanceWithAdditionalFilter : TypesFilterInstance
    {
        public Predicate<Element> AdditionalFilter;
        private readonly string _uidPostfix;

        public TypesFilterInstanceWithAdditionalFilter(TypesFilter typesFilter, Document doc,
            Predicate<Element> additionalFilter, string uidPostfix) : base(typesFilter, doc)
        {
            AdditionalFilter = additionalFilter;
            _uidPostfix = uidPostfix;
        }

        /// <summary>
        /// With the global types filter on, an element must pass both the base filter and
        /// AdditionalFilter. With it off, only AdditionalFilter decides. A null AdditionalFilter
        /// rejects every element.
        /// </summary>
        public override bool AllowElement(Element element)
        {
            if (GLOBAL_SETTINGS.ActivateTypesFilter)
            {
                if (base.AllowElement(element))
                {
                    return AdditionalFilter?.Invoke(element) ?? false;
                }
                return false;
            }
            else
            {
                return AdditionalFilter?.Invoke(element) ?? false;
            }
            
        }

        /// <summary>
        /// With the types filter off, the uid is the postfix alone, because the base filter plays
        /// no part in the result.
        /// </summary>
        public override string GetUid()
        {
            if (GLOBAL_SETTINGS.ActivateTypesFilter)
            {
                return base.GetUid() + _uidPostfix;
            }
            else
            {
                return _uidPostfix;
            }

        }
    }
}
