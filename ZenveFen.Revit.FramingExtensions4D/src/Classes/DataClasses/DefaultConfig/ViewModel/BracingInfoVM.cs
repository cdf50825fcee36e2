/*
 * Presents one bracing configuration as an editable list of rule parameters and copies the edited
 * values back into its model. CreateRuleParameters must run first: it stores the document, builds
 * the parameter list and hooks PropertyChangedMy to it. While the user edits, PropertyChangedMy
 * keeps related entries in step by toggling read-only flags and forced values, then forwards the
 * change. UpdateFromRuleParameters later reads each entry by name and writes it into the
 * BracingInfo model. Validate and ValidateAngle check typed values and return a localized message,
 * or null when there is nothing to report.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Ac.Mui;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    ///  ViewModel to BracingInfo
    /// </summary>
    public class BracingInfoVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Property Model
        /// </summary>
        public BracingInfo _base;



        /// <summary>
        /// Called at the end of PropertyChangedMy with the original sender and arguments, so
        /// outside code sees each change after the linked parameters have been adjusted.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;
        /// <summary>
        /// Null until CreateRuleParameters runs; PropertyChangedMy, Validate and ValidateAngle use
        /// it, so they depend on that call having happened first.
        /// </summary>
        Document _doc;
        /// <summary>
        /// Null until CreateRuleParameters fills it; UpdateFromRuleParameters and the lookups in
        /// PropertyChangedMy need it to exist.
        /// </summary>
        ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
        /// <summary>
        /// Set once in the constructor; it is passed to the family filter calls and the extend-ends
        /// parameter, and it hides the cut-plate option unless the OPEN_ALL_TREE setting is on.
        /// </summary>
        bool _extendEndsIsEnabled;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The filter goes through InjectAdditionalFilterIfNeeded before the base constructor sees
        /// it; as written, that helper returns the filter unchanged.
        /// </summary>
        public BracingInfoVM(BracingInfo bracingInfo, TypesFilter typesFilter, ConfigurationType ct, bool extendEndsIsEnabled) : base(bracingInfo, InjectAdditionalFilterIfNeeded(typesFilter), ct)
        {
            _extendEndsIsEnabled = extendEndsIsEnabled;
            _base = bracingInfo;
            // For corner braces the tag changes from its default "Brace" to "CornerBrace"; other
            // braces keep the default.
            if (bracingInfo.IsCornerBrace)
            {
                TAG = "CornerBrace";
            }
        }

        private static TypesFilter InjectAdditionalFilterIfNeeded(TypesFilter typesFilter)
        {
            return typesFilter;
        }

        public string DisplayName { get; set; }
        /// <summary>
        /// The setter does nothing, so the value always comes from the model. Assigning GroupName
        /// here leaves _base.GroupName unchanged.
        /// </summary>
        public string GroupName { get { return _base.GroupName; } set { } }

        bool _isVisible = true;

        [XmlIgnore]
        public bool IsVisible { get { return _isVisible; } set { _isVisible = value; } }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get { return _ruleParameters; } set { _ruleParameters = value; } }

        /// <summary>
        /// Defaults to BracingStud, the same stud type that filters the frame-side choices in
        /// CreateRuleParameters.
        /// </summary>
        StudType _studsType = StudType.BracingStud;


        [XmlIgnore]
        public StudType StudsType
        {
            get { return _studsType; }
            set { _studsType = value; }
        }

        string _tag = "Brace";

        [XmlIgnore]
        public string TAG
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Rebuilds the parameter list from scratch, so any entries from an earlier call are
        /// dropped. The base class adds the shared entries first, including the sizes. This method
        /// then adjusts them and appends the bracing entries. Order matters at the end: the
        /// corner-brace slope has to be in the list before PropertyChangedMy is called for the
        /// placement type.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct) 
        {
            _doc = doc;
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            // Both branches route every parameter change to PropertyChangedMy. The weak variant
            // also gets a callback that removes the handler from the collection's PropertyChanged
            // event.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(
                       new PropertyChangedEventHandler(PropertyChangedMy),
                       new Action<PropertyChangedEventHandler>((h) => _ruleParameters.PropertyChanged -= h)));
            }
            else 
            {
                _ruleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));
            }
            
            bool withSizes = true;
            CreateRuleParameters(_ruleParameters, doc, lengthFormat, beamCache, GLOBAL_STATE.GetFamilyFilter(doc, ct, true, _extendEndsIsEnabled), withSizes,false, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, true));
            RuleParameterExtended tmpRp;
            try
            {
                // First throws when no entry has this group-prefixed name, and the empty catch
                // then skips filling the beam types. Configurations without a beam type parameter
                // pass through quietly.
                RuleParameterExtended ruleParameterExtended = RuleParameters.First(x => x.Name == _base.GroupName + "ruleBeamType");
                if(ruleParameterExtended != null) 
                {
                    DefaultSettingsUtilities.FillBeamTypes(doc, _typesFilter, MaterialClassTypes, GLOBAL_STATE.GetCurrentStructuralMaterialType(), ruleParameterExtended,
                        GLOBAL_STATE.GetFamilyFilter(doc, ct, true, _extendEndsIsEnabled), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, true));
                }
            }
            catch (Exception)
            {
            }
            
            try {
                // Depth is locked only when the global setting asks for it; a missing depth entry
                // is ignored by the catch.
                if(GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY) {
                    RuleParameters.First(x => x.Name == _base.GroupName + "ruleDepth").ReadOnly = true;
                    }
            }catch (Exception) {
                }
            tmpRp = new RuleParameterExtended();
            // Rotate 90 is locked only when the setting is on and the configuration is not Wood,
            // whereas Rotate 180 below is locked whenever the same setting is on.
            if (GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD && ct != ConfigurationType.Wood)
            {
                tmpRp.ReadOnly = true;
            }
            tmpRp.Name = "ruleRotate90";
            tmpRp.Caption = Localization.GetString("globalCaptionRotate90");
            tmpRp.ValueString = Convert.ToString(_base.Rotate90);
            tmpRp.SetDataType(typeof(bool));
            RuleParameters.Add(tmpRp);
            // Built by a shared helper with the same enabled flag that controls visibility of the
            // cut-plate entry.
            RuleParameters.Add(CreateExtendEndsParameter(GroupName, _extendEndsIsEnabled));
            tmpRp = new RuleParameterExtended();
            if (GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD)
            {
                tmpRp.ReadOnly = true;
            }
            tmpRp.Name = "ruleRotate180";
            
            tmpRp.Caption = Localization.GetString("globalCaptionRotate180");
            tmpRp.ValueString = Convert.ToString(_base.Rotate180);
            tmpRp.SetDataType(typeof(bool));
            RuleParameters.Add(tmpRp);
            {
                RuleParameterExtended ruleParameterExtended = new RuleParameterExtended(doc, "ruleMinAngle", Localization.GetString("globalCaptionMinimumAngle"), UnitType.UT_Angle, _base.MinimumAngle, lengthFormat, true, false);
                // Min and max angle share Validate as their check, and _doc must already be set
                // for it to read the value.
                ruleParameterExtended.ValidationCallback = new Func<RuleParameterExtended, string>(Validate);
                RuleParameters.Add(ruleParameterExtended);
            }

            {
                RuleParameterExtended ruleParameterExtended = new RuleParameterExtended(doc, "ruleMaxAngle", Localization.GetString("globalCaptionMaximumAngle"), UnitType.UT_Angle, _base.MaximumAngle, lengthFormat, true, false);
                ruleParameterExtended.ValidationCallback = new Func<RuleParameterExtended, string>(Validate);
                RuleParameters.Add(ruleParameterExtended);
            }
            {
                RuleParameterExtended ruleParameterExtended = new RuleParameterExtended();
                // Example: with extend ends enabled and OPEN_ALL_TREE off, this evaluates to false
                // and the option is hidden; turning either condition the other way shows it.
                ruleParameterExtended.IsVisible = !_extendEndsIsEnabled || GLOBAL_SETTINGS.OPEN_ALL_TREE;
                ruleParameterExtended.ReadOnly = false;
                ruleParameterExtended.Name = "ruleCutTopBottomPlate";
                ruleParameterExtended.Caption = FramingLocalizationUtils.GetString("globalCutTopBottomPlate", "");
                ruleParameterExtended.ValueString = Convert.ToString(_base.CutTopBottomPlates);
                ruleParameterExtended.SetDataType(typeof(bool));
                RuleParameters.Add(ruleParameterExtended);
            }
            CreateTypePreviewRuleParameter(_ruleParameters, doc, ct);

            {
                RuleParameterExtended ruleParameterExtended = new RuleParameterExtended();
                ruleParameterExtended.Name = "ruleArrayCutType";
                ruleParameterExtended.Caption =FramingLocalizationUtils.GetString("globalCaptionCutStuds", "");

                // Lists every BridgingCutType value, keyed by its enum name so
                // UpdateFromRuleParameters can parse it back. Captions use the BracingVertical
                // subtype here and BracingNogging in the next block.
                foreach (BridgingCutType item in Enum.GetValues(typeof(BridgingCutType)))
                {
                    ruleParameterExtended.AddKeyValue(Enum.GetName(typeof(BridgingCutType), item), BridgingCutTypeutils.GetCutTypeCaption(item, BridgingCutTypeSubTypes.BracingVertical), "");
                }
                ruleParameterExtended.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutType);
                ruleParameterExtended.SetDataType(typeof(string));
                RuleParameters.Add(ruleParameterExtended);
            }

            {
                RuleParameterExtended ruleParameterExtended = new RuleParameterExtended();
                ruleParameterExtended.Name = "ruleCutNoggingType";
                ruleParameterExtended.Caption = Localization.GetString("globalCaptionBracingCutBridgingNogging");

                foreach (BridgingCutType item in Enum.GetValues(typeof(BridgingCutType)))
                {
                    ruleParameterExtended.AddKeyValue(Enum.GetName(typeof(BridgingCutType), item), BridgingCutTypeutils.GetCutTypeCaption(item, BridgingCutTypeSubTypes.BracingNogging), "");
                }
                ruleParameterExtended.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutTypeNogging);
                ruleParameterExtended.SetDataType(typeof(string));
                RuleParameters.Add(ruleParameterExtended);
            }

            {
                string globalCaptionHorizontalOffsetBrace = FramingLocalizationUtils.GetString("globalCaptionHorizontalOffsetBrace", "");
                // Corner braces keep the same parameter name and only swap the caption, so reading
                // the value back does not depend on the brace kind.
                if (_base.IsCornerBrace) { globalCaptionHorizontalOffsetBrace = FramingLocalizationUtils.GetString("globalCaptionHorizontalOffsetBraceCornerBrace", ""); }
                RuleParameterExtended tmpDoubleRp = new RuleParameterExtended(doc, "ruleHorizontalOffset", globalCaptionHorizontalOffsetBrace, UnitType.UT_Length, _base.HorizontalOffset, lengthFormat);
                tmpDoubleRp.ValidationCallback = Validator.ValidateDouble;
                RuleParameters.Add(tmpDoubleRp);
            }
            {
                RuleParameterExtended tmpDoubleRp = new RuleParameterExtended(doc, "ruleVerticalOffset", FramingLocalizationUtils.GetString("globalCaptionVerticalOffsetBrace", ""), UnitType.UT_Length, _base.VerticalOffset, lengthFormat);
                tmpDoubleRp.ValidationCallback = Validator.ValidateDouble;
                RuleParameters.Add(tmpDoubleRp);
            }

            // Placement type and slope exist only for corner braces, matching the IsCornerBrace
            // checks in UpdateFromRuleParameters.
            if (_base.IsCornerBrace)
            {
                RuleParameterExtended bracePlacementOptions = new RuleParameterExtended { Name = "ruleCornerBracePlacementType", Caption = FramingLocalizationUtils.GetString("globalCornerBracePlacementType", "") };
                foreach (CornerBracePlacementType item in Enum.GetValues(typeof(CornerBracePlacementType)))
                    bracePlacementOptions.AddKeyValue(Enum.GetName(typeof(CornerBracePlacementType), item), EnumHellper.GetDescription(item), "");
                bracePlacementOptions.ValueString = Enum.GetName(typeof(CornerBracePlacementType), _base.CornerBracePlacementType);
                bracePlacementOptions.SetDataType(typeof(string));               
                RuleParameters.Add(bracePlacementOptions);

                RuleParameterExtended tmpDoubleRp = new RuleParameterExtended(doc, "ruleCornerBraceSlope", Localization.GetString("globalCaptionAngle"), UnitType.UT_Angle, _base.CornerBraceSlope, lengthFormat);
                tmpDoubleRp.ValidationCallback = ValidateAngle;
                RuleParameters.Add(tmpDoubleRp);
                // Runs the change handler once by hand so the slope starts read-only when the
                // saved placement is BothEndsByOffsets. The event arguments are null, and that
                // null reaches base.PropertyChanged and PropertyChangedHandler.
                PropertyChangedMy(bracePlacementOptions, null);
            }

            {
                RuleParameterExtended tmpRpAddToSide = new RuleParameterExtended {Name = "addToSideRule",Caption = FramingLocalizationUtils.GetString("globalCaptionFrameSide", "") };
                
                foreach (BraceAddPossiton item in Enum.GetValues(typeof(BraceAddPossiton)))
                {
                    // Only positions accepted for BracingStud are offered, but the current value
                    // is still written by enum name even if it is not one of those keys.
                    if (BraceAddPossitonUtils.IsValidForUserInterface(item, StudType.BracingStud))
                    {
                        tmpRpAddToSide.AddKeyValue(Enum.GetName(typeof(BraceAddPossiton), item), BraceAddPossitonUtils.GetCaption(item, StudType.BracingStud), "");
                    } 
                }
                tmpRpAddToSide.ValueString = Enum.GetName(typeof(BraceAddPossiton), _base.AddToSide);
                tmpRpAddToSide.SetDataType(typeof(string));
                RuleParameters.Add(tmpRpAddToSide);

                RuleParameterExtended tmpDoubleRpMaxSearch = new RuleParameterExtended(doc, "ruleMaxSearchDistance", Localization.GetString("globalCaptionMaxSearchDistance"), UnitType.UT_Length, _base.MaxSearchDistance, lengthFormat);
                // Kept in the list but hidden, so UpdateFromRuleParameters still reads and stores
                // its value.
                tmpDoubleRpMaxSearch.IsVisible = false;
                tmpDoubleRpMaxSearch.ValidationCallback = Validator.ValidateDouble;
                RuleParameters.Add(tmpDoubleRpMaxSearch);


                RuleParameterExtended tmpRpBuildInPlace = new RuleParameterExtended { Name = "ruleBuildInPlace", Caption = Localization.GetString("labelBuildInPlace"), ValueString = Convert.ToString(_base.BuildInPlace) };
                tmpRpBuildInPlace.SetDataType(typeof(bool));
                RuleParameters.Add(tmpRpBuildInPlace);
            }
        }

        /// <summary>
        /// Ignores senders that are not RuleParameterExtended. The base class handles the change
        /// before the bracing-specific rules run, and PropertyChangedHandler is called last.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            RuleParameterExtended rp = sender as RuleParameterExtended;
            if (rp != null)
            {
                base.PropertyChanged(rp, _doc, RuleParameters, null);
                // Unticking insert bracing locks the angle, rotation and external-side entries
                // through SetReadOnly; ticking it unlocks them.
                if (rp.Name == "insertBracing_Rule") { SetReadOnly(GroupName, !rp.GetValueBoolean()); }
                else if (rp.Name == _base.GroupName + "ruleMaterial")
                {
                    // The material is read back from the list by group and name, not from rp, then
                    // parsed as a StructuralMaterialType; an unknown name makes Enum.Parse throw.
                    StructuralMaterialType materialType = (StructuralMaterialType)Enum.Parse(typeof(StructuralMaterialType), RuleParameters.First(x => x != null && x.Group == _base.GroupName && x.Name == _base.GroupName + "ruleMaterial").GetValueString());
                    RuleParameterExtended ruleCutTopBottomPlate = RuleParameters.First(x => x.Name == "ruleCutTopBottomPlate");
                    if (ruleCutTopBottomPlate != null)
                    {
                        // Steel forces the plate cut on and locks it. Other materials only unlock
                        // it and keep whatever value the user last had.
                        if (materialType == StructuralMaterialType.Steel)
                        {
                            ruleCutTopBottomPlate.ValueString = Convert.ToString(true);
                            ruleCutTopBottomPlate.ReadOnly = true;
                        }
                        else
                        {
                            ruleCutTopBottomPlate.ReadOnly = false;
                        }
                    }
                }
                else if (rp.Name == "ruleCornerBracePlacementType")
                {
                    RuleParameterExtended ruleCornerBraceSlope = RuleParameters.FindParameter("ruleCornerBraceSlope");
                    if (ruleCornerBraceSlope != null)
                    {
                        // Example: choosing BothEndsByOffsets makes the slope read-only; any other
                        // placement makes it editable again.
                        ruleCornerBraceSlope.ReadOnly = GetCornerBracePlacementType() == CornerBracePlacementType.BothEndsByOffsets;
                    }
                }
                if (PropertyChangedHandler != null) { PropertyChangedHandler(sender, e); }
            }
        }

        /// <summary>
        /// Each entry is looked up in its own try, so a missing name, where First throws, does not
        /// stop the others from being set.
        /// </summary>
        public void SetReadOnly(string group, bool readOnly)
        {
            try { RuleParameters.First(x => x.Name == "ruleExternalSide").ReadOnly = readOnly; } catch (Exception) { }
            try { RuleParameters.First(x => x.Name == "ruleMinAngle").ReadOnly = readOnly; } catch (Exception) { }
            try { RuleParameters.First(x => x.Name == "ruleMaxAngle").ReadOnly = readOnly; } catch (Exception) { }
            try { RuleParameters.First(x => x.Name == "ruleRotate180").ReadOnly = readOnly; } catch (Exception) { }
        }

        /// <summary>
        /// The base class copies the shared entries first. Each bracing field is then read in its
        /// own try, so a missing entry or bad value leaves that model field at its previous value
        /// without affecting the rest.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            UpdateFromRuleParameters(_ruleParameters, doc, false, null);
            try { _base.CutType = ((BridgingCutType)Enum.Parse(typeof(BridgingCutType), _ruleParameters.FindParameter("ruleArrayCutType").GetValueString())); } catch (Exception) { }
            try { _base.CutTypeNogging = ((BridgingCutType)Enum.Parse(typeof(BridgingCutType), _ruleParameters.FindParameter("ruleCutNoggingType").GetValueString())); } catch (Exception) { }

            // The current model value is passed as the last argument to the getter, together with
            // the document and unit type.
            try { _base.HorizontalOffset = RuleParameters.FindParameter("ruleHorizontalOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, _base.HorizontalOffset); } catch (Exception) { }
            try { _base.VerticalOffset = RuleParameters.FindParameter("ruleVerticalOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, _base.VerticalOffset); } catch (Exception) { }
            try { _base.MaxSearchDistance = RuleParameters.FindParameter("ruleMaxSearchDistance").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, _base.MaxSearchDistance); } catch (Exception) { }

            try { _base.Rotate90 = _ruleParameters.FindParameter("ruleRotate90").GetValueBoolean(); } catch (Exception) { }
            try { _base.Rotate180 = _ruleParameters.FindParameter("ruleRotate180").GetValueBoolean(); } catch (Exception) { }

            try { _base.InsertBraces = _ruleParameters.FindParameter("insertBracing_Rule").GetValueBoolean(); } catch (Exception) { }
            try { _base.ExternalSide = _ruleParameters.FindParameter("ruleExternalSide").GetValueBoolean(); } catch (Exception) { }

            try { _base.MinimumAngle = RuleParameters.FindParameter("ruleMinAngle").GetValueDouble(doc, UnitType.UT_Angle, _base.MinimumAngle); } catch (Exception) { }
            try { _base.MaximumAngle = RuleParameters.FindParameter("ruleMaxAngle").GetValueDouble(doc, UnitType.UT_Angle, _base.MaximumAngle); } catch (Exception) { }

            try { _base.CutTopBottomPlates = _ruleParameters.FindParameter("ruleCutTopBottomPlate").GetValueBoolean(); } catch (Exception) { }
            try { _base.BuildInPlace = _ruleParameters.FindParameter("ruleBuildInPlace").GetValueBoolean(); } catch (Exception) { }
            // Corner-only fields are written back only for corner braces, so other braces keep
            // their stored placement and slope.
            try { if (_base.IsCornerBrace) { _base.CornerBracePlacementType = GetCornerBracePlacementType(); } } catch (Exception) { }
            try { if (_base.IsCornerBrace) { _base.CornerBraceSlope = RuleParameters.FindParameter("ruleCornerBraceSlope").GetValueDouble(doc, UnitType.UT_Angle, _base.CornerBraceSlope); } } catch (Exception) { }

            try { _base.AddToSide = (BraceAddPossiton)Enum.Parse(typeof(BraceAddPossiton), _ruleParameters.FindParameter("addToSideRule").GetValueString()); } catch (Exception) { }
        }

        /// <summary>
        /// Throws if the entry is missing or holds a name that is not a CornerBracePlacementType.
        /// Callers either null-check the slope entry first or wrap the call in try.
        /// </summary>
        private CornerBracePlacementType GetCornerBracePlacementType()
        {
            return (CornerBracePlacementType)Enum.Parse(typeof(CornerBracePlacementType), _ruleParameters.FindParameter("ruleCornerBracePlacementType").GetValueString());
        }

        /// <summary>
        /// Validator
        /// </summary>
        public string Validate(RuleParameterExtended rp)
        {
            // Null means the value passed the check. Only parameters named deltaY_Rule are checked
            // here; any other name returns null.
            string s = null;
            try
            {
                // The getter receives this sentinel, and a result equal to it is treated as a
                // value that could not be read as a number.
                double d = -9912399d;
                if (rp.Name == "deltaY_Rule")
                {
                    double v = rp.GetValueDoubleFromDoubleOfFractional(_doc, UnitType.UT_Length, d);
                    if (DoubleUtilities.IsDoublesEqual(v, d)) {s = Localization.GetString("messageEnterNumericValue");}
                    // Later checks overwrite s, so the last failing check decides the message.
                    if (v < 0) {s = Localization.GetString("messageEnterPossitiveNumericValue");}
                }
            }
            catch (Exception)
            {
            }
            return s;
        }

        /// <summary>
        /// Angles come back in radians and must lie in the range 0 inclusive to π/2 exclusive.
        /// </summary>
        public string ValidateAngle(RuleParameterExtended rp)
        {
            string s = null;
            try
            {
                double d = -9912399d;
                // Example: typing text yields the sentinel -9912399, which also fails the v < 0
                // check, so the returned message is the positive-value one. A value of 1.6 radians
                // passes the first two checks but is at least π/2 (about 1.5708), so it gets the
                // 0–90 degree message.
                double v = rp.GetValueDoubleFromDoubleOfFractional(_doc, UnitType.UT_Angle, d);
                if (DoubleUtilities.IsDoublesEqual(v, d)) { s = Localization.GetString("messageEnterNumericValue"); }
                if (v < 0) { s = Localization.GetString("messageEnterPossitiveNumericValue"); }
                if (DoubleUtilities.IsMoreOrEqual(v, (Math.PI / 2))) { s = Localization.GetString("messageValueMustBeBetween0And90Degree"); }
            }
            catch (Exception)
            {
            }
            return s;
        }
    }
}
