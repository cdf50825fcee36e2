/*
 * Builds the editable rule parameters for a custom framing join on one side of an opening and
 * keeps them in step with the connection they describe. CustomJoinVmBase fixes a join identity
 * from the constructor arguments, fills a type combo, links each join item to that combo,
 * publishes the connection as one rule parameter and listens for database changes to a linked
 * configuration. CustomKingVmBase only sets names. CustomTrimmerVmBase adds boolean extension
 * rules and keeps their read-only states and values consistent whenever items or parameters
 * change. UpdateCustomJoinParameters reads edited values back into the connection, so for trimmers
 * the parameters must have been created first.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;
using ZenveFen.CollectionExtensions;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Prism.Events;
using System.ComponentModel;
using ZenveFen.CommonControls.UI.ItemsSelection;
using ZenveFen.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using ZenveFen.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Revit.WPFStyles.EventsHandlers.WeakAction;
using ZenveFen.Revit.WPFStyles.EventsHandlers.WeakAction;
using Document= Autodesk.Revit.DB.Document;

using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// Base view model for one custom join; the connection passed in is shared with the caller and
    /// is changed in place by both creation and update.
    /// </summary>
    public class CustomJoinVmBase : RuleParameterProviderBase
    {
        protected readonly Document _doc;
        protected readonly CustomConnectionBase _connection;
        private readonly TypesFilter _typesFilter;
        private readonly CustomJoinDrawDirection _drawDirection;
        private readonly bool _extendEndsEnabled;
        private readonly FrameOpeningType _openingType;
        private bool _isJoinedBottomTrimmerWindowWindow;
        /// <summary>
        /// Shared with subclasses; used to subscribe to database configuration changes and handed
        /// on to the connection definition.
        /// </summary>
        protected IEventAggregator _eventAggregator;

/// <summary>
/// Kept out of XML serialization; holds the parameters built by CreateCustomJoinRuleParameters,
/// ending with the one that wraps the connection.
/// </summary>
[XmlIgnore]
public ObservableCollectionEx<RuleParameterExtended> RuleParameters
{
      get
      {
          return _ruleParameters;
      }
      set
      {
          _ruleParameters = value;
      }
  }
  /// <summary>
  /// The constructor always overwrites this initializer, so the value seen at runtime is the
  /// caller's.
  /// </summary>
  private readonly bool _isInstanceConfiguration = true;
        protected ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// Defaults to F; copied into the join identity when parameters are created.
        /// </summary>
        protected WallJoinType _connectionType = WallJoinType.F;

        /// <summary>
        /// Only stores arguments; nothing is built until CreateCustomJoinRuleParameters runs. TAG
        /// is fixed to CustomHeaderSill here, so the VerticalNogging lookup in that method does not
        /// take effect unless TAG is reassigned.
        /// </summary>
        public CustomJoinVmBase(CustomConnectionBase customConnection, bool extendEndsEnabled, StudType studType,
            bool isInstanceConfiguration,
            TypesFilter typesFilter, Autodesk.Revit.DB.Document doc, bool isLeft,IEventAggregator eventAggregator,
            FrameOpeningType openingType = FrameOpeningType.StandardOpening, WallJoinType connectionType = WallJoinType.F, bool isJoinedBottomTrimmerWindowWindow = false)
  {
            _eventAggregator = eventAggregator;
            _isJoinedBottomTrimmerWindowWindow = isJoinedBottomTrimmerWindowWindow;
            _extendEndsEnabled = extendEndsEnabled;
            _doc = doc;
            _typesFilter = typesFilter;
            _isInstanceConfiguration = isInstanceConfiguration;
            _connection = customConnection;
            TAG = "CustomHeaderSill";
            StudsType = studType;
            // isLeft true gives RightToLeft; false gives LeftToRight.
            _drawDirection = isLeft ? CustomJoinDrawDirection.RightToLeft : CustomJoinDrawDirection.LeftToRight;
            _openingType = openingType;
            _connectionType = connectionType;
        }

        /// <summary>
        /// Builds the identity, the type combo, a placeholder configuration, per-item combos and
        /// the preview, adds the connection parameter and subscribes to database changes. Any
        /// exception ends the method silently, and the steps already done stay applied.
        /// </summary>
        public virtual void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache,ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
        {
            try
            {
                RuleParameterExtended rp = new RuleParameterExtended();
                // The same identity object goes to the UI data, the definition and the preview
                // below, so all three describe one join kind.
                CustomJoinTypeIdentity identity =
                    new CustomJoinTypeIdentity(StudsType, _drawDirection, _extendEndsEnabled, _openingType, ct, _isJoinedBottomTrimmerWindowWindow);
                identity.ConnectionType = _connectionType;
                _connection.UiData.Identity = identity;
                _connection.Definition.Identity = identity;

                rp.ComboBoxRevitVMDataContext = new ComboBoxRevitVM();

                var doc = _doc;

                // Fills rp's combo with the family symbols that pass the filter for this
                // configuration type; that item list is then shared with the connection and every
                // item.
                DefaultSettingsUtilities.FillBeamTypesWithFamilySymbols(doc, _typesFilter, beamCache,
                    GLOBAL_STATE.GetCurrentStructuralMaterialType(),
                    rp, GLOBAL_STATE.GetFamilyFilter(doc, ct, false), ct,
                    GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false), is2x4:false, window2x: false);

                _connection.ComboBoxRevitVMDataContext = rp.ComboBoxRevitVMDataContext;

                // Reduces to: instance configurations always get the placeholder, while type
                // configurations get it only when the definition already has items. The
                // placeholder carries GUID -1 and is marked valid so it can sit at index 0 of the
                // configuration list.
                if (_isInstanceConfiguration || !_isInstanceConfiguration && _connection.Definition.Items.Count > 0)
                {
                    CustomConnectionBaseBase cwt =
                        CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(_connection.Definition,
                            _connection.Definition, _connection);
                    cwt.ConfigurationName = Localization.GetString("listItemSelect", "-- Select --");
                    cwt.GUID = "-1";

                    cwt.IsConfigurationTypesValid = true;

                    _connection.UiData.AllAvailableConfigurations.Insert(0, cwt);
                }

                _connection.Definition.Items.ForEachExt(x =>
                {
                    // The lookup by name and family name is used only for the "VerticalNogging"
                    // tag; for every other tag the stored TypeUID picks the selection. If the
                    // combo selects a different type than the one stored, the stored type is
                    // overwritten with the selected one so the definition matches what the user
                    // sees. A stored type that the combo does not offer selects none and is kept.
                    var item = _connection.ComboBoxRevitVMDataContext.Items.FirstOrDefault(y =>
                        y.Name == x.TypeDefinition.TypeName && y.FamilyName == x.TypeDefinition.TypeFamilyName);
                    x.ComboBoxRevitVMDataContext = new ComboBoxRevitVM(_connection.ComboBoxRevitVMDataContext.Items,
                        item != null && TAG == "VerticalNogging" ? item.TypeUID : x.TypeDefinition.TypeUID);
                    if (x.ComboBoxRevitVMDataContext.SelectedItem != null && x.TypeDefinition.TypeUID != x.ComboBoxRevitVMDataContext.SelectedItem.TypeUID)
                    {
                        x.TypeDefinition.TypeUID = x.ComboBoxRevitVMDataContext.SelectedItem.TypeUID;
                        x.TypeDefinition.TypeName = x.ComboBoxRevitVMDataContext.SelectedItem.Name;
                        x.TypeDefinition.TypeFamilyName = x.ComboBoxRevitVMDataContext.SelectedItem.FamilyName;
                    }
                });

                // Both the item type definition and, where present, the nested join item type
                // definition get the current document.
                _connection.Definition.Items.ForEachExt(x => { x.TypeDefinition._doc = _doc; });
                _connection.Definition.Items.Where(x => { return x.JoinItemDefinition?.TypeDefinition != null; }).ForEachExt(x =>
                    x.JoinItemDefinition.TypeDefinition._doc = _doc);

                // The preview lists each item's JoinItemDefinition under the same identity as the
                // definition.
                _connection.UiData.PreviewData = new CustomJoinVm()
                {
                    Items = new ObservableCollectionEx<ItemInJoinVm>(_connection.Definition.Items.Select(x =>
                    {
                        return x.JoinItemDefinition;
                    })),
                    Identity = identity
                };

                // Lets the definition raise a change notification for AllAvailableConfigurations
                // on the UI data.
                _connection.Definition.RaiseConfigurationListChangedEvent = new WeakAction(() => { _connection.UiData.OnPropertyChanged("AllAvailableConfigurations"); }) ;
                _connection.Definition._eventAggregator = _eventAggregator;

                // The whole connection travels as the value of one parameter named
                // customJoinRuleParameter.
                RuleParameterExtended joinData = new RuleParameterExtended();
                joinData.Name = "customJoinRuleParameter";
                joinData.ValueObject = _connection;
                RuleParameters.Add(joinData);
                // Each call adds another subscription and, when the condition above holds, another
                // placeholder entry.
                _eventAggregator.GetEvent<JoinDatabaseConfigurationChanged>()
                    .Subscribe(JoinConfigurationInDatabaseChanged);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Refreshes every item's type information from the document and copies DepthByLayer into
        /// IsDepthDefinedByExternalSources, both for the item type and for the nested join item
        /// type. An exception stops the loop silently, so later items are left unrefreshed.
        /// </summary>
        public virtual void UpdateCustomJoinParameters()
        {
            try
            {
                foreach (CustomJoinItemWithType item in _connection.Definition.Items)
                {
                    item.TypeDefinition.UpdateTypeInfo(_doc, false);
                    item.TypeDefinition.IsDepthDefinedByExternalSources = item.JoinItemDefinition.DepthByLayer;
                    if (item.JoinItemDefinition?.TypeDefinition != null)
                    {
                        item.JoinItemDefinition.TypeDefinition.UpdateTypeInfo(_doc, false);
                        item.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources = item.JoinItemDefinition.DepthByLayer;
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// The connection takes a clone of the stored configuration only when it is linked to a
        /// configuration, the configuration names match and both identities map to the same
        /// configuration folder; otherwise the change is ignored.
        /// </summary>
        private void JoinConfigurationInDatabaseChanged(CustomConnectionBaseBase joinInDatabase)
        {
            try
            {
                if (_connection.Definition.LinkWithConfiguration
                    && joinInDatabase.ConfigurationName == _connection.Definition.ConfigurationName
                    && CustomJoinVmRepository.GetConfigurationFolderName(joinInDatabase.Identity) ==
                    CustomJoinVmRepository.GetConfigurationFolderName(_connection.Definition.Identity))
                {
                    _connection.AssignConfigurationFromDatabase(joinInDatabase.CloneXML(), _eventAggregator);
                }
            }
            catch
            {
            }
        }
    }


    /// <summary>
    /// King join view model; only the display and group names differ from the base. Example: for a
    /// left side the name is Custom followed by the localized king caption and Left.
    /// </summary>
    public class CustomKingVmBase : CustomJoinVmBase
    {
        public CustomKingVmBase(CustomConnectionBase customConnection, bool extendEndsEnabed,
           StudType studType,bool isInstanceConfiguration, TypesFilter typesFilter,
            Autodesk.Revit.DB.Document doc, bool isLeft, IEventAggregator eventAggregator) : base(customConnection, extendEndsEnabed, studType, isInstanceConfiguration,
                typesFilter, doc, isLeft,eventAggregator)
        {

            DisplayName = "Custom ";
            GroupName = "King";
            
            DisplayName += FramingLocalizationUtils.GetString("globalCaptionKingTabName");
            if (isLeft)
            {
                DisplayName += " Left";
            }
            else
            {
                DisplayName += " Right";
            }
        }
    }


    /// <summary>
    /// Trimmer join view model. It puts boolean extension rules before the base connection
    /// parameter and keeps them consistent with what the trimmer items allow.
    /// </summary>
    public class CustomTrimmerVmBase : CustomJoinVmBase
    {
        /// <summary>
        /// Same object as the base _connection, held with its trimmer type to reach the extension
        /// flags.
        /// </summary>
        private readonly CustomTrimmerConnection _customConnection;
        /// <summary>
        /// Queried on every recheck, so the answer follows the current kings rather than the state
        /// at construction.
        /// </summary>
        private readonly Func<bool> _hasKingsOnSide;

        public CustomTrimmerVmBase(CustomTrimmerConnection customConnection, bool extendEndsEnabled,
            StudType studType,bool isInstanceConfiguration,
            TypesFilter typesFilter, Autodesk.Revit.DB.Document doc, bool isLeft, Func<bool> hasKingsOnSide,
            IEventAggregator eventAggregator) : base(customConnection, extendEndsEnabled, studType, isInstanceConfiguration,
            typesFilter, doc, isLeft, eventAggregator)
        {
            _customConnection = customConnection;
            _hasKingsOnSide = hasKingsOnSide;
            DisplayName = "Custom ";
            GroupName = "Trimmer";
            DisplayName += FramingLocalizationUtils.GetString("globalCaptionTrimmer");
            if (isLeft)
            {
                DisplayName += " Left";
            }
            else
            {
                DisplayName += " Right";
            }
        }

        /// <summary>
        /// Adds the extension rules before calling the base, so they come ahead of the connection
        /// parameter. After the base has filled the items, item changes and parameter changes both
        /// rerun the consistency check.
        /// </summary>
        public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache,ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
        {
            // GroupName prefixes each parameter name, so every lookup below and in the update uses
            // GroupName plus the same suffix.
            RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter(
                GroupName + "extendHeaderSillIfAvailableRule",
                Localization.GetString("globalCaptionExtendHeaderSillIfAvailable"),
                _customConnection.ExtendSillAndHeaderIfAvailable,true, GroupName));
            RuleParameters.Add(
                RuleParameterExtended.CreateBooleanParameter(GroupName + "extendHeaderIfAvailableRule",
                    Localization.GetString("globalCaptionExtendHeader"),
                    _customConnection.ExtendHeader,true, GroupName));
            RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter(
                GroupName + "extendSillIfAvailableRule",
                Localization.GetString("globalCaptionExtendSill"),
                _customConnection.ExtendSill,false, GroupName));
            {
                RuleParameterExtended rp = new RuleParameterExtended()
                {
                    Group = GroupName,
                    Name = GroupName + "insertSupportStudIfExtendedRule",
                    Caption = Localization.GetString("globalCaptionInsertSupportStudIfExtended"),
                    ValueString = Convert.ToString(_customConnection.InsertSupportStudIfExtended)
                };
                rp.SetDataType(typeof(bool));
                RuleParameters.Add(rp);
            }
            {
                // Added hidden, but still read back in UpdateCustomJoinParameters.
                RuleParameterExtended rp = new RuleParameterExtended()
                {
                    IsVisible=false,
                    Group = GroupName,
                    Name = GroupName + "insertAdditionalStudIfExtendedRule",
                    Caption = Localization.GetString("globalCaptionInsertAdditionalStudIfExtended"),
                    ValueString = Convert.ToString(_customConnection.InsertAdditionalStudIfExtended)
                };
                rp.SetDataType(typeof(bool));
                RuleParameters.Add(rp);
            }
            {
                // Kept in its own group; UpdateCustomJoinParameters reads it through
                // UpdateBoolean, passing in the current connection value.
                RuleParameterGroup aInGroup = new RuleParameterGroup("x","");
                aInGroup.Add(RuleParameterExtended.CreateBooleanParameter(GroupName + "ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints",
                    FramingLocalizationUtils.GetString("globalCaptionConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints"),
                    _customConnection.ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints, true, GroupName));
                RuleParameters.Add(aInGroup);
            }
            base.CreateCustomJoinRuleParameters(beamCache,ct, mt);
            _customConnection.Definition.Items.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => _customConnection.Definition.Items.PropertyChanged -= h);
            RuleParameters.PropertyChanged += PropertyChangedMy;

            // Initial pass, so read-only states and values match the stored flags before any edit.
            // It passes a string as sender, which takes the branch that clears extend header when
            // both header flags are on.
            ExtendHeaderSillVisibleChanged(GroupName + "extendHeaderSillIfAvailableRule");
        }

        /// <summary>
        /// Copies each rule value back to the connection in a fixed order. If a parameter is
        /// missing, the exception ends the copying at that point, but the base update still runs
        /// because it is outside the try.
        /// </summary>
        public override void UpdateCustomJoinParameters()
        {
            try
            {
                _customConnection.ExtendSillAndHeaderIfAvailable = RuleParameters
                    .FindParameter(GroupName + "extendHeaderSillIfAvailableRule")
                    .GetValueBoolean();

                _customConnection.ExtendHeader = RuleParameters
                    .FindParameter(GroupName + "extendHeaderIfAvailableRule")
                    .GetValueBoolean();

                _customConnection.ExtendSill = RuleParameters
                    .FindParameter(GroupName + "extendSillIfAvailableRule")
                    .GetValueBoolean();

                _customConnection.InsertSupportStudIfExtended = RuleParameters
                    .FindParameter(GroupName + "insertSupportStudIfExtendedRule")
                    .GetValueBoolean();

                _customConnection.InsertAdditionalStudIfExtended = RuleParameters
                    .FindParameter(GroupName + "insertAdditionalStudIfExtendedRule")
                    .GetValueBoolean();

                _customConnection.ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints = RuleParameters
                    .UpdateBoolean(GroupName + "ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints",
                        _customConnection.ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints);
            }
            catch
            {
            }

            base.UpdateCustomJoinParameters();
        }

        /// <summary>
        /// Shared by the item and parameter subscriptions; the sender is passed on so the check can
        /// tell which flag was just changed.
        /// </summary>
        private void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                ExtendHeaderSillVisibleChanged(sender);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enforces the rules between the flags. Extend header needs header-passing trimmers,
        /// extend sill needs sill-passing trimmers, and the combined flag needs both; a flag that
        /// is not allowed becomes read-only and is set to false. Extend header and the combined
        /// flag exclude each other, and the support stud flag is editable only while the combined
        /// flag is on.
        /// </summary>
        private void ExtendHeaderSillVisibleChanged(object sender)
        {
            try
            {
                bool isExtendHeadersAllowed = IsExtendHeadersAllowed();
                bool isExtendSillsAllowed = IsExtendSillsAllowed();
                bool isExtendHeaderSillAllowed = isExtendHeadersAllowed && isExtendSillsAllowed;

                RuleParameterExtended paramExtendHeaders = RuleParameters.FindParameter(GroupName + "extendHeaderIfAvailableRule");
                RuleParameterExtended paramExtendSill = RuleParameters.FindParameter(GroupName + "extendSillIfAvailableRule");
                RuleParameterExtended paramExtendHeaderSill = RuleParameters.FindParameter(GroupName + "extendHeaderSillIfAvailableRule");

                paramExtendHeaders?.SetReadOnly(!isExtendHeadersAllowed);

                paramExtendSill?.SetReadOnly(!isExtendSillsAllowed);

                paramExtendHeaderSill?.SetReadOnly(!isExtendHeaderSillAllowed);

                
                if (!isExtendHeadersAllowed && paramExtendHeaders?.GetValueBoolean() == true)
                {
                    paramExtendHeaders.ValueString = false.ToString();
                }
                if (!isExtendHeaderSillAllowed && paramExtendHeaderSill?.GetValueBoolean() == true)
                {
                    paramExtendHeaderSill.ValueString = false.ToString();
                }
                if (!isExtendSillsAllowed && paramExtendSill?.GetValueBoolean() == true)
                {
                    paramExtendSill.ValueString = false.ToString();
                }


                // When both are on, the one just changed wins. Example: with the combined flag on,
                // ticking extend header clears the combined flag. Any other sender, including the
                // combined flag, the collection or the initial call, clears extend header instead.
                if (paramExtendHeaders?.GetValueBoolean() == true && paramExtendHeaderSill?.GetValueBoolean() == true)
                {

                    if (sender is RuleParameterExtended)
                    {
                        RuleParameterExtended sp = sender as RuleParameterExtended;
                        if (sp.Name == GroupName + "extendHeaderIfAvailableRule")
                        {
                            paramExtendHeaderSill.ValueString = false.ToString();
                        }
                        else
                        {
                            paramExtendHeaders.ValueString = false.ToString();
                        }
                        
                    }
                    else
                    {
                        paramExtendHeaders.ValueString = false.ToString();
                    }
                }


                // Read after the exclusion step, so it reflects the final combined value rather
                // than the allowed state computed above.
                bool isExtendHeaderSillAllowed2 = paramExtendHeaderSill?.GetValueBoolean() ?? false;

                var supportStudParam = RuleParameters.FindParameter(GroupName + "insertSupportStudIfExtendedRule");
                supportStudParam?.SetReadOnly(!isExtendHeaderSillAllowed2);

                if (!isExtendHeaderSillAllowed2 && supportStudParam?.GetValueBoolean() == true)
                {
                    supportStudParam.ValueString = false.ToString();
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// False when there are no kings on this side. Otherwise it is true only if every item has
        /// a trimmer type that may pass at header level or has a count of zero; with no items, All
        /// gives true. Any exception gives false.
        /// </summary>
        private bool IsExtendHeadersAllowed()
        {
            bool isTrimmerExtendToHeader = false;
            if (_hasKingsOnSide())
            {
                try
                {
                    isTrimmerExtendToHeader = _customConnection.Definition.Items.All(item =>
                        TrimmerTypeUtils.IsTrimmerAllowingToPassAtHeaderLevel(
                            item.JoinItemDefinition.TrimmerData
                                .TrimmerType, StudType.HeaderStud) ||
                        item.JoinItemDefinition.Count == 0);
                }
                catch
                {
                    isTrimmerExtendToHeader = false;
                }
            }
            return isTrimmerExtendToHeader;
        }

        /// <summary>
        /// Same rule as IsExtendHeadersAllowed, checked at sill level.
        /// </summary>
        private bool IsExtendSillsAllowed()
        {
            bool isTrimmerExtendToSill = false;
            if (_hasKingsOnSide())
            {
                try
                {
                    isTrimmerExtendToSill = _customConnection.Definition.Items.All(item =>
                        TrimmerTypeUtils.IsTrimmerAllowingToPassAtSillLevel(item.JoinItemDefinition.TrimmerData
                            .TrimmerType) || item.JoinItemDefinition.Count == 0);
                }
                catch
                {
                    isTrimmerExtendToSill = false;
                }
            }
            return isTrimmerExtendToSill;
        }

    }
}
