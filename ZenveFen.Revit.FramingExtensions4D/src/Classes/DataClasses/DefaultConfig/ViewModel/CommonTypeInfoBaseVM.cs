/*
 * Builds the editable grid rows for one CommonTypeInfoBase and writes edits back into it. The rows
 * cover material, beam type, width, depth, depth-by-core, extend-ends, rotation and a type
 * preview. CreateRuleParameters appends rows to a caller-owned collection, and PropertyChanged
 * reacts to one edited row by refreshing the rows that depend on it. UpdateFromRuleParameters and
 * UpdateFromRotateRuleParameters then copy row values back into the wrapped object. Most rows are
 * found by a name made of a group name plus a fixed suffix, often also matched on Group, so
 * creation and update calls must use the same group name. Nearly every step swallows exceptions,
 * so a missing row or element leaves the wrapped values as they were.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.ElementExtentions.StorageClasses;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.Extentions;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Serialization;
using ZenveFen.CommonControls.UI.ItemsSelection;
using System.ComponentModel;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Holds one CommonTypeInfoBase in _base and mutates it directly. The same instance is read
    /// when rows are built and written when rows are read back or edited, so changes are visible to
    /// every holder of that object.
    /// </summary>
    public class CommonTypeInfoBaseVM
    {
        #region props

        /// <summary>
        /// Backing field for MaterialClassTypes; CreateRuleParameters replaces it with its
        /// beamCache argument on every call.
        /// </summary>
        BeamTypesCahce _materialClassTypes;

        /// <summary>
        /// CreateRuleParameters resets this to a one-item list holding the wrapped object;
        /// XmlIgnore keeps it and the other UI-only members out of XML serialization.
        /// </summary>
        [XmlIgnore] public List<object> TypeProviders { get; set; }

        CommonTypeInfoBase _base;
        [XmlIgnore] public BeamTypesCahce MaterialClassTypes
        {
            get
            {
                return _materialClassTypes;
            }
            set
            {
                _materialClassTypes = value;
            }
        }


        /// <summary>
        /// Invoked by PropertyChanged only after a beam type change has found its family symbol and
        /// refreshed width, depth and preview rows; it receives the row collection as sender and
        /// null event args.
        /// </summary>
        [XmlIgnore]
        public System.ComponentModel.PropertyChangedEventHandler PropertyChangedHandler2;
        #endregion props

        /// <summary>
        /// Passed unchanged to FillBeamTypesWithFamilySymbols, together with _ct, to restrict which
        /// family symbols the type combo lists.
        /// </summary>
        protected TypesFilter _typesFilter;
        ConfigurationType _ct;
        public CommonTypeInfoBaseVM(CommonTypeInfoBase commonTypeInfoBase, TypesFilter typesFilter, ConfigurationType ct)
        {
            _ct = ct;
            _typesFilter = typesFilter;

            _base = commonTypeInfoBase;
        }

        /// <summary>
        /// Appends rows in a fixed order: optional rotated-stud label, material, beam type, width,
        /// depth, then depth-by-core unless in preview. Row names use groupName as prefix, while
        /// Group stays _base.GroupName unless useExplicitGroup copies the explicit name into it. If
        /// an exception escapes, the outer catch ends the method and the rows after that point are
        /// not added.
        /// </summary>
        public void CreateRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc, string lengthFormat, BeamTypesCahce beamCache, List<string> typeFilter, bool depthByCoreVisible = false, bool includeRotatdedStud = false, bool useTypeFilterStrict = false, string explicitGroupName = null, bool fillBeamTypes=true, bool useExplicitGroup = false, bool fillAllBeamsByMaterial = false, bool isNonRotatedStud = true, bool allowMetalAndWoodPlusFilter = false)
        {
            try
            {
                TypeProviders = new List<object>() { _base};
                bool isPreview = false;
                var groupName = _base.GroupName;
                // Example: explicitGroupName "Top" with useExplicitGroup false gives names like
                // "TopruleMaterial", leaves Group as the stored name and marks preview, so no
                // depth-by-core row is made. With useExplicitGroup true, "Top" also becomes
                // _base.GroupName and preview is off.
                if (!string.IsNullOrWhiteSpace(explicitGroupName))
                {
                    groupName = explicitGroupName;
                    isPreview = true;
                    if (useExplicitGroup)
                    {
                        // Writing into the wrapped object matters: every Group assigned below and
                        // every later Group-matched lookup in the update methods then uses the
                        // explicit name.
                        _base.GroupName = groupName;
                        isPreview = false;
                    }
                }

                MaterialClassTypes = beamCache;

                if (includeRotatdedStud)
                {
                    // Caption-only label row placed before the type rows; it is hidden whenever
                    // the depth-by-core row is requested visible.
                    var rp = new RuleParameterExtended()
                    {
                        IsVisible = !depthByCoreVisible,
                        Name = groupName + "ruleEmpty",
                        Caption = "",
                    };
                    rp.SetDataType(typeof(Label));
                    rp.ValueString = "  " + FramingLocalizationUtils.GetString("globalCaptionRotatedStud") + ":";
                    // The non-rotated caption is used only when both useExplicitGroup and
                    // isNonRotatedStud are true; otherwise the row reads as the rotated-stud
                    // caption.
                    if(useExplicitGroup&isNonRotatedStud)
                    {
                        rp.ValueString = "  " + FramingLocalizationUtils.GetString("globalCaptionNonRotatedStud") + ":";
                    }
                    ruleParametersEX.Add(rp);
                }
                var ruleMatrerialClass = new RuleParameterExtended()
                {
                    IsVisible = GLOBAL_SETTINGS.MATERIAL_VISIBLE,
                    ReadOnly = GLOBAL_SETTINGS.LOCK_MATERIAL,
                    Group = _base.GroupName,
                    Name = groupName + "ruleMaterial",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionMaterial"),
                };
                // Material choices come from the cache filtered by the current structural material
                // type; the row's value is stored as the enum name, which UpdateFromRuleParameters
                // parses back.
                DefaultSettingsUtilities.FillMaterialClass(ruleMatrerialClass, MaterialClassTypes, GLOBAL_STATE.GetCurrentStructuralMaterialType());
                ruleMatrerialClass.SetDataType(typeof(string));
                ruleParametersEX.Add(ruleMatrerialClass);
                var ruleBeamType = new RuleParameterExtended()
                {
                    Group = _base.GroupName,
                    Name = groupName + "ruleBeamType",
                    Caption = Ac.Mui.Localization.GetString("globalCaptionType"),
                    ValueString = _base.TypeUID
                };
                // The combo data context is created before the fill call, which receives the whole
                // row; its Items are read just below to pick the selection.
                ruleBeamType.ComboBoxRevitVMDataContext = new ComboBoxRevitVM();
                DefaultSettingsUtilities.FillBeamTypesWithFamilySymbols(doc, _typesFilter, MaterialClassTypes, GLOBAL_STATE.GetCurrentStructuralMaterialType(), ruleBeamType, typeFilter,_ct, useTypeFilterStrict, fillAllBeamsByMaterial: fillAllBeamsByMaterial, allowMetalAndWoodPlusFilter: allowMetalAndWoodPlusFilter);

                ruleBeamType.ToolTipDescription = "RevitStyle";
                // Keeps the stored TypeUID if the combo lists it, else takes the first item with a
                // non-null TypeUID. Example: stored "A", items [null, "B", "C"] selects "B". If no
                // item has a TypeUID, the swallowed exception leaves ValueString at the stored
                // TypeUID.
                if (fillBeamTypes)
                {
                    try
                    {
                        ruleBeamType.ValueString= ruleBeamType.ComboBoxRevitVMDataContext.Items.Any(x => x.TypeUID == this._base.TypeUID) ? this._base.TypeUID : ruleBeamType.ComboBoxRevitVMDataContext.Items.FirstOrDefault(x => x.TypeUID != null).TypeUID;
                        ruleBeamType.ComboBoxRevitVMDataContext.SetSelectedItem(ruleBeamType.ValueString);
                    }
                    catch
                    {
                    }
                    
                }
                ruleBeamType.SetDataType(typeof(string));
                ruleParametersEX.Add(ruleBeamType);
                // A fresh entry (no type, zero width and depth) is seeded with the B and H
                // dimensions of the first listed symbol, so the width and depth rows start from
                // real sizes instead of zero.
                if (string.IsNullOrWhiteSpace(this._base.TypeUID) && this._base.Width.IsZero() && this._base.Depth.IsZero())
                {
                    var fs = CollectorUtils.GetElement(doc, ruleBeamType.KeyValues.FirstOrDefault().Key) as FamilySymbol;
                    this._base.Width = fs.GetB();
                    this._base.Depth = fs.GetH();
                    

                }
                // The selected symbol supplies the unit types used to format the width and depth
                // rows; UpdateFromRuleParameters reads them back with the same units.
                FamilySymbol fs1 = CollectorUtils.GetElement(doc, ruleBeamType.ValueString) as FamilySymbol;
                UnitType bunit = fs1.GetBParameterUnitType();
                UnitType hunit = fs1.GetHParameterUnitType();

                var ruleBeamWidth = new RuleParameterExtended(doc, groupName + "ruleWidth", Ac.Mui.Localization.GetString("ruleWidth"), bunit,
                    this._base.Width, lengthFormat,true,group: _base.GroupName);
                // Width is never user-edited; it changes only when a new beam type is picked in
                // PropertyChanged.
                ruleBeamWidth.ReadOnly = true;
                ruleParametersEX.Add(ruleBeamWidth);

                var ruleBeamDepth = new RuleParameterExtended(doc, groupName + "ruleDepth", Ac.Mui.Localization.GetString("ruleDepth"), hunit,
                    this._base.Depth, lengthFormat, true, group: _base.GroupName);
                // While the core supplies the depth, the user must not type a depth; the global
                // setting locks it for all.
                ruleBeamDepth.ReadOnly = this._base.UseCoreData || GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY;
                ruleParametersEX.Add(ruleBeamDepth);
                // Depth entries are checked by a callback that accepts only positive numbers.
                ruleBeamDepth.ValidationCallback = Validator.ValidateDoubleValuePossitive;

                // Preview mode (explicit group name without useExplicitGroup) skips this row, so
                // in that mode UpdateFromRuleParameters leaves UseCoreData unchanged.
                if (!isPreview)
                {
                    var rp = new RuleParameterExtended()
                    {
                        Group = _base.GroupName,
                        Name =  groupName + "ruleDepthByCore",
                        Caption = Ac.Mui.Localization.GetString("globalCaptionDepthByCore"),
                        ValueString = Convert.ToString(this._base.UseCoreData)
                    };
                    rp.SetDataType( typeof(bool));
                    ruleParametersEX.Add(rp);
                    rp.IsVisible = depthByCoreVisible;
                    try
                    {
                        var rpConfType = ruleParametersEX.FirstOrDefault(x => x.Name == "ruleConfigurationType");
                        if (rpConfType != null)
                        {
                            var ct = (ConfigurationType)Enum.Parse(typeof(ConfigurationType), rpConfType.GetValueString());
                            if (ct == ConfigurationType.Steel)
                            {
                                rp.ReadOnly = false;

                            }
                        }
                    }

                    catch { }

                    // Wood configurations lock the depth-by-core checkbox unless the global
                    // setting unlocks it for all configurations.
                    rp.ReadOnly = this._base.IsWoodConfiguration() && !GLOBAL_SETTINGS.DEPTH_BY_CORE_IS_NOT_READONLY_FORALL;
                    rp.IsVisible = true;

                }

            }
            catch { }



        }

        /// <summary>
        /// The name suffix "rpExtendEnds" matches the lookup in UpdateFromRuleParameters; the
        /// caller must add the returned row to the collection itself.
        /// </summary>
        public RuleParameterExtended CreateExtendEndsParameter(string groupName, bool extendEndsEnabled)
        {
            var p = RuleParameterExtended.CreateBooleanParameter(groupName + "rpExtendEnds", FramingLocalizationUtils.GetString("globalCaptionExtendEnds"), this._base.ExtendEnds);
            p.IsVisible = extendEndsEnabled;
            p.ToolTipDescription = "BooleanDataTemplateGreen";
            return p;

        }

        /// <summary>
        /// Adds a single fixed-name "ruleParG" row whose ValueObject is a ParameterGroupVM for the
        /// stored type. The name has no group prefix, so one collection holds at most one usable
        /// preview, and PropertyChanged swaps its model when the type changes.
        /// </summary>
        public void CreateTypePreviewRuleParameter(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc, ConfigurationType ct)
        {
            try
            {

                if (GLOBAL_SETTINGS.IsTypePreviewVsible(ct))
                {
                    var pg = new ParameterGroupVM(CollectorUtils.GetElement(doc, this._base.TypeUID));
                    var rpPG = new RuleParameterExtended()
                    {
                        IsVisible = GLOBAL_SETTINGS.IsTypePreviewVsible(ct),
                        Name = "ruleParG",
                        Caption = "",
                        ValueString = "ruleParG"
                    };
                    rpPG.SetDataType(typeof(ParameterGroupVM));
                    rpPG.ValueObject = pg;
                    ruleParametersEX.Add(rpPG);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Reads rows back in order: extend-ends, depth-by-core, material, beam type, then width
        /// and depth. Each read sits in its own try, so a missing row skips only that value. Width
        /// and depth need the symbol returned by the beam type step to convert with the right
        /// units.
        /// </summary>
        public void UpdateFromRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc, bool updateParams = false, string explicitGroupName = null)
        {
            try
            {
                var groupName = _base.GroupName;
                if (!string.IsNullOrWhiteSpace(explicitGroupName))
                {
                    groupName = explicitGroupName;
                }
                this._base.ExtendEnds = ruleParametersEX.UpdateBoolean(groupName + "rpExtendEnds", this._base.ExtendEnds);
                {
                    try
                    {
                        // Matching on both the prefixed name and Group keeps rows of other groups
                        // sharing the collection from being read; if none matches, the catch
                        // leaves UseCoreData unchanged.
                        var rp = ruleParametersEX.ToList().Find(x => x.Name == groupName + "ruleDepthByCore" && x.Group == _base.GroupName);
                        this._base.UseCoreData = Convert.ToBoolean(rp.ValueString);
                    }
                    catch
                    {
                    }

                }
                {
                    try
                    {
                        var rp = ruleParametersEX.ToList().Find(x => x.Name == groupName + "ruleMaterial" && x.Group == _base.GroupName);
                        // The row holds the enum name, such as "Steel", and the wrapped object
                        // stores the corresponding StructuralMaterialType as an int.
                        this._base.MaterialClass = (int)Enum.Parse(typeof(Autodesk.Revit.DB.Structure.StructuralMaterialType), rp.ValueString);

                    }
                    catch
                    {
                    }

                }
                FamilySymbol fs = null;
                {
                    try
                    {
                        var rp = ruleParametersEX.ToList().Find(x => x.Name == groupName + "ruleBeamType" && x.Group == _base.GroupName);
                        if (rp != null)
                        {
                            this._base.TypeUID = rp.ValueString;
                            // UpdateTypeInfo refreshes the wrapped object from the new TypeUID and
                            // returns the symbol used for the unit types below.
                            fs = this._base.UpdateTypeInfo(doc);
                        }

                    }
                    catch
                    {
                    }

                }
                try
                {
                    UnitType bunit = fs.GetBParameterUnitType();
                    UnitType hunit = fs.GetHParameterUnitType();
                    if (!GLOBAL_SETTINGS.USE_FRACTIONAL)
                    {
                        // The current stored value is passed along with the row's unit type when
                        // converting the entered width and depth.
                        this._base.Width = ruleParametersEX.ToList().Find(x => x.Name == groupName + "ruleWidth").GetValueDoubleFromDoubleOfFractional(doc, bunit, this._base.Width);
                        this._base.Depth = ruleParametersEX.ToList().Find(x => x.Name == groupName + "ruleDepth").GetValueDoubleFromDoubleOfFractional(doc, hunit, this._base.Depth);
                    }
                    else
                    {
                        this._base.Width = ruleParametersEX.ToList().Find(x => x.Name == groupName + "ruleWidth").GetValueDoubleFromDoubleOfFractional(doc, bunit, this._base.Width);
                        this._base.Depth = ruleParametersEX.ToList().Find(x => x.Name == groupName + "ruleDepth").GetValueDoubleFromDoubleOfFractional(doc, hunit, this._base.Depth);

                    }

                }
                catch { }
                UpdateParameterGroup(ruleParametersEX);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Rotation rows have fixed names without a group prefix, so only the Group match on
        /// _base.GroupName separates groups. Each flag is read in its own try, so one missing row
        /// does not block the other.
        /// </summary>
        public void UpdateFromRotateRuleParameters(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
        {
            var groupName = _base.GroupName;
            try
            {

                this._base.Rotate90 = ruleParameters.ToList().Find(x => x.Name == "ruleRotate90" && x.Group == groupName).GetValueBoolean();

            }
            catch
            {

            }
            try
            {

                this._base.Rotate180 = ruleParameters.ToList().Find(x => x.Name == "ruleRotate180" && x.Group == groupName).GetValueBoolean();
            }
            catch
            {

            }
        }

        public static void UpdateParameterGroup(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX)
        {
            try
            {
            }
            catch { }

        }

        /// <summary>
        /// Reacts to one edited row by its name: beam type, depth-by-core or configuration type.
        /// Any row whose name ends in "ruleBeamType" then syncs its combo selection.
        /// </summary>
        public void PropertyChanged(RuleParameterExtended rp, Document doc, ObservableCollectionEx<RuleParameterExtended> ruleParameters, string explicitGroupName = null)
        {
            try
            {
                if (rp != null)
                {
                    var groupName = _base.GroupName;
                    if (!string.IsNullOrWhiteSpace(explicitGroupName))
                    {
                        groupName = explicitGroupName;
                    }

                    if (rp.Name == groupName + "ruleBeamType")
                    {
                        // The new type is stored first, so the symbol loaded next and later
                        // updates all work from the chosen type.
                        this._base.TypeUID = rp.ValueString;
                        this._base.UpdateTypeInfo(doc);

                        FamilySymbol fs = CollectorUtils.GetElement(doc, this._base.TypeUID) as FamilySymbol;
                        if (fs != null)
                        {
                            double width = fs.GetB();
                            // Prefers the width row in this group and falls back to any row with
                            // the prefixed name when Group differs, as after a preview build that
                            // kept the stored Group.
                            var ruleWidth = ruleParameters.ToList().Find(x => x != null && x.Group == groupName && x.Name == groupName + "ruleWidth");
                            if (ruleWidth == null)
                            {
                                ruleWidth = ruleParameters.ToList().Find(x => x != null && x.Name == groupName + "ruleWidth");

                            }
                            if (ruleWidth != null)
                            {
                                // In fractional mode the row gets a formatted text value instead
                                // of a double.
                                if (!GLOBAL_SETTINGS.USE_FRACTIONAL)
                                {
                                    ruleWidth.SetValueDouble(doc, fs.GetBParameterUnitType(), width);
                                }
                                else
                                {
                                    ruleWidth.ValueString = MyUnit.CovertFromAPI_Fractional(doc, fs.GetBParameterUnitType(), width);
                                }
                            }

                            double depth = fs.GetH();
                            var ruleDepth = ruleParameters.ToList().Find(x => x != null && x.Group == groupName && x.Name == groupName + "ruleDepth");
                            if (ruleDepth == null)
                            {
                                ruleDepth = ruleParameters.ToList().Find(x => x != null && x.Name == groupName + "ruleDepth");
                            }
                            if (ruleDepth != null)
                            {
                                if (!GLOBAL_SETTINGS.USE_FRACTIONAL)
                                {
                                    ruleDepth.SetValueDouble(doc, fs.GetHParameterUnitType(), depth);
                                }
                                else
                                {
                                    ruleDepth.ValueString = MyUnit.CovertFromAPI_Fractional(doc, fs.GetHParameterUnitType(), depth);
                                }
                            }

                            try

                            {
                                // The preview is refreshed only when the "ruleParG" row exists and
                                // already holds a ParameterGroupVM, so it shows the parameters of
                                // the newly selected type.
                                RuleParameterExtended rpPG = ruleParameters.FirstOrDefault(x => x.Name == "ruleParG");
                                if (rpPG != null)
                                {
                                    ParameterGroupVM pgOld = rpPG.ValueObject as ParameterGroupVM;
                                    if (pgOld != null)
                                    {
                                        ParameterGroupVM pg = new ParameterGroupVM(fs);
                                        if (pg != null)
                                        {
                                            ruleParameters.First(x => x.Name == "ruleParG").ValueObject = null;

                                            ruleParameters.First(x => x.Name == "ruleParG").ValueObject = pg;
                                        }

                                    }


                                }
                            }
                            catch
                            {
                            }

                            if (PropertyChangedHandler2 != null)
                            {
                                PropertyChangedHandler2(ruleParameters, null);
                            }




                        }
                    }
                    else if (rp.Name == groupName + "ruleDepthByCore")
                    {
                        // Unless depth is globally locked, the depth row's read-only state follows
                        // the checkbox: when the core supplies depth the user cannot type one.
                        // With the global lock, depth stays read-only either way.
                        if (!GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY)
                        {
                            if (rp.GetValueBoolean())
                            {
                                var ruleDepth = ruleParameters.ToList().Find(x => x != null && x.Group == groupName && x.Name == groupName + "ruleDepth");
                                ruleDepth.ReadOnly = true;
                            }
                            else
                            {
                                var ruleDepth = ruleParameters.ToList().Find(x => x != null && x.Group == groupName && x.Name == groupName + "ruleDepth");
                                ruleDepth.ReadOnly = false;
                            }
                        }
                        else
                        {
                            var ruleDepth = ruleParameters.ToList().Find(x => x != null && x.Group == groupName && x.Name == groupName + "ruleDepth");
                            ruleDepth.ReadOnly = true;
                        }
                    }
                    else if (rp.Name == "ruleConfigurationType")
                    {
                        try
                        {
                            var ruledepthByCore = ruleParameters.First(x => x.Name == groupName + "ruleDepthByCore");
                            var ct = (ConfigurationType)Enum.Parse(typeof(ConfigurationType), rp.GetValueString());
                            if (ct == ConfigurationType.Steel)
                            {
                                ruledepthByCore.ReadOnly = true;

                            }
                            else
                            {
                                ruledepthByCore.ReadOnly = false;
                            }
                            var ruleMaterial = ruleParameters.First(x => x.Name == groupName + "ruleMaterial");
                            if (ruleMaterial != null)
                            {
                                if (ct == ConfigurationType.Steel)
                                {
                                    ruleMaterial.ValueString = StructuralMaterialType.Steel.ToString();
                                }
                            }
                        }
                        catch
                        { }

                    }

                    // EndsWith matches a type row of any group, so the combo selection follows the
                    // row value even when the name did not match this groupName.
                    if (rp.Name.EndsWith("ruleBeamType"))
                    {
                        rp.ComboBoxRevitVMDataContext.SetSelectedItem(rp.ValueString);

                    }
                }

            }
            catch
            {
            }
        }


        /// <summary>
        /// Rotate90 is locked only when the wood rotation lock is on and the configuration is not
        /// steel. The fixed name relies on Group to tell groups apart in
        /// UpdateFromRotateRuleParameters.
        /// </summary>
        public RuleParameterExtended CreateRotate90Parameter(ConfigurationType ct)
        {
            RuleParameterExtended rpB90 = new RuleParameterExtended()
            {
                ReadOnly = (GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD && (ct != ConfigurationType.Steel)),
                Group = _base.GroupName,
                Name = "ruleRotate90",
                Caption = Ac.Mui.Localization.GetString("globalCaptionRotate90"),
                ValueString = Convert.ToString(this._base.Rotate90),
            };
            rpB90.SetDataType(typeof(bool));
            return rpB90;
        }
        /// <summary>
        /// Unlike Rotate90, Rotate180 follows the wood lock flag whatever the configuration, and
        /// its visibility comes from the global settings.
        /// </summary>
        public RuleParameterExtended CreateRotate180Parameter()
        {
            RuleParameterExtended rpB180 = new RuleParameterExtended()
            {
                IsVisible= GLOBAL_SETTINGS.IsRotate180Visible(),
                ReadOnly = (GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD),
                Group = _base.GroupName,
                Name = "ruleRotate180",
                Caption = Ac.Mui.Localization.GetString("globalCaptionRotate180"),
                ValueString = Convert.ToString(this._base.Rotate180),
            };
            rpB180.SetDataType(typeof(bool));
            return rpB180;
        }

    }
}
