/*
 * Builds an editable tree of RuleParameterExtended entries from a ToolSettings object, watches the
 * entries for edits, and writes the edited values back into the same object. CreateRuleParameters
 * must run first. It creates one root entry, a set of group entries whose ValueObject holds a
 * child collection, and a flat _allParameters list of every child entry. It then runs
 * ShowHideSettings, which uses the visibility of the OpenAllSettingsRule entry as a toggle for the
 * less common settings. PropertyChangedMy forwards edits and makes a few entries react to others.
 * UpdateFromRuleParameters copies values back by entry name, so each name string must match
 * between the create, visibility and update code.
 */
using System;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Common;
using Ac.Mui;
using System.Xml.Serialization;
using System.ComponentModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// View model for one ToolSettings instance. It is an IRuleParameterExtendedProvider, so it
    /// supplies the RuleParameters tree, GroupName, TAG and IsVisible for display. The tree is not
    /// built by the constructor; CreateRuleParameters has to be called before RuleParameters,
    /// _allParameters or the group fields hold anything.
    /// </summary>
    public class TypeToolSettingsVM : IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true, so the provider is shown until a caller sets it otherwise; nothing in this
        /// class changes it.
        /// </summary>
        private bool _isVisible = true;

        /// <summary>
        /// The settings object is both the source of every initial value in CreateRuleParameters
        /// and the target of every write in UpdateFromRuleParameters. Replacing it through Base
        /// does not rebuild the existing entries.
        /// </summary>
        private ToolSettings _base;
        /// <summary>
        /// Top-level collection handed out through RuleParameters. After CreateRuleParameters it
        /// holds a single root entry, and all other entries sit below that root.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
        /// <summary>
        /// Flat list of the leaf entries from every child collection, filled by AddToAllParameters.
        /// It does not hold the group entries or the root. Every lookup by name (visibility,
        /// read-only, update) searches this list. It is assigned only in CreateRuleParameters.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _allParameters;

        /// <summary>
        /// Outside listener for edits to entries. PropertyChangedMy calls it for each change, and
        /// CreateTypeAllowToRenameType calls it once during building. XmlIgnore keeps the delegate
        /// out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;
        /// <summary>
        /// The group entries kept as fields are the ones whose visibility ShowHideSettings sets
        /// directly after creation. The frame-problems and both assembly groups are only locals in
        /// CreateRuleParameters.
        /// </summary>
        private RuleParameterExtended _typeParametersMiscGroup;
        private RuleParameterExtended _typeParametersOptimizationGroup;
        private RuleParameterExtended _typeParametersZJustificationGroup;
        private RuleParameterExtended _typeParametersVirtualLayersGroup;
        private RuleParameterExtended _typeParametersRoofFramingOptionsGroup;
        private RuleParameterExtended _typeParametersCreateNewTypesGroup;
        private RuleParameterExtended _typeParametersAllowToRenameTypesGroup;
        private RuleParameterExtended _typeParametersCustomStudOptionsGroup;
        /// <summary>
        /// Starts as INVALID; this class only stores and returns it through StudsType.
        /// </summary>
        private StudType _studsType = StudType.INVALID;
        /// <summary>
        /// Callback supplied by the constructor's caller; PropertyChangedMy passes it the current
        /// boolean value of the activateTypesFilter entry.
        /// </summary>
        private Action<bool> _showHideTypesFilterTab;
        /// <summary>
        /// Created once per view model from the document. It supplies the initial virtual-layer
        /// values and receives the sync call after they are written back.
        /// </summary>
        private ProjectVirtualLayerSettingsManager _projectVirtualLayerSettingsManager;

        /// <summary>
        /// Direct access to the wrapped ToolSettings; reading it after UpdateFromRuleParameters
        /// gives the edited values.
        /// </summary>
        public ToolSettings Base
        {
            get { return _base; }
            set { _base = value; }
        }

        /// <summary>
        /// Declared for INotifyPropertyChanged. Change notifications from the entries go out
        /// through PropertyChangedHandler in this class.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Null until CreateRuleParameters runs; afterwards it holds the single root entry.
        /// </summary>
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }

        /// <summary>
        /// Always returns the localized "Modify Settings" caption, with the English text as the
        /// fallback.
        /// </summary>
        public string GroupName
        {
            get
            {
                return
                    Ac.Mui.Localization.GetString("globalCaptionModifySettings", "Modify Settings");
            }
            // Assignments are discarded, so binding or deserialization cannot change the caption.
            set
            {
                // ignored
            }
        }

        /// <summary>
        /// Excluded from XML serialization, so a deserialized instance starts from the field
        /// default of true.
        /// </summary>
        [XmlIgnore]
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        /// <summary>
        /// Returns GroupName, so it is the same localized caption; writes are discarded like those
        /// of GroupName.
        /// </summary>
        [XmlIgnore]
        public string TAG
        {
            get { return GroupName; }
            set
            {
                // ignored
            }
        }

        /// <summary>
        /// Plain auto-property; no code in this class reads or sets it.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Backed by _studsType, which starts as StudType.INVALID.
        /// </summary>
        public StudType StudsType
        {
            get { return _studsType; }
            set { _studsType = value; }
        }

        /// <summary>
        /// Stores the settings and the visibility callback and builds the virtual-layer manager for
        /// the document. It creates no entries, so the object cannot be displayed or updated until
        /// CreateRuleParameters has run.
        /// </summary>
        public TypeToolSettingsVM(ToolSettings toolSettings, Document doc, Action<bool> showHideTypesFilterTab)

        {
            _showHideTypesFilterTab = showHideTypesFilterTab;
            _base = toolSettings;
            _projectVirtualLayerSettingsManager = new ProjectVirtualLayerSettingsManager(doc);
        }

        /// <summary>
        /// Rebuilds the whole tree from _base. A root entry holds the common collection. That
        /// collection holds eleven group entries in display order, and each group's ValueObject is
        /// a child collection filled by one Create helper. The helpers also append their entries to
        /// _allParameters. Any exception inside the try is swallowed and leaves whatever was built
        /// so far. The method then calls ShowHideSettings twice in a row. isInstanceSettings is not
        /// read.
        /// </summary>
        public void CreateRuleParameters(Document doc, StructuralMaterialType mt, bool isInstanceSettings = false)
        {
            try
            {

                // Both collections are replaced rather than cleared, so a second call drops every
                // entry and subscription from the first and starts again from the current _base
                // values.
                _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
                _allParameters = new ObservableCollectionEx<RuleParameterExtended>();
                ObservableCollectionEx<RuleParameterExtended> typeParameters = new ObservableCollectionEx<RuleParameterExtended>();
                ObservableCollectionEx<RuleParameterExtended> typeParametersRoofFramingOptions = new ObservableCollectionEx<RuleParameterExtended>();
                ObservableCollectionEx<RuleParameterExtended> typeParametersCreateNewTypes = new ObservableCollectionEx<RuleParameterExtended>();
                ObservableCollectionEx<RuleParameterExtended> typeParametersCustomStudOptions = new ObservableCollectionEx<RuleParameterExtended>();
                ObservableCollectionEx<RuleParameterExtended> typeParametersAllowToRenameTypes = new ObservableCollectionEx<RuleParameterExtended>();
                ObservableCollectionEx<RuleParameterExtended> typeParametersVirtualLayers = new ObservableCollectionEx<RuleParameterExtended>();
                ObservableCollectionEx<RuleParameterExtended> typeParametersFrameProblemsResolutions = new ObservableCollectionEx<RuleParameterExtended>();
                ObservableCollectionEx<RuleParameterExtended> typeParametersAssembly = new ObservableCollectionEx<RuleParameterExtended>();
                ObservableCollectionEx<RuleParameterExtended> typeParametersAssemblySecond = new ObservableCollectionEx<RuleParameterExtended>();

                ObservableCollectionEx<RuleParameterExtended> typeParametersMisc = new ObservableCollectionEx<RuleParameterExtended>();
                ObservableCollectionEx<RuleParameterExtended> typeParametersOptimization = new ObservableCollectionEx<RuleParameterExtended>();
                ObservableCollectionEx<RuleParameterExtended> typeParametersZjustification = new ObservableCollectionEx<RuleParameterExtended>();
                // Root entry. Its ValueObject is the common collection, so the whole tree hangs
                // under it. It is added to _ruleParameters only at the end, after all child
                // collections are filled.
                var writeEnd = new RuleParameterExtended()
                {
                    Name = "typeParameters_Rule",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionCommonSettingsForAllConfigurations", "Common Settings for All Configurations"),
                    ValueObject = typeParameters
                };

                // Every group entry sets ToolTipDescription to a colour word, "Black" or "Green",
                // and most have an empty or single-space caption. These groups are containers, and
                // their ValueObject is the child collection filled later in this method.
                _typeParametersVirtualLayersGroup = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "typeParametersVirtualLayers_Rule",
                    Caption = "",
                    ValueObject = typeParametersVirtualLayers
                };
                // Roof framing options are visible only when GLOBAL_STATE reports a floor or roof.
                // ShowHideSettings does not touch this group, so this choice made at creation
                // stays.
                _typeParametersRoofFramingOptionsGroup = new RuleParameterExtended()
                {
                    ToolTipDescription = "Green",
                    IsVisible = GLOBAL_STATE.IsFloorRoof(),
                    Caption = " ",
                    Name = "_typeParametersRoofFramingOptionsGroup",
                    ValueObject = typeParametersRoofFramingOptions
                };

                // The create-new-types group is shown only for the steel tool; this is also
                // decided once at creation.
                _typeParametersCreateNewTypesGroup = new RuleParameterExtended()
                {
                    ToolTipDescription = "Green",
                    IsVisible = GLOBAL_STATE.IsSteelTool(),
                    Caption = " ",
                    Name = "_typeParametersCreateNewTypesGroup",
                    ValueObject = typeParametersCreateNewTypes
                };

                // No visibility is set here. ShowHideSettings later sets it to the toggle value
                // and-ed with GLOBAL_STATE.IsWoodTool().
                _typeParametersCustomStudOptionsGroup = new RuleParameterExtended()
                {
                    ToolTipDescription = "Green",
                    Caption = " ",
                    Name = "_typeParametersCustomStudOptionsGroup",
                    ValueObject = typeParametersCustomStudOptions
                };

                _typeParametersAllowToRenameTypesGroup = new RuleParameterExtended()
                {
                    ToolTipDescription = "Green",
                    Caption = " ",
                    Name = "_typeParametersAllowToRenameTypesGroup",
                    ValueObject = typeParametersAllowToRenameTypes
                };

                // This group and the two assembly groups below are locals. Once this method
                // returns, no code in the class can change their visibility.
                var typeParametersFrameProblemsResolutionsGroup = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "typeParametersFrameProblemsResolutionsGroup",
                    Caption = "",
                    ValueObject = typeParametersFrameProblemsResolutions
                };
                var typeParametersAssemblyGroup = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "typeParametersAssemblyGroup_Rule",
                    Caption = "",
                    ValueObject = typeParametersAssembly
                };
                var typeParametersAssemblyGroupSecond = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "typeParametersAssemblyGroupSecond_Rule",
                    Caption = "",
                    ValueObject = typeParametersAssemblySecond
                };
                _typeParametersMiscGroup = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "typeParametersMiscGroup_Rule",
                    Caption = "",
                    ValueObject = typeParametersMisc
                };
                // The optimization group starts hidden. ShowHideSettings then sets its visibility
                // to the toggle value.
                _typeParametersOptimizationGroup = new RuleParameterExtended()
                {
                    ToolTipDescription = "Green",
                    Name = "typeParametersOptimizationGroup",
                    Caption = "",
                    ValueObject = typeParametersOptimization,
                    IsVisible = false
                };
                // Z-justification group. ShowHideSettings sets it visible exactly when
                // GLOBAL_STATE.IsFloorRoof() is true.
                _typeParametersZJustificationGroup = new RuleParameterExtended()
                {
                    ToolTipDescription = "Black",
                    Name = "_typeParametersZJustificationGroup",
                    Caption = "",
                    ValueObject = typeParametersZjustification
                };


                // PropertyChangedMy is attached to the root collection, the common collection and
                // eight child collections. The misc, optimization and Z-justification collections
                // appear in neither branch. A new child collection that needs the handler has to
                // be added to both branches.
                if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                {
                    // Each MakeWeakSpecial call wraps PropertyChangedMy and gets a lambda that
                    // removes the wrapper from that collection's PropertyChanged. The lambda
                    // captures the collection it belongs to.
                    _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => _ruleParameters.PropertyChanged -= h));
                    typeParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => typeParameters.PropertyChanged -= h));
                    typeParametersAssembly.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => typeParametersAssembly.PropertyChanged -= h));
                    typeParametersAssemblySecond.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => typeParametersAssemblySecond.PropertyChanged -= h));
                    typeParametersRoofFramingOptions.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => typeParametersRoofFramingOptions.PropertyChanged -= h));
                    typeParametersCreateNewTypes.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => typeParametersCreateNewTypes.PropertyChanged -= h));
                    typeParametersCustomStudOptions.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => typeParametersCustomStudOptions.PropertyChanged -= h));
                    typeParametersAllowToRenameTypes.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => typeParametersAllowToRenameTypes.PropertyChanged -= h));
                    typeParametersVirtualLayers.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => typeParametersVirtualLayers.PropertyChanged -= h));
                    typeParametersFrameProblemsResolutions.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => typeParametersFrameProblemsResolutions.PropertyChanged -= h));
                }
                else
                {
                    // Without weak events, PropertyChangedMy is attached directly, so each
                    // collection holds a reference to this view model.
                    _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
                    typeParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
                    typeParametersAssembly.SetPropertyChangedEventHandler(PropertyChangedMy);
                    typeParametersAssemblySecond.SetPropertyChangedEventHandler(PropertyChangedMy);
                    typeParametersRoofFramingOptions.SetPropertyChangedEventHandler(PropertyChangedMy);
                    typeParametersCreateNewTypes.SetPropertyChangedEventHandler(PropertyChangedMy);
                    typeParametersCustomStudOptions.SetPropertyChangedEventHandler(PropertyChangedMy);
                    typeParametersAllowToRenameTypes.SetPropertyChangedEventHandler(PropertyChangedMy);
                    typeParametersVirtualLayers.SetPropertyChangedEventHandler(PropertyChangedMy);
                    typeParametersFrameProblemsResolutions.SetPropertyChangedEventHandler(PropertyChangedMy);
                }

                // The order of these Add calls is the display order of the groups. The child
                // collections are still empty here; they are filled by the calls below through the
                // same references.
                typeParameters.Add(_typeParametersCreateNewTypesGroup);
                typeParameters.Add(_typeParametersCustomStudOptionsGroup);
                typeParameters.Add(_typeParametersAllowToRenameTypesGroup);
                typeParameters.Add(_typeParametersRoofFramingOptionsGroup);
                typeParameters.Add(_typeParametersZJustificationGroup);
                typeParameters.Add(_typeParametersVirtualLayersGroup);
                typeParameters.Add(typeParametersFrameProblemsResolutionsGroup);
                typeParameters.Add(typeParametersAssemblyGroup);
                typeParameters.Add(typeParametersAssemblyGroupSecond);
                typeParameters.Add(_typeParametersMiscGroup);
                typeParameters.Add(_typeParametersOptimizationGroup);

                // Each helper fills its child collection and then copies the entries into
                // _allParameters. The order of these calls therefore sets the order of
                // _allParameters, and FirstOrDefault lookups by name return the earliest match in
                // that order.
                CreateTypeParametersAssembly(typeParametersAssembly, typeParametersAssemblySecond, doc);
                CreateTypeParametersVirtualLayers(typeParametersVirtualLayers);
                CreateTypeRoofFramingOptions(typeParametersRoofFramingOptions);
                CreateTypeCreateNewType(typeParametersCreateNewTypes);
                CreateStudOptionsParameters(typeParametersCustomStudOptions);
                CreateTypeAllowToRenameType(typeParametersAllowToRenameTypes);
                CreateTypeParametersResolveFrameProblemsResolutions(typeParametersFrameProblemsResolutions);
                CreateTypeParametersMisc(doc, mt, typeParametersMisc);
                CreateTypeParametersOptimization(doc, mt, typeParametersOptimization);
                CreateTypeParametersZJustification(typeParametersZjustification);

                // The root is added last, so a listener on _ruleParameters sees it only after the
                // full tree exists.
                _ruleParameters.Add(writeEnd);

            }
            catch
            {
                // ignored
            }

            // Each call flips the toggle, so two calls return the display to its starting state.
            // At creation OpenAllSettingsRule has IsVisible false. The first call gives showOrHide
            // = true and makes it visible. The second call reads true, gives showOrHide = false,
            // and hides it along with the other listed settings. If the try block failed before
            // the misc entries were added, the entry is missing and both calls use true.
            ShowHideSettings();
            ShowHideSettings();

        }

        /// <summary>
        /// Entry creation for this group is done by _base.ResolveFramingQuestions. This method only
        /// copies the result into _allParameters so that the name lookups and
        /// UpdateTypeParametersResolveFrameProblemsResolutions can reach those entries.
        /// </summary>
        private void CreateTypeParametersResolveFrameProblemsResolutions(ObservableCollectionEx<RuleParameterExtended> typeParametersFrameProblemsResolutions)
        {
            _base.ResolveFramingQuestions.CreateRuleParameters(typeParametersFrameProblemsResolutions);

            AddToAllParameters(typeParametersFrameProblemsResolutions);
        }

        /// <summary>
        /// Builds the miscellaneous entries. Most start hidden and are shown later by
        /// ShowHideSettings under their names. Each value is stored as text from Convert.ToString,
        /// paired with a SetDataType call that gives its type.
        /// </summary>
        private void CreateTypeParametersMisc(Document doc, StructuralMaterialType mt,
           ObservableCollectionEx<RuleParameterExtended> typeParametersMisc)
        {
            // For any material other than wood, this entry is never created. UpdateBoolean then
            // finds no entry and leaves _base.SplitTopBottomPlatesPerpendicular unchanged.
            if (mt == StructuralMaterialType.Wood)
            {
                var splitTopBottomPlatesPerpendicular = new RuleParameterExtended
                {
                    Name = "SplitTopBottomPlatesPerpendicular_Rule",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionSplitTopBottomPlatesPerpendicular", ""),
                    ValueString = Convert.ToString(_base.SplitTopBottomPlatesPerpendicular),
                };
                // ValueString holds the text from Convert.ToString(bool), "True" or "False".
                // SetDataType states the type that the text is read as.
                splitTopBottomPlatesPerpendicular.SetDataType(typeof(bool));
                typeParametersMisc.Add(splitTopBottomPlatesPerpendicular);
            }

            // && binds tighter than ||, so this is (wall and steel) or (steel and OPEN_ALL_TREE).
            // For example, a steel floor tool with OPEN_ALL_TREE false is hidden, and a wood wall
            // tool is always hidden. ShowHideSettings can override this on floors and roofs.
            RuleParameterExtended extendAnalyticalLines = new RuleParameterExtended()
            {
                IsVisible = GLOBAL_STATE.IsWall() && GLOBAL_STATE.IsSteelTool() || GLOBAL_STATE.IsSteelTool() && GLOBAL_SETTINGS.OPEN_ALL_TREE,
                Name = "ExtendAnalyticalLines_Rule",
                Caption = Localization.GetString("globalCaptionExtendAnalyticalLines"),
                ValueString = Convert.ToString(_base.ExtendAnalyticalLines)
            };
            extendAnalyticalLines.SetDataType(typeof(bool));

            typeParametersMisc.Add(extendAnalyticalLines);

            // A double setting that starts hidden. Its text comes from Convert.ToString(double)
            // and is read back through UpdateDouble.
            RuleParameterExtended thinLongOpeningWithOnlyCrriplesWidthToHeightRatio = new RuleParameterExtended()
            {
                Name = "thinLongOpeningWithOnlyCrriplesWidthToHeightRatio",
                Caption = Ac.Mui.Localization.GetString("globalCaptionThinLongOpeningOnlyWithCripples"),
                ValueString = Convert.ToString(_base.ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio),
                IsVisible = false
            };
            thinLongOpeningWithOnlyCrriplesWidthToHeightRatio.SetDataType(typeof(double));
            typeParametersMisc.Add(thinLongOpeningWithOnlyCrriplesWidthToHeightRatio);

            // Besides holding _base.OpenAllSettings, this entry's IsVisible acts as the show/hide
            // toggle that GetShowOrHide reads. Its stored value does not affect that toggle. The
            // caption is a fixed string, not a localized one.
            RuleParameterExtended openAllSettingsRule = new RuleParameterExtended()
            {
                Name = "OpenAllSettingsRule",
                Caption = @"OPEN ALL SETTINGS",
                ValueString = Convert.ToString(_base.OpenAllSettings),
                IsVisible = false
            };
            openAllSettingsRule.SetDataType(typeof(bool));

            typeParametersMisc.Add(openAllSettingsRule);

            // This entry and the ones up to cutFacesFroSolidSolidCut start hidden and are listed
            // by name in ShowHideSettings, so the toggle controls them.
            RuleParameterExtended flipHandForDetailRule = new RuleParameterExtended()
            {
                Name = "flipHandForDetailRule",
                Caption = Ac.Mui.Localization.GetString("globalCaptionFlipHandForStrConn"),
                ValueString = Convert.ToString(_base.FlipHandForStructuralConnection),
                IsVisible = false
            };
            flipHandForDetailRule.SetDataType(typeof(bool));
            typeParametersMisc.Add(flipHandForDetailRule);

            RuleParameterExtended filterDetailsByMaterial = new RuleParameterExtended()
            {
                Name = "filerDetailsByMaterial",
                Caption = Ac.Mui.Localization.GetString("globalCaptionFilterStrConnectionsByMaterial"),
                ValueString = Convert.ToString(_base.FilterDetailsByMaterial),
                IsVisible = false
            };
            filterDetailsByMaterial.SetDataType(typeof(bool));
            typeParametersMisc.Add(filterDetailsByMaterial);

            RuleParameterExtended ruleJoinTopBottomPlateToSideWithEndPoints = new RuleParameterExtended()
            {
                Name = "ruleJoinTopBottomPlateToSideWithEndPoints",
                Caption = Ac.Mui.Localization.GetString("globalCaptionJoinTopBottomPlateToSideWithEndPoints"),
                ValueString = Convert.ToString(_base.JoinTopBottomPlateToSideWithEndPoints),
                IsVisible = false,
            };
            ruleJoinTopBottomPlateToSideWithEndPoints.SetDataType(typeof(bool));
            typeParametersMisc.Add(ruleJoinTopBottomPlateToSideWithEndPoints);

            RuleParameterExtended allowCenterForFreeBoth = new RuleParameterExtended()
            {
                IsVisible = false,
                Name = "allowCenterOnFreeBoth",
                Caption = "Allow Center for FreeBoth",
                ValueString = Convert.ToString(_base.AllowCenterForFreeBoth)
            };
            allowCenterForFreeBoth.SetDataType(typeof(bool));

            typeParametersMisc.Add(allowCenterForFreeBoth);

            RuleParameterExtended allowAllignToSetNewCenter = new RuleParameterExtended()
            {
                IsVisible = false,
                Name = "allowAllignToSetNewCenter",
                Caption = "Allow Align to Set new Center",
                ValueString = Convert.ToString(_base.AllowAllignToSetNewCenter),
            };
            allowAllignToSetNewCenter.SetDataType(typeof(bool));

            typeParametersMisc.Add(allowAllignToSetNewCenter);


            RuleParameterExtended cutFacesFroSolidSolidCut = new RuleParameterExtended()
            {

                IsVisible = false,
                Name = "cutFacesFroSolidSolidCut",
                Caption = "Mark Elements for Frame Assembly",
                ValueString = Convert.ToString(_base.CutFacesFroSolidSolidCut),
            };
            cutFacesFroSolidSolidCut.SetDataType(typeof(bool));

            typeParametersMisc.Add(cutFacesFroSolidSolidCut);

            // Visible from the start and not in the ShowHideSettings list. On floors and roofs,
            // though, ShowHideSettings sets every misc entry to the toggle value, which also
            // covers this one.
            RuleParameterExtended ruleIncreaseSpeedOfFramingAndUpdating = new RuleParameterExtended()
            {
                IsVisible = true,
                Name = "ruleIncreaseSpeedOfFramingAndUpdating",
                Caption = FramingLocalizationUtils.GetString("globalCaptionIncreaseSpeedOfFramingAndUpdating", ""),
                ValueString = Convert.ToString(_base.IncreaseSpeedOfFramingAndUpdating),
            };
            ruleIncreaseSpeedOfFramingAndUpdating.SetDataType(typeof(bool));

            typeParametersMisc.Add(ruleIncreaseSpeedOfFramingAndUpdating);

            // Copies the misc entries into the flat list. Their values are read back in
            // UpdateTypeParametersMisc.
            AddToAllParameters(typeParametersMisc);
        }

        /// <summary>
        /// Two boolean entries built by the CreateBooleanParameter factory with extra arguments.
        /// The whole group starts hidden and then follows the toggle. doc and mt are not read.
        /// </summary>
        private void CreateTypeParametersOptimization(Document doc, StructuralMaterialType mt, ObservableCollectionEx<RuleParameterExtended> parameters)
        {
            parameters.Add(RuleParameterExtended.CreateBooleanParameter(
                "rpOptimizeRegenerate",
                Localization.GetString("globalCaptionMinimizeRegenerations", "Minimize Regenerations (Beta)"),
                _base.OptimizeRegenerateUsage, true, null, true));

            parameters.Add(
                RuleParameterExtended.CreateBooleanParameter("UseOldLayerJoiner",
                    Localization.GetString("globalCaptionUseOldLayerJoinRules", "Use Old Layer Join Rules"),
                    _base.UseOldLayerJoiner, GLOBAL_STATE.IsWall()));

            AddToAllParameters(parameters);

        }

        /// <summary>
        /// Two boolean entries for Z justification. The group itself is visible only for floors and
        /// roofs, set in ShowHideSettings. Their values are read back in UpdateTypeParametersMisc,
        /// not in a separate update method.
        /// </summary>
        private void CreateTypeParametersZJustification(ObservableCollectionEx<RuleParameterExtended> typeParametersZjustification)
        {

            typeParametersZjustification.Add(RuleParameterExtended.CreateBooleanParameter(
                "useTopJustificationForAllBeamsRule",
                FramingLocalizationUtils.GetString("globalCaptionUseTopJustificationForAllBeams", ""),
                _base.UseTopJustificationForAllBeams, GLOBAL_SETTINGS.OPEN_ALL_TREE || GLOBAL_STATE.IsFloor()));
            typeParametersZjustification.Add(RuleParameterExtended.CreateBooleanParameter(
                "ruleFrameLayersByBottomFace",
                FramingLocalizationUtils.GetString("globalCaptionFrameLayersByBottomFace", ""),
                _base.FrameLayersByBottomFace, GLOBAL_STATE.IsFloorRoof()));

            AddToAllParameters(typeParametersZjustification);

        }

        /// <summary>
        /// Appends each entry of one child collection to _allParameters by reference, without
        /// checking for duplicates and without descending into nested ValueObject collections.
        /// Calling it twice for the same collection would list those entries twice, and first-match
        /// lookups would then see only the first copy.
        /// </summary>
        private void AddToAllParameters(ObservableCollectionEx<RuleParameterExtended> parameters)
        {
            foreach (RuleParameterExtended rp in parameters)
            {
                _allParameters.Add(rp);
            }
        }

        /// <summary>
        /// Fills the two assembly collections. Command-related options go into the first, and
        /// assembly content and mass options into the second. Both are copied into _allParameters
        /// at the end. The names used here are read back in UpdateTypeParametersAssembly, except
        /// ruleCutNoggingsWithOpenings and AllowHeaderToTopPlateTrimmerType, which are read in
        /// UpdateTypeParametersMisc.
        /// </summary>
        private void CreateTypeParametersAssembly(ObservableCollectionEx<RuleParameterExtended> typeParametersAssembly, ObservableCollectionEx<RuleParameterExtended> typeParametersAssemblySecond, Document doc)
        {
            var splitTopBottomPlatesWithFrameCommand = new RuleParameterExtended()
            {

                Name = "splitTopBottomPlatesWithFrameCommand",
                Caption = FramingLocalizationUtils.GetString("globalSplitTopBottomPlatesWithFrameCommand", ""),
                ValueString = Convert.ToString(_base.SplitTopBottomPlatesWithFrameCommand),
            };
            splitTopBottomPlatesWithFrameCommand.SetDataType(typeof(bool));

            typeParametersAssembly.Add(
                splitTopBottomPlatesWithFrameCommand);

            var addDetailsWithFrameCommand = new RuleParameterExtended()
            {

                Name = "addDetailsWithFrameCommand",
                Caption = FramingLocalizationUtils.GetString("globalAddDetailsWithFrameCommand", ""),
                ValueString = Convert.ToString(_base.AddDetailsWithFrameCommand),
            };
            addDetailsWithFrameCommand.SetDataType(typeof(bool));

            typeParametersAssembly.Add(
                addDetailsWithFrameCommand);
            typeParametersAssembly.Add(
                RuleParameterExtended.CreateBooleanParameter(
                    "CreatePartsWithFrameCommand",
                    FramingLocalizationUtils.GetString("globalCaptionCreatePartsWithFrameCommand", ""),
                    _base.CreatePartsWithFrameCommand));

            // The last argument is !_base.CreatePartsWithFrameCommand, the same expression
            // PropertyChangedMy later passes to SetReadOnlyForParameter for this entry. The entry
            // therefore starts out in the state that the CreatePartsWithFrameCommand handler would
            // set.
            var ruleParameterExtendedCreatePartsWithFrameCommand =
                RuleParameterExtended.CreateBooleanParameter("ExcludePartWithFrameWallCommand",
                    FramingLocalizationUtils.GetString("globalCaptionExcludePartWithFrameWallCommand", ""),
                    _base.ExcludePartWithFrameWallCommand, true, null, !_base.CreatePartsWithFrameCommand);
            ruleParameterExtendedCreatePartsWithFrameCommand.SetDataType(typeof(bool));
            typeParametersAssembly.Add(ruleParameterExtendedCreatePartsWithFrameCommand);

            var splitPartsWithFrameCommand = new RuleParameterExtended()
            {

                Name = "splitPartsWithFrameCommand",
                Caption = FramingLocalizationUtils.GetString("globalSplitPartsWithFrameCommand", ""),
                ValueString = Convert.ToString(_base.SplitPartsWithFrameCommand),
            };
            splitPartsWithFrameCommand.SetDataType(typeof(bool));

            typeParametersAssembly.Add(
                splitPartsWithFrameCommand);

            // The entry name differs from the ToolSettings property it mirrors,
            // SortNumberElementsWithFrameCommand. UpdateTypeParametersAssembly uses the same name
            // string to read it back.
            var numeringElementsWithFrameCommand = new RuleParameterExtended()
            {

                Name = "numeringElementsWithFrameCommand",
                Caption = FramingLocalizationUtils.GetString("globalNumeringElementsWithFrameCommand", ""),
                ValueString = Convert.ToString(_base.SortNumberElementsWithFrameCommand),
            };
            numeringElementsWithFrameCommand.SetDataType(typeof(bool));

            typeParametersAssembly.Add(
                numeringElementsWithFrameCommand);

            // The name string keeps its own spelling, and UpdateTypeParametersAssembly must look
            // it up with exactly that text.
            var useShortUpdateWerePossible = new RuleParameterExtended()
            {

                Name = "useShortUpateWerePossible",
                Caption = FramingLocalizationUtils.GetString("globalCaptionUseShortUpateWerePossible", ""),
                ValueString = Convert.ToString(_base.UseShortUpdateWerePossible),
            };
            useShortUpdateWerePossible.SetDataType(typeof(bool));

            typeParametersAssembly.Add(
                useShortUpdateWerePossible);

            typeParametersAssembly.Add(
                RuleParameterExtended.CreateBooleanParameter(
                    "EnableLinkToConfiguration",
                    FramingLocalizationUtils.GetString("globalCaptionEnableLinkToConfiguration", ""),
                    _base.EnableLinkToConfiguration));
            typeParametersAssembly.Add(
                RuleParameterExtended.CreateBooleanParameter(
                    "SeparateCustomJoinConfigsByFrameType",
                    FramingLocalizationUtils.GetString("globalCaptionSeparateCustomJoinConfigsByFrameType", ""),
                    _base.SeparateCustomJoinConfigsByFrameType));

            // Shown only when GLOBAL_SETTINGS.OPEN_ALL_TREE is set; no later code changes this
            // visibility.
            var autoFixFrameCopies = new RuleParameterExtended()
            {

                Name = "autoFixFrameCopies",
                Caption = FramingLocalizationUtils.GetString("globalCaptionAutoFixFrameCopies", ""),
                ValueString = Convert.ToString(_base.AutoFixFrameCopies),
                IsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE,

            };
            autoFixFrameCopies.SetDataType(typeof(bool));

            typeParametersAssembly.Add(
                autoFixFrameCopies);


            typeParametersAssembly.Add(
                RuleParameterExtended.CreateBooleanParameter("deleteCantMakeTypeErrors",
                    Ac.Mui.Localization.GetString("labelDeleteCantMakeTypeErrors"),
                    _base.DeleteCantMakeTypeErrors));

            // Edits to this entry also call _showHideTypesFilterTab from PropertyChangedMy with
            // the new value.
            typeParametersAssembly.Add(
                RuleParameterExtended.CreateBooleanParameter("activateTypesFilter",
                    Ac.Mui.Localization.GetString("labelActivateTypesFilter"),
                    _base.ActivateTypesFilter));

            // Visibility is set after the factory call, so it is visible only for wall tools
            // whatever default the factory applies.
            var checkForWallSweepsAndReveals = RuleParameterExtended.CreateBooleanParameter("checkForWallSweepsAndReveals",
                Ac.Mui.Localization.GetString("labelCheckForWallSweepsAndReveals"),
                _base.CheckForWallSweepsAndReveal);
            checkForWallSweepsAndReveals.IsVisible = GLOBAL_STATE.IsWall();
            typeParametersAssembly.Add(
                checkForWallSweepsAndReveals);
            typeParametersAssembly.Add(
                RuleParameterExtended.CreateBooleanParameter("excludeBuildInPlaceElementsForCncMarking",
                    Ac.Mui.Localization.GetString("labelExcludeBuildInPlaceElementsForCncMarking"),
                    _base.ExcludeBuildInPlaceElementsForCncMarking));

            // First entry of the second assembly collection. ShowHideSettings lists its name, so
            // it follows the toggle.
            var enableMainAssemblyAndCopiesSystem = new RuleParameterExtended()
            {
                Name = "enableMainAssemblyAndCopiesSystem",
                Caption = FramingLocalizationUtils.GetString("globalCaptionEnableMainAssemblyAndCopiesSystem"),
                ValueString = Convert.ToString(_base.EnableMainAssemblyAndCopiesSystem),

            };
            enableMainAssemblyAndCopiesSystem.SetDataType(typeof(bool));
            typeParametersAssemblySecond.Add(
                enableMainAssemblyAndCopiesSystem);
            var createSameAssembliesForEqualFrames = new RuleParameterExtended()
            {
                Name = "createSameAssembliesForEqualFrames",
                Caption = FramingLocalizationUtils.GetString("globalCaptionCreateSameAssemblies"),
                ValueString = Convert.ToString(_base.CreateSameAssembliesForEqualFrames),

            };
            createSameAssembliesForEqualFrames.SetDataType(typeof(bool));
            typeParametersAssemblySecond.Add(
                createSameAssembliesForEqualFrames);

            var ruleParameterExtendedDocumentWallToAssembly = new RuleParameterExtended()
            {
                Name = "includeFrameHostToAssembly",
                Caption = FramingLocalizationUtils.GetString("globalCaptionIncludeFrameHostToAssembly"),
                ValueString = Convert.ToString(_base.AddFrameHostToAssembly),
            };
            ruleParameterExtendedDocumentWallToAssembly.SetDataType(typeof(bool));
            typeParametersAssemblySecond.Add(
                ruleParameterExtendedDocumentWallToAssembly);
            var addInsertsToAssembly = new RuleParameterExtended()
            {
                Name = "includeInsertsToAssembly",
                Caption = FramingLocalizationUtils.GetString("globalCaptionIncludeInsertsToAssembly"),
                ValueString = Convert.ToString(_base.AddInsertsToAssembly),
            };
            addInsertsToAssembly.SetDataType(typeof(bool));
            typeParametersAssemblySecond.Add(
                addInsertsToAssembly);

            var ruleParameterExtendedDocumentCalculateInsertsMass = new RuleParameterExtended()
            {
                Name = "calculateInsertsMass",
                Caption = FramingLocalizationUtils.GetString("globalCaptionCalculateInsertsMass"),
                ValueString = Convert.ToString(_base.CalculateInsertsMass),
            };
            ruleParameterExtendedDocumentCalculateInsertsMass.SetDataType(typeof(bool));
            typeParametersAssemblySecond.Add(
                ruleParameterExtendedDocumentCalculateInsertsMass);

            // Starts hidden, and no shown code makes it visible. The value is still read back in
            // UpdateTypeParametersAssembly.
            var addMainFramePartToAssembly = new RuleParameterExtended()
            {
                Name = "includeMainFramePartToAssembly",
                Caption = FramingLocalizationUtils.GetString("globalCaptionMainFramePartToAssembly"),
                ValueString = Convert.ToString(_base.AddMainFramePartToAssembly),
                IsVisible = false
            };
            addMainFramePartToAssembly.SetDataType(typeof(bool));
            typeParametersAssemblySecond.Add(
                addMainFramePartToAssembly);

            var addPartHostedElementsToAssembly = new RuleParameterExtended()
            {
                Name = "addPartHostedElementsToAssembly",
                Caption = FramingLocalizationUtils.GetString("globalAddPartHostedElementsToAssembly"),
                ValueString = Convert.ToString(_base.AddPartHostedElementsToAssembly),
            };
            addPartHostedElementsToAssembly.SetDataType(typeof(bool));
            typeParametersAssemblySecond.Add(
                addPartHostedElementsToAssembly);

            var addFramingHostedElementsToAssembly = new RuleParameterExtended()
            {
                Name = "addFramingHostedElementsToAssembly",
                Caption = FramingLocalizationUtils.GetString("globalAddFramingHostedElementsToAssembly"),
                ValueString = Convert.ToString(_base.AddFramingHostedElementsToAssembly),
            };
            addFramingHostedElementsToAssembly.SetDataType(typeof(bool));
            typeParametersAssemblySecond.Add(
                addFramingHostedElementsToAssembly);

            var calculateAssemblyMass = new RuleParameterExtended()
            {
                Name = "calculateAssemblyMass",
                Caption = FramingLocalizationUtils.GetString("globalCalculateAssemblyMass"),
                ValueString = Convert.ToString(_base.CalculateAssemblyMass),
            };
            calculateAssemblyMass.SetDataType(typeof(bool));
            typeParametersAssemblySecond.Add(
                calculateAssemblyMass);

            // Built with the non-converting double factory and read back through UpdateDouble. Its
            // ToolTipDescription carries a data template name instead of the colour words used on
            // the group entries.
            var ruleParameterExtended = RuleParameterExtended.CreateDoubleParameterNonConverted(
                "PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage",
                FramingLocalizationUtils.GetString("globalCaptionPartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage"),
                _base.PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage);
            ruleParameterExtended.ToolTipDescription = "DefaultDataTemplateHalfLength";
            typeParametersAssemblySecond.Add(
                ruleParameterExtended);
            // Built inside the assembly group but read back by name in UpdateTypeParametersMisc.
            // Because all lookups search the flat list, the collection an entry lives in does not
            // matter to the update.
            var ruleCutNoggingsWithOpenings = new RuleParameterExtended()
            {
                Name = "ruleCutNoggingsWithOpenings",
                Caption = FramingLocalizationUtils.GetString("globalCaptionCutNoggingsWithOpenings"),
                ValueString = Convert.ToString(_base.CutNoggingsWithOpenings),
            };
            ruleCutNoggingsWithOpenings.SetDataType(typeof(bool));
            typeParametersAssemblySecond.Add(
                ruleCutNoggingsWithOpenings);
            // The last argument depends on GLOBAL_STATE.IsWoodWall(). The entry is also in the
            // ShowHideSettings list, so its visibility follows the toggle.
            typeParametersAssemblySecond.Add(
                RuleParameterExtended.CreateBooleanParameter("AllowHeaderToTopPlateTrimmerType",
                    FramingLocalizationUtils.GetString("globalCaptionAllowHeaderToTopPlateTrimmerType"),
                    _base.AllowHeaderToTopPlateTrimmerType, true, null, GLOBAL_STATE.IsWoodWall()));


            AddToAllParameters(typeParametersAssembly);
            AddToAllParameters(typeParametersAssemblySecond);
        }

        /// <summary>
        /// Receives the roof framing options collection from CreateRuleParameters. The third entry
        /// is created hidden through the named isVisible argument. Its caption is a fixed English
        /// string.
        /// </summary>
        private void CreateTypeRoofFramingOptions(ObservableCollectionEx<RuleParameterExtended> typeParametersStudsBetweenOpenings)
        {

            var rpFrameRoofBySpanDirection = RuleParameterExtended.CreateBooleanParameter(
                "rpFrameRoofBySpanDirection", FramingLocalizationUtils.GetString("globalCaptionFrameRoofBySpanDirection", ""),
                _base.FrameRoofBySpanDirection);

            var rpRotateRoofSpanDirection90DegreeClockwise = RuleParameterExtended.CreateBooleanParameter(
                "rpRotateRoofSpanDirection90DegreeClockwise", FramingLocalizationUtils.GetString("globalCaptionRotateRoofSpanDirection90DegreeClockwise", ""),
                _base.RotateRoofSpanDirection90DegreeClockwise);

            var AlwaysSetStartEndSlopesOnFramePlane = RuleParameterExtended.CreateBooleanParameter(
                "AlwaysSetStartEndSlopesOnFramePlane", "Always set Start/End Slopes on Frame Plane",
                _base.AlwaysSetStartEndSlopesOnFramePlane, isVisible: false);

            typeParametersStudsBetweenOpenings.Add(rpFrameRoofBySpanDirection);
            typeParametersStudsBetweenOpenings.Add(rpRotateRoofSpanDirection90DegreeClockwise);
            typeParametersStudsBetweenOpenings.Add(AlwaysSetStartEndSlopesOnFramePlane);

            AddToAllParameters(typeParametersStudsBetweenOpenings);
        }

        /// <summary>
        /// Two entries for loading and creating types. Their group is visible only for the steel
        /// tool. Both values are read back in UpdateTypeParametersMisc.
        /// </summary>
        private void CreateTypeCreateNewType(ObservableCollectionEx<RuleParameterExtended> typeParametersCreateNewType)
        {

            typeParametersCreateNewType.Add(
                RuleParameterExtended.CreateBooleanParameter("ruleAutomaticallyLoadTypesByNameFromLibrary",
                    Localization.GetString("globalCaptionAutomaticalyCreateNewTypes"), _base.AutomaticallyLoadTypesByNameFromLibrary));
            typeParametersCreateNewType.Add(
                RuleParameterExtended.CreateBooleanParameter("ruleAllowToCreateNewTypes",
                    Localization.GetString("globalCaptionAllowToCreateTypes"), _base.AllowToCreateNewTypes));

            AddToAllParameters(typeParametersCreateNewType);

        }

        /// <summary>
        /// Builds the type lookup entries. Right after adding ruleFindTypesById, it calls
        /// PropertyChangedHandler with that entry and null event args, so a listener attached
        /// before CreateRuleParameters must accept a null PropertyChangedEventArgs.
        /// </summary>
        private void CreateTypeAllowToRenameType(ObservableCollectionEx<RuleParameterExtended> typeParametersAllowToRename)
        {
            RuleParameterExtended ruleFindTypesById = RuleParameterExtended.CreateBooleanParameter("ruleFindTypesById",
                Ac.Mui.Localization.GetString("globalCaptionFindTypesById"), _base.FindTypesById);
            typeParametersAllowToRename.Add(ruleFindTypesById);
            PropertyChangedHandler?.Invoke(ruleFindTypesById, null);

            // Created hidden; ShowHideSettings lists this name, so the toggle controls it.
            typeParametersAllowToRename
                .Add(RuleParameterExtended.CreateBooleanParameter(
                    "AllowGenericModelsInTypesList",
                    FramingLocalizationUtils.GetString("globalCaptionAllowGenericModelsInTypesList", ""),
                    _base.AllowGenericModelsInTypesList, isVisible: false));

            AddToAllParameters(typeParametersAllowToRename);
        }

        /// <summary>
        /// A single entry. Its group is shown only when the toggle is on and
        /// GLOBAL_STATE.IsWoodTool() is true.
        /// </summary>
        private void CreateStudOptionsParameters(ObservableCollectionEx<RuleParameterExtended> typeParametersStudOptions)
        {
            typeParametersStudOptions
                .Add(RuleParameterExtended.CreateBooleanParameter(
                    "Rotate180StudVisibleInWoodTools",
                    FramingLocalizationUtils.GetString("globalCaptionRotate180VisibleForVerticalElementsInWoodTools"),
                    _base.Rotate180StudVisibleInWoodTools));

            AddToAllParameters(typeParametersStudOptions);
        }

        /// <summary>
        /// Initial values come from the project-level settings returned by
        /// _projectVirtualLayerSettingsManager.Get(_base), not from the matching _base fields.
        /// UpdateTypeParametersVirtualLayers later writes the edits into _base and asks the manager
        /// to sync. Both entries are visible for walls or when OPEN_ALL_TREE is set, and on floors
        /// and roofs the group follows the toggle.
        /// </summary>
        private void CreateTypeParametersVirtualLayers(ObservableCollectionEx<RuleParameterExtended> typeParametersVirtualLayers)
        {
            var rpAddVirtualExternalLayerToFrameHostLink = RuleParameterExtended.CreateBooleanParameter("addVirtualExternalLayerToFrameHostLink", FramingLocalizationUtils.GetString("globalCaptionAddVirtualExternalLayerToFrameHostLink", ""),
                _projectVirtualLayerSettingsManager.Get(_base).AddVirtualExternalLayerToExternalWalls, true);
            rpAddVirtualExternalLayerToFrameHostLink.IsVisible = GLOBAL_STATE.IsWall() || GLOBAL_SETTINGS.OPEN_ALL_TREE;
            typeParametersVirtualLayers.Add(rpAddVirtualExternalLayerToFrameHostLink);

            var rpAddVirtualExternalLayersFroInteriorWallsToFrameHostLink = RuleParameterExtended.CreateBooleanParameter("addVirtualExternalLayersFroInteriorWallsToFrameHostLink", FramingLocalizationUtils.GetString("globalCaptionAddVirtualExternalLayersFroInteriorWallsToFrameHostLink", ""),
                _projectVirtualLayerSettingsManager.Get(_base).AddBothVirtualLayersForInternalWalls, true);
            rpAddVirtualExternalLayersFroInteriorWallsToFrameHostLink.IsVisible = GLOBAL_STATE.IsWall() || GLOBAL_SETTINGS.OPEN_ALL_TREE;
            typeParametersVirtualLayers.Add(rpAddVirtualExternalLayersFroInteriorWallsToFrameHostLink);

            AddToAllParameters(typeParametersVirtualLayers);

        }

        /// <summary>
        /// Receives change notifications from the subscribed collections and ignores any sender
        /// that is not a RuleParameterExtended. The outside handler is called first, then the
        /// reactions tied to specific names. The checks look only at the entry name, not at
        /// e.PropertyName, so any change notification from these entries triggers the reaction.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended changedRule)
            {

                if (PropertyChangedHandler != null)
                {
                    PropertyChangedHandler(sender, e);
                }

                // Passes the entry's current boolean to the callback supplied at construction;
                // nothing happens when that callback is null.
                if (changedRule.Name == "activateTypesFilter")
                {
                    _showHideTypesFilterTab?.Invoke(changedRule.GetValueBoolean());
                }
                // The whole flat list is passed so that ResolveFramingQuestionsOptions can change
                // other entries in response.
                if (changedRule.Name == "rpSolveFrameProblemsAutomatically")
                {
                    ResolveFramingQuestionsOptions.AutoSolvePropertyChanged(_allParameters);
                }
                // Keeps the exclude option editable only while part creation is on. For example,
                // setting CreatePartsWithFrameCommand to False passes true, which makes
                // ExcludePartWithFrameWallCommand read-only.
                if (changedRule.Name == "CreatePartsWithFrameCommand")
                {
                    _allParameters.SetReadOnlyForParameter("ExcludePartWithFrameWallCommand",
                        !changedRule.GetValueBoolean());
                }
            }
        }

        /// <summary>
        /// Applies the show/hide toggle from GetShowOrHide to the listed entries and to several
        /// groups. Each call flips the toggle. Names not present in _allParameters are skipped
        /// without error. Any exception stops the remaining steps, and the outer catch swallows it.
        /// </summary>
        internal void ShowHideSettings()
        {
            try
            {
                bool showOrHide = GetShowOrHide();
                SetVisibility("OpenAllSettingsRule", showOrHide);
                SetVisibility("SplitTopBottomPlatesPerpendicular_Rule", showOrHide);
                SetVisibility("filerDetailsByMaterial", showOrHide);
                SetVisibility("flipHandForDetailRule", showOrHide);
                SetVisibility("ruleJoinTopBottomPlateToSideWithEndPoints", showOrHide);
                SetVisibility("MoveHeaderIfHeaderFrameExists_Rule", showOrHide);
                SetVisibility("allowCenterOnFreeBoth", showOrHide);
                SetVisibility("allowAllignToSetNewCenter", showOrHide);
                SetVisibility("cutFacesFroSolidSolidCut", showOrHide);
                SetVisibility("thinLongOpeningWithOnlyCrriplesWidthToHeightRatio", showOrHide);
                SetVisibility("enableMainAssemblyAndCopiesSystem", showOrHide);
                // The misc group follows the toggle, but the floor/roof branch below replaces that
                // choice.
                _typeParametersMiscGroup.IsVisible = showOrHide;
                // Z-justification visibility depends only on the floor/roof state and is
                // re-applied on every call, whatever the toggle says.
                _typeParametersZJustificationGroup.IsVisible = GLOBAL_STATE.IsFloorRoof();

                // On floors and roofs the misc group is always visible, but every misc entry is
                // set to the toggle value, including ones visible from creation such as
                // ruleIncreaseSpeedOfFramingAndUpdating. After the two calls in
                // CreateRuleParameters, this leaves the group shown with all its entries hidden.
                if (GLOBAL_STATE.IsFloorRoof())
                {
                    try
                    {
                        _typeParametersMiscGroup.IsVisible = true;
                        (_typeParametersMiscGroup.ValueObject as ObservableCollectionEx<RuleParameterExtended>).ForEachExt(
                            x => { x.IsVisible = showOrHide; });
                    }
                    catch
                    {

                    }

                    // Only on floors and roofs does the virtual-layers group follow the toggle;
                    // elsewhere it keeps its creation visibility of true.
                    _typeParametersVirtualLayersGroup.IsVisible = showOrHide;
                }

                if (GLOBAL_STATE.IsSteelTool())
                {
                    // Applied only for the steel tool; if no entry has this name, SetVisibility
                    // does nothing.
                    SetVisibility("overrideFrameSettingsGroup_Rule", showOrHide);
                }


                SetVisibility("AllowHeaderToTopPlateTrimmerType", showOrHide);
                SetVisibility("_typeParametersCustomStudOptionsGroup", showOrHide);
                SetVisibility("AllowGenericModelsInTypesList", showOrHide);

                // The custom stud options group is shown only when the toggle is on and the tool
                // is a wood tool.
                _typeParametersCustomStudOptionsGroup.IsVisible = showOrHide && GLOBAL_STATE.IsWoodTool();

                // The optimization group, hidden at creation, follows the toggle from here on.
                _typeParametersOptimizationGroup.IsVisible = showOrHide;
            }
            catch
            {
                // ignored
            }

        }

        /// <summary>
        /// Returns the opposite of OpenAllSettingsRule's current visibility, or true when that
        /// entry is missing. ShowHideSettings then sets the entry's visibility to the returned
        /// value, so each call alternates true, false, true.
        /// </summary>
        private bool GetShowOrHide()
        {
            bool showOrHide = false;
            RuleParameterExtended openAllSettingsRule =
                _allParameters.FirstOrDefault(x => x.Name == "OpenAllSettingsRule");
            if (openAllSettingsRule != null)
            {
                showOrHide = !openAllSettingsRule.IsVisible;
            }
            else
            {
                showOrHide = true;
            }

            return showOrHide;
        }

        /// <summary>
        /// Sets IsVisible on the first entry in _allParameters with the given name, and does
        /// nothing when none matches. Group entries are not in that list, so a group name finds
        /// nothing here. Exceptions are swallowed so that one failed lookup does not stop
        /// ShowHideSettings.
        /// </summary>
        private void SetVisibility(string name, bool showOrHide)
        {
            try
            {
                RuleParameterExtended openAllSettingsRule =
                    _allParameters.FirstOrDefault(x => x.Name == name);
                if (openAllSettingsRule != null)
                {
                    openAllSettingsRule.IsVisible = showOrHide;

                }
            }
            catch
            {
                // ignored
            }



        }

        /// <summary>
        /// Copies every edited value from the entries back into _base by name. Settings whose entry
        /// does not exist keep their current value. The virtual-layer step runs first, and it is
        /// the one step that also pushes values to project-level settings. doc is passed only to
        /// that step.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            UpdateTypeParametersVirtualLayers(doc);
            UpdateTypeParametersRoofFramingOptions();
            UpdateTypeParametersAssembly();
            UpdateTypeParametersResolveFrameProblemsResolutions();
            UpdateTypeParametersMisc();
            UpdateTypeParametersOptimizations();
        }

        /// <summary>
        /// The ResolveFramingQuestions object reads its own entries from the full flat list,
        /// matching how it created them from a child collection.
        /// </summary>
        private void UpdateTypeParametersResolveFrameProblemsResolutions()
        {
            _base.ResolveFramingQuestions.UpdateFromRuleParameters(_allParameters);
        }

        /// <summary>
        /// Writes both virtual-layer flags into _base and then calls the manager to sync them. The
        /// sync uses the values just written, so the two assignments must come first.
        /// </summary>
        private void UpdateTypeParametersVirtualLayers(Document doc)
        {
            _base.AddVirtualExternalLayerToFrameHostLink = UpdateBoolean("addVirtualExternalLayerToFrameHostLink", _base.AddVirtualExternalLayerToFrameHostLink);
            _base.AddVirtualExternalLayersFroInteriorWallsToFrameHostLink = UpdateBoolean("addVirtualExternalLayersFroInteriorWallsToFrameHostLink", _base.AddVirtualExternalLayersFroInteriorWallsToFrameHostLink);
            _projectVirtualLayerSettingsManager.ToolSettingsChangedSyncWithProjectSettings(_base);
        }

        /// <summary>
        /// Uses the UpdateBoolean extension on the collection rather than the private UpdateBoolean
        /// below. The names are the ones given in CreateTypeRoofFramingOptions.
        /// </summary>
        private void UpdateTypeParametersRoofFramingOptions()
        {
            _base.FrameRoofBySpanDirection = _allParameters.UpdateBoolean("rpFrameRoofBySpanDirection", _base.FrameRoofBySpanDirection);
            _base.RotateRoofSpanDirection90DegreeClockwise = _allParameters.UpdateBoolean("rpRotateRoofSpanDirection90DegreeClockwise", _base.RotateRoofSpanDirection90DegreeClockwise);
            _base.AlwaysSetStartEndSlopesOnFramePlane = _allParameters.UpdateBoolean("AlwaysSetStartEndSlopesOnFramePlane", _base.AlwaysSetStartEndSlopesOnFramePlane);
        }

        /// <summary>
        /// Each line reads one entry by the name given when it was built and keeps the current
        /// _base value when that entry is absent. The last line reads the percentage double through
        /// UpdateDouble.
        /// </summary>
        private void UpdateTypeParametersAssembly()
        {
            _base.SplitTopBottomPlatesWithFrameCommand = UpdateBoolean("splitTopBottomPlatesWithFrameCommand", _base.SplitTopBottomPlatesWithFrameCommand);
            _base.CreatePartsWithFrameCommand = UpdateBoolean("CreatePartsWithFrameCommand", _base.CreatePartsWithFrameCommand);
            _base.AddDetailsWithFrameCommand = UpdateBoolean("addDetailsWithFrameCommand", _base.AddDetailsWithFrameCommand);
            _base.SortNumberElementsWithFrameCommand = UpdateBoolean("numeringElementsWithFrameCommand", _base.SortNumberElementsWithFrameCommand);
            _base.UseShortUpdateWerePossible = UpdateBoolean("useShortUpateWerePossible", _base.UseShortUpdateWerePossible);
            _base.EnableLinkToConfiguration = UpdateBoolean("EnableLinkToConfiguration", _base.EnableLinkToConfiguration);
            _base.SeparateCustomJoinConfigsByFrameType = UpdateBoolean("SeparateCustomJoinConfigsByFrameType", _base.SeparateCustomJoinConfigsByFrameType);
            _base.SplitPartsWithFrameCommand = UpdateBoolean("splitPartsWithFrameCommand", _base.SplitPartsWithFrameCommand);
            _base.ExcludePartWithFrameWallCommand = UpdateBoolean("ExcludePartWithFrameWallCommand", _base.ExcludePartWithFrameWallCommand);
            _base.AutoFixFrameCopies = UpdateBoolean("autoFixFrameCopies", _base.AutoFixFrameCopies);
            _base.ActivateTypesFilter = UpdateBoolean("activateTypesFilter", _base.ActivateTypesFilter);
            _base.CheckForWallSweepsAndReveal = UpdateBoolean("checkForWallSweepsAndReveals", _base.CheckForWallSweepsAndReveal);
            _base.ExcludeBuildInPlaceElementsForCncMarking = UpdateBoolean("excludeBuildInPlaceElementsForCncMarking", _base.ExcludeBuildInPlaceElementsForCncMarking);
            _base.DeleteCantMakeTypeErrors = UpdateBoolean("deleteCantMakeTypeErrors", _base.DeleteCantMakeTypeErrors);
            _base.EnableMainAssemblyAndCopiesSystem = UpdateBoolean("enableMainAssemblyAndCopiesSystem", _base.EnableMainAssemblyAndCopiesSystem);
            _base.CreateSameAssembliesForEqualFrames = UpdateBoolean("createSameAssembliesForEqualFrames", _base.CreateSameAssembliesForEqualFrames);
            _base.AddFrameHostToAssembly = UpdateBoolean("includeFrameHostToAssembly", _base.AddFrameHostToAssembly);
            _base.AddInsertsToAssembly = UpdateBoolean("includeInsertsToAssembly", _base.AddInsertsToAssembly);
            _base.CalculateInsertsMass = UpdateBoolean("calculateInsertsMass", _base.CalculateInsertsMass);
            _base.AddMainFramePartToAssembly = UpdateBoolean("includeMainFramePartToAssembly", _base.AddMainFramePartToAssembly);
            _base.AddPartHostedElementsToAssembly = UpdateBoolean("addPartHostedElementsToAssembly", _base.AddPartHostedElementsToAssembly);
            _base.AddFramingHostedElementsToAssembly = UpdateBoolean("addFramingHostedElementsToAssembly", _base.AddFramingHostedElementsToAssembly);
            _base.CalculateAssemblyMass = UpdateBoolean("calculateAssemblyMass", _base.CalculateAssemblyMass);
            _base.PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage = UpdateDouble("PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage", _base.PartAssemblyIncludePartsFromOtherLayerIfOverlapsByPercentage);
        }

        /// <summary>
        /// Besides the misc entries, this reads the Z-justification, create-new-types, type lookup
        /// and stud options entries, plus two entries built in the second assembly collection.
        /// </summary>
        private void UpdateTypeParametersMisc()
        {
            _base.UseTopJustificationForAllBeams = UpdateBoolean("useTopJustificationForAllBeamsRule", _base.UseTopJustificationForAllBeams);
            _base.FrameLayersByBottomFace = UpdateBoolean("ruleFrameLayersByBottomFace", _base.FrameLayersByBottomFace);
            _base.SplitTopBottomPlatesPerpendicular = UpdateBoolean("SplitTopBottomPlatesPerpendicular_Rule", _base.SplitTopBottomPlatesPerpendicular);
            _base.ExtendAnalyticalLines = UpdateBoolean("ExtendAnalyticalLines_Rule", _base.ExtendAnalyticalLines);
            _base.AllowToCreateNewTypes = UpdateBoolean("ruleAllowToCreateNewTypes", _base.AllowToCreateNewTypes);
            _base.AutomaticallyLoadTypesByNameFromLibrary = UpdateBoolean("ruleAutomaticallyLoadTypesByNameFromLibrary", _base.AutomaticallyLoadTypesByNameFromLibrary);
            _base.ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio = UpdateDouble("thinLongOpeningWithOnlyCrriplesWidthToHeightRatio", _base.ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio);
            _base.OpenAllSettings = UpdateBoolean("OpenAllSettingsRule", _base.OpenAllSettings);
            _base.FlipHandForStructuralConnection = UpdateBoolean("flipHandForDetailRule", _base.FlipHandForStructuralConnection);
            _base.FilterDetailsByMaterial = UpdateBoolean("filerDetailsByMaterial", _base.FilterDetailsByMaterial);
            _base.JoinTopBottomPlateToSideWithEndPoints = UpdateBoolean("ruleJoinTopBottomPlateToSideWithEndPoints", _base.JoinTopBottomPlateToSideWithEndPoints);
            _base.AllowCenterForFreeBoth = UpdateBoolean("allowCenterOnFreeBoth", _base.AllowCenterForFreeBoth);
            _base.AllowAllignToSetNewCenter = UpdateBoolean("allowAllignToSetNewCenter", _base.AllowAllignToSetNewCenter);
            _base.CutFacesFroSolidSolidCut = UpdateBoolean("cutFacesFroSolidSolidCut", _base.CutFacesFroSolidSolidCut);
            _base.IncreaseSpeedOfFramingAndUpdating = UpdateBoolean("ruleIncreaseSpeedOfFramingAndUpdating", _base.IncreaseSpeedOfFramingAndUpdating);
            _base.FindTypesById = UpdateBoolean("ruleFindTypesById", _base.FindTypesById);
            _base.CutNoggingsWithOpenings = UpdateBoolean("ruleCutNoggingsWithOpenings", _base.CutNoggingsWithOpenings);
            _base.AllowHeaderToTopPlateTrimmerType = UpdateBoolean("AllowHeaderToTopPlateTrimmerType", _base.AllowHeaderToTopPlateTrimmerType);
            _base.Rotate180StudVisibleInWoodTools = UpdateBoolean("Rotate180StudVisibleInWoodTools", _base.Rotate180StudVisibleInWoodTools);
            _base.AllowGenericModelsInTypesList = UpdateBoolean("AllowGenericModelsInTypesList", _base.AllowGenericModelsInTypesList);

        }

        /// <summary>
        /// Reads back the two optimization entries; the group's visibility has no effect on them.
        /// </summary>
        private void UpdateTypeParametersOptimizations()
        {
            _base.OptimizeRegenerateUsage = UpdateBoolean("rpOptimizeRegenerate", _base.OptimizeRegenerateUsage);
            _base.UseOldLayerJoiner = UpdateBoolean("UseOldLayerJoiner", _base.UseOldLayerJoiner);
        }



        /// <summary>
        /// Returns the entry's double, passing the current value to GetValueDouble as its fallback.
        /// When no entry has the name, the current value is returned unchanged. For example, an
        /// absent entry with defaultvalue 0.5 returns 0.5.
        /// </summary>
        private double UpdateDouble(string name, double defaultvalue)
        {
            RuleParameterExtended rp = _allParameters.FindParameter(name);
            if (rp != null)
            {
                return rp.GetValueDouble(defaultvalue);
            }

            return defaultvalue;

        }
        /// <summary>
        /// Returns the entry's boolean when an entry with the name exists. Unlike UpdateDouble, no
        /// fallback is passed to GetValueBoolean. When the entry is missing, such as the wood-only
        /// misc entry on other materials, the current value is returned unchanged.
        /// </summary>
        private bool UpdateBoolean(string name, bool defaulValue)
        {
            RuleParameterExtended rp = _allParameters.FindParameter(name);
            if (rp != null)
            {
                return rp.GetValueBoolean();
            }

            return defaulValue;

        }
    }
}
