/*
 * Builds the editable framing settings of a stud group as a collection of rule parameters, reads
 * edited values back into its own properties, and keeps those parameters consistent while the user
 * edits them. The parameters cover material, beam type, width, depth, depth-by-core and
 * rotate-180. CreateRuleParametersBASE fills the collection from the current state.
 * UpdateFromRuleParametersBASE copies the values back, and PropertyChangedMy(rp, ...) reacts to a
 * change of beam type or depth-by-core. Every parameter is found again by the name GroupName plus
 * a fixed suffix, so GroupName must not change between these calls. Most steps sit in try blocks,
 * so a failing step ends quietly and leaves earlier results in place.
 */
#region Imports

using ZenveFen.Revit.Extentions.Common.Serializations.RuleParameters;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Forms.RP;
using ZenveFen.Revit.UnitUtilities;
using ZenveFen.Revit.WPFStyles.EventsHandlers;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.ElementExtentions.StorageClasses;
using ZenveFen.ElementUtils;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

#endregion Imports

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Holds one stud group's framing type settings on top of CommonTypeInfoBase and exposes them
    /// as rule parameters. It raises PropertyChanged after a beam type change so a bound grid can
    /// redraw.
    /// </summary>
    public class StudGroupFrameInfoBase : CommonTypeInfoBase, IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Needed for internal ilogue for displayin value in AreaShedule
        /// </summary>
        [XmlIgnore]
        public string TAG { get { return GroupName; } set { } }

        /// <summary>
        /// Like the other [XmlIgnore] members, this is left out of XML serialization and is not
        /// stored with saved settings.
        /// </summary>
        [XmlIgnore]
        public string DisplayName { get; set; }

        [XmlIgnore]
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Stays INVALID until a caller assigns a stud type; it is not serialized.
        /// </summary>
        private StudType _studsType = StudType.INVALID;
        [XmlIgnore]
        public  StudType StudsType
        {
            get { return _studsType; }
            set { _studsType = value; }
        }
    
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild instances from stored
        /// settings.
        /// </summary>
        public StudGroupFrameInfoBase() : base()
        {
        }

        /// <summary>
        /// Keeps the frame the group belongs to in _totalWallFrame, which is not serialized.
        /// </summary>
        public StudGroupFrameInfoBase(TotalFrame totalWallFrame) : base()
        {
            _totalWallFrame = totalWallFrame;
        }

        /// <summary>
        /// Cache of beam types keyed by structural material type; InitOnCreateRuleParameters
        /// assigns it before the material list is built.
        /// </summary>
        private BeamTypesCahce _materialClassTypes = null;

        /// <summary>
        /// Raised from PropertyChangedMy(rp, ...) with the rule collection as sender and null event
        /// arguments after a beam type change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;   

        [XmlIgnore]
        public BeamTypesCahce MaterialClassTypes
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
        /// Backing field for MaterialName, which has no [XmlIgnore] and so is written with the
        /// settings.
        /// </summary>
        private string materialName;

        public string MaterialName
        {
            get
            {
                return materialName;
            }

            set
            {
                materialName = value;
            }
        }

        /// <summary>
        /// Public field set by the TotalFrame constructor and excluded from serialization.
        /// </summary>
        [XmlIgnore]
        public TotalFrame _totalWallFrame;

        #region CreateRuleParameters

        /// <summary>
        /// Appends the material, beam type, width, depth, depth-by-core and rotate-180 rules for
        /// this group, in that order, to ruleParametersEX. Each rule's value comes from the current
        /// properties, and each name is GroupName plus a suffix that the update and change methods
        /// search for. If an exception escapes an inner step, the outer catch stops the build at
        /// that point.
        /// </summary>
        public void CreateRuleParametersBASE(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc, string lengthFormat, string groupIdent, 
            BeamTypesCahce beamCache, 
            ZenveFen.CommonControls.Filtering.Implementations.Persistance.TypesFilter typesFilter, ConfigurationType ct, string beamTypeCaption = "")
        {
            try
            {
                // Must run first, because the material loop below enumerates MaterialClassTypes,
                // which this call assigns from beamCache.
                InitOnCreateRuleParameters(doc, beamCache);

                // With weak events, the handler is wrapped together with a callback that removes
                // the wrapper from the collection's PropertyChanged event; otherwise
                // PropertyChangedMy is attached directly.
                if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                {
                    ruleParametersEX.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(new PropertyChangedEventHandler(PropertyChangedMy), h =>
                    {
                        ruleParametersEX.PropertyChanged -= h;
                    }));
                }
                else
                {
                    ruleParametersEX.SetPropertyChangedEventHandler(PropertyChangedMy);
                }

                //Matrial structural midle
                RuleParameterExtended ruleMaterial = new RuleParameterExtended();
                // Visibility and the read-only lock of the material rule come from global
                // settings, not from this group.
                ruleMaterial.IsVisible = GLOBAL_SETTINGS.MATERIAL_VISIBLE;
                ruleMaterial.ReadOnly = GLOBAL_SETTINGS.LOCK_MATERIAL;
                ruleMaterial.Group = GroupName;
                ruleMaterial.Name = GroupName + "ruleMaterial";
                ruleMaterial.Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionMaterial");

                //Add material types names
                foreach (Autodesk.Revit.DB.Structure.StructuralMaterialType materialItem in MaterialClassTypes.TypeUniqueIdToSymbolDataMapp.Keys)
                {
                    // Undefined is never offered as a choice. Every other key of the cache is
                    // added with its enum name as both key and text, so Concrete becomes the key
                    // "Concrete" with the text "Concrete".
                    if (materialItem != StructuralMaterialType.Undefined)
                    {
                        var materialItemName = Enum.GetName(typeof(Autodesk.Revit.DB.Structure.StructuralMaterialType), materialItem);
                        ruleMaterial.AddKeyValue(materialItemName, materialItemName, "");
                    }
                }

                try
                {
                    // Selects the stored material if its name is listed and the first listed
                    // material otherwise. With an empty list, First throws and the catch leaves
                    // the value unset.
                    var exists = ruleMaterial.KeyValues.Any(x => x.Key == GetStrMaterialType().ToString());
                    if ( exists == true)
                        ruleMaterial.ValueString = GetStrMaterialType().ToString();
                    else
                        ruleMaterial.ValueString = ruleMaterial.KeyValues.First().Key;
                }
                catch
                {

                }
                // The material value is kept as a string: the enum name that
                // UpdateFromRuleParametersBASE parses back.
                ruleMaterial.SetDataType(typeof(string));
                ruleParametersEX.Add(ruleMaterial);

                //Beam type 
                RuleParameterExtended ruleBeamType = new RuleParameterExtended();
                ruleBeamType.Group = GroupName;
                ruleBeamType.Name = GroupName + "ruleBeamType";
                // A caption passed by the caller replaces the localized default type caption;
                // blank or whitespace counts as none.
                if (string.IsNullOrWhiteSpace(beamTypeCaption))
                    ruleBeamType.Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionType");
                else
                    ruleBeamType.Caption = groupIdent + beamTypeCaption;

                ruleBeamType.ValueString = TypeUID;
                ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.DefaultSettingsUtilities.FillBeamTypes(doc, typesFilter, beamCache, GLOBAL_STATE.GetCurrentStructuralMaterialType(), ruleBeamType, GLOBAL_STATE.GetFamilyFilter(doc, ct, false, false), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false), false, false);

                // After the list is filled, the stored TypeUID is kept only if it is one of the
                // listed keys; otherwise the first listed type becomes the selection.
                try
                {
                    var exists = ruleBeamType.KeyValues.Any(x => x.Key == TypeUID);
                    if (exists == true)
                        ruleBeamType.ValueString = TypeUID;
                    else
                        ruleBeamType.ValueString = ruleBeamType.KeyValues.FirstOrDefault().Key;
                }
                catch
                {

                }
                ruleBeamType.SetDataType(typeof(string));

                ruleParametersEX.Add(ruleBeamType);

                //Beam width (stud)
                var beam = CollectorUtils.GetElement(doc, ruleBeamType.ValueString) as FamilySymbol;
                // With no stored type and zero width and depth, this is a fresh setting. The first
                // listed type, which the rule then shows, supplies the starting B and H.
                if (string.IsNullOrWhiteSpace(TypeUID) && Width == 0 && Depth == 0)
                {
                    Width = beam.GetB();
                    Depth = beam.GetH();
                }



                // The beam symbol is looked up from the selected rule value. If no symbol matches,
                // these calls throw and the outer catch ends the build here, so the width, depth,
                // core and rotate rules are not added.
                UnitType ligthDimeUnitTypeB = beam.GetBParameterUnitType();
                UnitType ligthDimeUnitTypeH = beam.GetHParameterUnitType();

                // The width rule uses the unit type of the beam's B parameter and is read-only. It
                // changes only when PropertyChangedMy copies B in after a new beam type is picked.
                RuleParameterExtended ruleline = new RuleParameterExtended(doc, GroupName + "ruleWidth", groupIdent + Ac.Mui.Localization.GetString("ruleWidth"), ligthDimeUnitTypeB, Width, lengthFormat, true, false, GroupName);
                ruleline.ReadOnly = true;
                ruleParametersEX.Add(ruleline);

                //Beam depth
                ruleParametersEX.Add(new RuleParameterExtended(doc, GroupName + "ruleDepth", groupIdent + Ac.Mui.Localization.GetString("ruleDepth"), ligthDimeUnitTypeH, Depth, lengthFormat, true, false, GroupName));

              

                //Depth by core
                RuleParameterExtended ruleDepthByCore = new RuleParameterExtended();
                // The value string comes from Convert.ToString(bool), so it is "True" or "False",
                // which Convert.ToBoolean reads back in UpdateFromRuleParametersBASE.
                ruleDepthByCore.IsVisible = true;
                ruleDepthByCore.Group = GroupName;
                ruleDepthByCore.Name = GroupName + "ruleDepthByCore";
                ruleDepthByCore.Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionDepthByCore");
                ruleDepthByCore.ValueString = Convert.ToString(UseCoreData);
                ruleDepthByCore.SetDataType(typeof(bool));
                ruleParametersEX.Add(ruleDepthByCore);

                //Rotate 180 Rafter, joists, struds
                RuleParameterExtended ruleRotate180 = new RuleParameterExtended();
                // Visibility and the read-only state of the rotate rule are decided by global
                // settings.
                ruleRotate180.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                ruleRotate180.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                ruleRotate180.Group = GroupName;
                ruleRotate180.Name = GroupName + "ruleRotate180";
                ruleRotate180.Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionRotate180");
                ruleRotate180.ValueString = Convert.ToString(Rotate180);
                ruleRotate180.SetDataType(typeof(bool));
                ruleParametersEX.Add(ruleRotate180);

                // When depth follows the core, the depth rule is locked, matching what
                // PropertyChangedMy does when depth-by-core is switched on. If no depth rule
                // exists, Find returns null and the catch skips the lock.
                if (UseCoreData)
                {
                    try
                    {
                        ruleParametersEX.ToList().Find(x => x != null && x.Name == GroupName + "ruleDepth").ReadOnly = true; //Depth of beam type
                    }
                    catch
                    {

                    }
                }

                // This global setting locks depth whatever UseCoreData holds.
                if(GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY)
                {
                    try
                    {
                        ruleParametersEX.First(x => x != null && x.Name == GroupName + "ruleDepth").ReadOnly = true; //Depth of beam type
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the document and beam type cache that the rest of the rule building relies on.
        /// </summary>
        protected void InitOnCreateRuleParameters(Document doc, BeamTypesCahce beamCache)
        {
            Doc = doc;
            MaterialClassTypes = beamCache;
        }

        #endregion //CreateRuleParameters

        #region UpdateRuleParameters

        /// <summary>
        /// Copies the edited rule values back into UseCoreData, MaterialClass, TypeUID, Width,
        /// Depth and Rotate180. Each step has its own try block, so a missing or malformed rule
        /// leaves only that property unchanged before the parameter group is refreshed at the end.
        /// </summary>
        public virtual void UpdateFromRuleParametersBASE(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc, bool updateParams = false)
        {
            try
            {
                var ruleDepthByCore = ruleParametersEX.ToList().Find(x => x.Name == GroupName + "ruleDepthByCore" && x.Group == GroupName);
                // Rules are matched on both name and group, so rules of another group in the same
                // collection are ignored.
                UseCoreData = Convert.ToBoolean(ruleDepthByCore.ValueString);
            }
            catch
            {

            }

            //Metriaral 
            try
            {
                var rMaterial = ruleParametersEX.ToList().Find(x => x.Name == GroupName + "ruleMaterial" && x.Group == GroupName);
                // The enum name picked in the material rule is parsed back and stored as its
                // integer value, for example "Wood" becomes the integer of
                // StructuralMaterialType.Wood.
                MaterialClass = (int)Enum.Parse(typeof(Autodesk.Revit.DB.Structure.StructuralMaterialType), rMaterial.ValueString);
            }
            catch
            {

            }

            //Beam Type
            FamilySymbol beamSym = null;
            try
            {
                var ruleBeamType = ruleParametersEX.ToList().Find(x => x.Name == GroupName + "ruleBeamType" && x.Group == GroupName);
                if (ruleBeamType != null)
                {
                    // TypeUID is set before UpdateTypeInfo, and the symbol it returns supplies the
                    // unit types for reading width and depth below.
                    string valueString = ruleBeamType.ValueString;
                    TypeUID = valueString;
                    beamSym = UpdateTypeInfo(doc);
                }
            }
            catch
            {

            }

            //Stud width (beam B)
            try
            {
                // If no beam symbol was found above, these calls throw and Width and Depth keep
                // their previous values.
                UnitType ligthDimeUnitTypeB = beamSym.GetBParameterUnitType();
                UnitType ligthDimeUnitTypeH = beamSym.GetHParameterUnitType();

                // Width and depth are read back using the unit types of the symbol's B and H
                // parameters, with the current Width and Depth passed in.
                if (!GLOBAL_SETTINGS.USE_FRACTIONAL)
                {
                    Width = ruleParametersEX.First(x => x.Name == GroupName + "ruleWidth").GetValueDoubleFromDoubleOfFractional(doc, ligthDimeUnitTypeB, Width);
                    Depth = ruleParametersEX.First(x => x.Name == GroupName + "ruleDepth").GetValueDoubleFromDoubleOfFractional(doc, ligthDimeUnitTypeH, Depth);
                }
                else //use fraction
                {
                    Width = ruleParametersEX.First(x => x.Name == GroupName + "ruleWidth").GetValueDoubleFromDoubleOfFractional(doc, ligthDimeUnitTypeB, Width);
                    Depth = ruleParametersEX.First(x => x.Name == GroupName + "ruleDepth").GetValueDoubleFromDoubleOfFractional(doc, ligthDimeUnitTypeH, Depth);
                }


            }
            catch
            {

            }

            //Rotate 180
            try
            {
                var ruleRotate180 = ruleParametersEX.ToList().Find(x => x.Name == GroupName + "ruleRotate180" && x.Group == GroupName);
                // The rotate rule is read through GetValueBoolean rather than Convert.ToBoolean.
                Rotate180 = ruleRotate180.GetValueBoolean();
            }
            catch
            {

            }

            // Runs even when earlier steps failed, so the parameter group is refreshed after every
            // update.
            CommonTypeInfoBaseVM.UpdateParameterGroup(ruleParametersEX);

        }
        #endregion //UpdateRuleParameters

        /// <summary>
        /// Has an empty body; attaching it to a collection has no effect.
        /// </summary>
        public void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// This is the handler attached to the rule collection in CreateRuleParametersBASE. Its
        /// body is empty here, so any reaction has to come from an override.
        /// </summary>
        public virtual void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Handles the change of a single rule. A new beam type updates TypeUID and pushes the
        /// type's B and H into the width and depth rules. Switching depth-by-core locks or unlocks
        /// the depth rule. Other rule names are ignored.
        /// </summary>
        public void PropertyChangedMy(RuleParameterExtended rp, Document _doc, ObservableCollectionEx<RuleParameterExtended> RuleParameters)
        {
            try
            {
                if (rp != null)
                {
                    // Because the width rule is read-only, this branch is how width follows the
                    // chosen type.
                    if (rp.Name == GroupName + "ruleBeamType")
                    {
                        TypeUID = rp.ValueString;
                        UpdateTypeInfo(_doc);

                        var fSym = CollectorUtils.GetElement(_doc, TypeUID) as FamilySymbol;
                        if (fSym != null)
                        {
                            double width = fSym.GetB();
                            var rW = RuleParameters.ToList().Find(x => x != null && x.Group == GroupName && x.Name == GroupName + "ruleWidth");
                            if (rW != null)
                            {
                                // The fractional setting decides how the width and depth text is
                                // produced: through SetValueDouble, or as a fractional string from
                                // CovertFromAPI_Fractional.
                                if (!GLOBAL_SETTINGS.USE_FRACTIONAL)
                                {
                                    rW.SetValueDouble(_doc, fSym.GetBParameterUnitType(), width, true);
                                }
                                else
                                {
                                    rW.ValueString = MyUnit.CovertFromAPI_Fractional(_doc, fSym.GetBParameterUnitType(), width, true, 3);
                                }
                            }


                            double depth = fSym.GetH();
                            var rD = RuleParameters.ToList().Find(x => x != null && x.Group == GroupName && x.Name == GroupName + "ruleDepth");
                            if (rD != null)
                            {
                                if (!GLOBAL_SETTINGS.USE_FRACTIONAL)
                                {
                                    rD.SetValueDouble(_doc, fSym.GetHParameterUnitType(), depth, true);
                                }
                                else
                                {
                                    rD.ValueString = MyUnit.CovertFromAPI_Fractional(_doc, fSym.GetHParameterUnitType(), depth, true, 3);
                                }
                            }

                            //sets data to shedule
                            try
                            {
                                // Searched by the name "ruleParG" alone, without the group, and
                                // replaced only when its current value is a ParameterGroupVM.
                                var _ruleParG = RuleParameters.FindParameter("ruleParG");
                                if (_ruleParG != null)
                                {
                                    //change value to nulland then set valid value to display shedule
                                    var _pGroupVM = _ruleParG.ValueObject as ParameterGroupVM;
                                    if (_pGroupVM != null)
                                    {
                                        var pGroupVM = new ParameterGroupVM(fSym);
                                        if (pGroupVM != null)
                                        {
                                            _ruleParG.ValueObject = null;
                                            _ruleParG.ValueObject = pGroupVM;
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // Fires only when the new type resolved to a FamilySymbol, telling
                            // listeners to redraw the whole grid.
                            try
                            {
                                //all objects in grid redrawned invalid to valid (to draw collors)
                                if (PropertyChanged != null)
                                    PropertyChanged(RuleParameters, null);
                            }
                            catch
                            {

                            }
                        }

                    }
                    else if (rp.Name == GroupName + "ruleDepthByCore")
                    {
                        // Unless depth is globally locked, the depth rule's read-only state
                        // follows the new value: true locks it and false unlocks it.
                        if (!GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY)
                        {
                            if (rp.GetValueBoolean())
                                RuleParameters.ToList().Find(x => x != null && x.Group == GroupName && x.Name == GroupName + "ruleDepth").ReadOnly = true;
                            else
                                RuleParameters.ToList().Find(x => x != null && x.Group == GroupName && x.Name == GroupName + "ruleDepth").ReadOnly = false;
                        }
                        else
                        {
                            // If no depth rule for this group exists, First throws and the outer
                            // catch ignores the change.
                            RuleParameters.First(x => x != null && x.Group == GroupName && x.Name == GroupName + "ruleDepth").ReadOnly = true;
                        }
                    }
                }
            }
            catch
            {

            }

        }
    }
}
