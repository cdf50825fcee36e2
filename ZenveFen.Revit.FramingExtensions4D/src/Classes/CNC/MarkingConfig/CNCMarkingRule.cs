/*
 * Holds one named, XML-serializable set of naming rules and turns a Revit element into several
 * text labels with them: an element name, a mark, a position, a module mark, an annotation, and
 * material, member type and member type id names. The element-level Generate methods each hand the
 * element to one stored rule. The parameter-based ones also fall back to a caller-supplied default
 * when the rule throws or yields blank text. Static factories build preset configurations by
 * filling each rule's RuleItems, copying them into Rules and attaching a TextPositionRule.
 * Factories that need a module mark or annotation rule reuse the two shared builders at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.BimCore.Models.NamingPartInfo;
using ZenveFen.CommonControls.UI.ItemsSelection;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.WPFStyles.Collections;
using Autodesk.Revit.DB;
using Element = Autodesk.Revit.DB.Element;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Marked obsolete in favour of CNCMarkingRuleParameters, but still usable. Name, NameMLCode
    /// and Guid serialize as XML attributes, while the rule properties without attributes serialize
    /// as child elements.
    /// </summary>
    [Obsolete("For new items with marking rules use CNCMarkingRuleParameters")]
    public class CNCMarkingRule
    {
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Key used to look up the localized caption returned by DisplayName. The factories set it
        /// alongside a plain Name.
        /// </summary>
        [XmlAttribute]
        public string NameMLCode { get; set; }

        /// <summary>
        /// Computed on every read from NameMLCode and excluded from XML, so changing NameMLCode
        /// changes the caption without any other step.
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            get
            {
                return Ac.Mui.Localization.GetString(NameMLCode);
            }
        }


        /// <summary>
        /// Kept as a string rather than a System.Guid. Each factory assigns its own fixed literal,
        /// so two configurations built by the same factory share one value.
        /// </summary>
        [XmlAttribute]
        public string Guid { get; set; }

        /// <summary>
        /// The only rule typed as NamingRuleCommon. GenerateElementName is the only method that
        /// uses it.
        /// </summary>
        public NamingRuleCommon CommonNamingRule { get; set; }
        public NamingRule MarkNamingRule { get; set; }
        public NamingRule PositionNamingRule { get; set; }

        /// <summary>
        /// Set by every factory except when left null. GenerateModuleMarkName returns an empty
        /// string if it is null.
        /// </summary>
        public NamingRule ModuleMarkNamingRule { get; set; }
        public NamingRule AnnotationNamingRule { get; set; }

        /// <summary>
        /// Parameter-based rule. Its GenerateName is called with a second argument, unlike the
        /// NamingRule properties.
        /// </summary>
        public NamingRuleByParameter MaterialNamingRule { get; set; }

        /// <summary>
        /// Backing field for a UI selection model. Nothing in this class assigns or reads it apart
        /// from the property pair below.
        /// </summary>
        private ListViewItemSelectionViewModel<NamingPartParamInfo> _materialNamingRuleVM;

        /// <summary>
        /// Excluded from XML, so it is null after deserialization until other code sets it.
        /// </summary>
        [XmlIgnore]
        public ListViewItemSelectionViewModel<NamingPartParamInfo> MaterialNamingRuleVM
        {
            get => _materialNamingRuleVM;
            set => _materialNamingRuleVM = value;
        }

        /// <summary>
        /// Unlike MaterialNamingRule, no factory here sets this rule. Configurations built by them
        /// therefore return the caller's default from GenerateMemberTypeName.
        /// </summary>
        public NamingRuleByParameter MemberTypeNamingRule { get; set; }

        private ListViewItemSelectionViewModel<NamingPartParamInfo> _memberTypeNamingRuleVM;

        [XmlIgnore]
        public ListViewItemSelectionViewModel<NamingPartParamInfo> MemberTypeNamingRuleVM
        {
            get => _memberTypeNamingRuleVM;
            set => _memberTypeNamingRuleVM = value;
        }

        /// <summary>
        /// Also never set by the factories, so GenerateMemberTypeIdName falls back to its default
        /// for preset configurations.
        /// </summary>
        public NamingRuleByParameter MemberTypeIdNamingRule { get; set; }
        
        private ListViewItemSelectionViewModel<NamingPartParamInfo> _memberTypeIdNamingRuleVM;

        [XmlIgnore]
        public ListViewItemSelectionViewModel<NamingPartParamInfo> MemberTypeIdNamingRuleVM
        {
            get => _memberTypeIdNamingRuleVM;
            set => _memberTypeIdNamingRuleVM = value;
        }

        /// <summary>
        /// Returns an empty string when either the rule or the element is null. Otherwise it
        /// returns whatever the common rule produces. Exceptions from the rule are not caught here,
        /// unlike the parameter-based methods.
        /// </summary>
        public string GenerateElementName(Element element)
        {
            if (CommonNamingRule != null && element != null)
            {
                return CommonNamingRule.GenerateName(element);
            }

            return "";
        }

        /// <summary>
        /// Same null guard as GenerateElementName. The result is passed through unchanged, with no
        /// blank-text fallback.
        /// </summary>
        public string GenerateMarkName(Element element)
        {
            if (MarkNamingRule != null && element != null)
            {
                return MarkNamingRule.GenerateName(element);
            }

            return "";
        }

        /// <summary>
        /// Uses PositionNamingRule, which every factory fills with a single part-number item. The
        /// result is only that item's text.
        /// </summary>
        public string GeneratePositionName(Element element)
        {
            if (PositionNamingRule != null && element != null)
            {
                return PositionNamingRule.GenerateName(element);
            }

            return "";
        }

        /// <summary>
        /// Returns an empty string when ModuleMarkNamingRule was never assigned.
        /// </summary>
        public string GenerateModuleMarkName(Element element)
        {
            if (ModuleMarkNamingRule != null && element != null)
            {
                return ModuleMarkNamingRule.GenerateName(element);
            }

            return "";
        }

        /// <summary>
        /// Three of the five factories leave AnnotationNamingRule null, so this returns an empty
        /// string for those presets. The other two get an empty item list from
        /// CreateDefaultAnnotationRules.
        /// </summary>
        public string GenerateAnnotation(Element element)
        {
            if (AnnotationNamingRule != null && element != null)
            {
                return AnnotationNamingRule.GenerateName(element);
            }

            return "";
        }

        /// <summary>
        /// Starts from an empty result, tries the rule, then replaces any null, empty or whitespace
        /// result with defaultName. Example: a rule yielding "  " with defaultName "Steel" returns
        /// "Steel". With defaultName left null it returns null, not an empty string.
        /// </summary>
        public string GenerateMaterialName(Element element, string defaultName = null)
        {
            var retVal = "";
            // Any exception from the rule is swallowed and leaves retVal as "". The blank check
            // below then substitutes defaultName, so a failing rule and a missing rule produce the
            // same result.
            try
            {
                if (MaterialNamingRule != null && element != null)
                {
                    retVal = MaterialNamingRule.GenerateName(element,"");
                }
            }
            catch (Exception)
            {
                //ignore
            }

            // IsNullOrWhiteSpace also covers a null returned by GenerateName, so the fallback
            // applies then as well.
            if (string.IsNullOrWhiteSpace(retVal))
            {
                retVal = defaultName;
            }
            

            return retVal;
        }

        /// <summary>
        /// Same flow as GenerateMaterialName, but using MemberTypeNamingRule. A null rule, null
        /// element, exception or blank output all yield defaultName.
        /// </summary>
        public string GenerateMemberTypeName(Element element, string defaultName = null)
        {
            var retVal = "";
            try
            {
                if (MemberTypeNamingRule != null && element != null)
                {
                    retVal = MemberTypeNamingRule.GenerateName(element,"");
                }
            }
            catch (Exception)
            {
                //ignore
            }

            if (string.IsNullOrWhiteSpace(retVal))
            {
                retVal = defaultName;
            }
            

            return retVal;
        }


        /// <summary>
        /// Same try, blank-check and default flow, applied to MemberTypeIdNamingRule.
        /// </summary>
        public string GenerateMemberTypeIdName(Element element, string defaultName = null)
        {
            var retVal = "";
            try
            {
                if (MemberTypeIdNamingRule != null && element != null)
                {
                    retVal = MemberTypeIdNamingRule.GenerateName(element,"");
                }
            }
            catch (Exception)
            {
                //ignore
            }

            if (string.IsNullOrWhiteSpace(retVal))
            {
                retVal = defaultName;
            }
            

            return retVal;
        }


        /// <summary>
        /// Builds the preset for plates. It has no shared module-mark builder call; it creates an
        /// equivalent rule inline, and it is one of only two presets with an annotation rule.
        /// </summary>
        public static CNCMarkingRule CreateDefaultPlatesNamigConfiguration()
        {
            var retVal = new CNCMarkingRule();
            retVal.Guid = "E4534AE5-CEF6-4702-91F6-BAE880285610";

            retVal.NameMLCode = "globalCaptionPlates";
            retVal.Name = "Plates";

            retVal.CommonNamingRule = new NamingRuleCommon();
            
            // Item order sets the text order: part number first, then part name. The "_" suffix on
            // the number gives results shaped like number_name.
            retVal.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNumberNI(){Suffix = "_"},
                new CNCPartNameNI()
            });

            // ToList makes a separate list. Items added to RuleItems after this line do not appear
            // in Rules unless this copy is repeated, so every rule in this class is built items
            // first, then copied.
            retVal.CommonNamingRule.Rules = retVal.CommonNamingRule.RuleItems.Cast<object>().ToList();

            retVal.CommonNamingRule.TextPositioningRule = new TextPositionRule();

            retVal.MarkNamingRule = new NamingRule();

            // Reverse order from the common rule: part name with "_" suffix, then part number,
            // giving name_number.
            retVal.MarkNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNameNI(){Suffix = "_"},
                new CNCPartNumberNI()
            });

            retVal.MarkNamingRule.Rules = retVal.MarkNamingRule.RuleItems.Cast<object>().ToList();

            retVal.MarkNamingRule.TextPositioningRule = new TextPositionRule();

            // Builds the same single-item module mark rule that CreateDefaultModuleMarkingRules
            // returns, as a separate instance.
            retVal.ModuleMarkNamingRule = new NamingRule();

            retVal.ModuleMarkNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new FmModuleMarkNI()
            });

            retVal.ModuleMarkNamingRule.Rules = retVal.ModuleMarkNamingRule.RuleItems.Cast<object>().ToList();

            retVal.ModuleMarkNamingRule.TextPositioningRule = new TextPositionRule();


            retVal.PositionNamingRule = new NamingRule();
            retVal.PositionNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNumberNI()
            });
            retVal.PositionNamingRule.Rules = retVal.PositionNamingRule.RuleItems.Cast<object>().ToList();
            retVal.PositionNamingRule.TextPositioningRule = new TextPositionRule();
            // Position text is the only rule here that shrinks its font to VerySmall. The other
            // rules keep the default TextPositionRule settings.
            retVal.PositionNamingRule.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;

            // Gets an empty item list, so the annotation produced is whatever NamingRule yields
            // with no items.
            retVal.AnnotationNamingRule = CreateDefaultAnnotationRules();

            // Created with only a positioning rule and no further settings, so any material text
            // it yields depends on NamingRuleByParameter's own defaults. GenerateMaterialName
            // falls back to its default whenever that text is blank.
            retVal.MaterialNamingRule = new NamingRuleByParameter()
            {
                TextPositioningRule = new TextPositionRule()
            };
            return retVal;
        }

        /// <summary>
        /// Same layout as the plates preset, except that the module mark comes from the shared
        /// builder. It also gets the shared empty annotation rule.
        /// </summary>
        public static CNCMarkingRule CreateDefaultStudsNamigConfiguration()
        {
            var retVal = new CNCMarkingRule();

            retVal.Guid = "BC87CDD1-6AFD-4021-88CC-0558E51C8E68";
            retVal.NameMLCode = "globalCaptionStuds";
            retVal.Name = "Studs";

            retVal.CommonNamingRule = new NamingRuleCommon();
            retVal.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNumberNI(){Suffix = "_"},
                new CNCPartNameNI()
            });

            retVal.CommonNamingRule.Rules = retVal.CommonNamingRule.RuleItems.Cast<object>().ToList();

            retVal.CommonNamingRule.TextPositioningRule = new TextPositionRule();


            retVal.MarkNamingRule = new NamingRule();
            
            retVal.MarkNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNameNI(){Suffix = "_"},
                new CNCPartNumberNI()
            });

            retVal.MarkNamingRule.Rules = retVal.MarkNamingRule.RuleItems.Cast<object>().ToList();

            retVal.MarkNamingRule.TextPositioningRule = new TextPositionRule();

            // Each call to the builder returns a new NamingRule, so presets never share a module
            // mark rule instance.
            retVal.ModuleMarkNamingRule = CreateDefaultModuleMarkingRules();

            retVal.PositionNamingRule = new NamingRule();
            retVal.PositionNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNumberNI()
            });
            retVal.PositionNamingRule.Rules = retVal.PositionNamingRule.RuleItems.Cast<object>().ToList();
            retVal.PositionNamingRule.TextPositioningRule = new TextPositionRule();
            retVal.PositionNamingRule.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;

            retVal.AnnotationNamingRule = CreateDefaultAnnotationRules();
            
            retVal.MaterialNamingRule = new NamingRuleByParameter()
            {
                TextPositioningRule = new TextPositionRule()
            };
            return retVal;
        }

        /// <summary>
        /// The caller supplies the caption key and the name. Every rule matches the plates and
        /// studs layout except AnnotationNamingRule, which is not set and stays null.
        /// </summary>
        public static CNCMarkingRule CreateDefaultAnnotationConfiguration(string rulesNameMlCode, string rulesName)
        {
            var retVal = new CNCMarkingRule();

            // The Guid is fixed here regardless of the arguments, so every configuration made by
            // this method has the same Guid.
            retVal.Guid = "824B4EC4-6BDA-47CF-8C56-761D798A988E";

            retVal.NameMLCode = rulesNameMlCode;
            retVal.Name = rulesName;

            retVal.CommonNamingRule = new NamingRuleCommon();
            retVal.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNumberNI()
                {
                    Suffix = "_"
                },
                new CNCPartNameNI()
            });

            retVal.CommonNamingRule.Rules = retVal.CommonNamingRule.RuleItems.Cast<object>().ToList();

            retVal.CommonNamingRule.TextPositioningRule = new TextPositionRule();
            
            retVal.MarkNamingRule = new NamingRule();
            retVal.MarkNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNameNI()
                {
                    Suffix = "_"
                },
                new CNCPartNumberNI()
            });

            retVal.MarkNamingRule.Rules = retVal.MarkNamingRule.RuleItems.Cast<object>().ToList();

            retVal.MarkNamingRule.TextPositioningRule = new TextPositionRule();

            retVal.ModuleMarkNamingRule = CreateDefaultModuleMarkingRules();

            retVal.PositionNamingRule = new NamingRule();
            retVal.PositionNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNumberNI()
            });
            retVal.PositionNamingRule.Rules = retVal.PositionNamingRule.RuleItems.Cast<object>().ToList();
            retVal.PositionNamingRule.TextPositioningRule = new TextPositionRule();
            retVal.PositionNamingRule.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;

            // The material rule is the last rule assigned. GenerateAnnotation on the result
            // returns "" because the annotation rule is null.
            retVal.MaterialNamingRule = new NamingRuleByParameter()
            {
                TextPositioningRule = new TextPositionRule()
            };

            return retVal;
        }


        /// <summary>
        /// CLT panel preset with the same common, mark, module mark, position and material rules as
        /// the annotation configuration. It has a fixed name and caption key and no annotation
        /// rule.
        /// </summary>
        public static CNCMarkingRule CreateDefaultCltPanelsNamigConfiguration()
        {
            var retVal = new CNCMarkingRule();
            retVal.Guid = "D2CD9EAF-D58A-4E70-9C4C-F3C14693397E";

            retVal.NameMLCode = "globalCaptionCltPanels";
            retVal.Name = "CLT Panels";


            retVal.CommonNamingRule = new NamingRuleCommon();
            
            retVal.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNumberNI()
                {
                    Suffix = "_"
                },
                new CNCPartNameNI()
            });

            retVal.CommonNamingRule.Rules = retVal.CommonNamingRule.RuleItems.Cast<object>().ToList();

            retVal.CommonNamingRule.TextPositioningRule = new TextPositionRule();
            

            retVal.MarkNamingRule = new NamingRule();
            retVal.MarkNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNameNI()
                {
                    Suffix = "_"
                },
                new CNCPartNumberNI()
            });

            retVal.MarkNamingRule.Rules = retVal.MarkNamingRule.RuleItems.Cast<object>().ToList();

            retVal.MarkNamingRule.TextPositioningRule = new TextPositionRule();

            retVal.ModuleMarkNamingRule = CreateDefaultModuleMarkingRules();

            retVal.PositionNamingRule = new NamingRule();
            retVal.PositionNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNumberNI()
            });
            retVal.PositionNamingRule.Rules = retVal.PositionNamingRule.RuleItems.Cast<object>().ToList();
            retVal.PositionNamingRule.TextPositioningRule = new TextPositionRule();
            retVal.PositionNamingRule.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;

            retVal.MaterialNamingRule = new NamingRuleByParameter()
            {
                TextPositioningRule = new TextPositionRule()
            };
            return retVal;
        }

        /// <summary>
        /// Wooden details preset with the same rule layout as the CLT preset, including the null
        /// annotation rule. Only Guid, NameMLCode and Name differ.
        /// </summary>
        public static CNCMarkingRule CreateDefaultWoodenDetailsNamigConfiguration()
        {
            var retVal = new CNCMarkingRule();
            retVal.Guid = "37F3D3CB-4527-4E25-957B-E880FC0FC505";

            retVal.NameMLCode = "globalCaptionWoodenDetails";
            retVal.Name = "Wooden Details";

            retVal.CommonNamingRule = new NamingRuleCommon();
            
            retVal.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNumberNI()
                {
                    Suffix = "_"
                },
                new CNCPartNameNI()
            });

            retVal.CommonNamingRule.Rules = retVal.CommonNamingRule.RuleItems.Cast<object>().ToList();

            retVal.CommonNamingRule.TextPositioningRule = new TextPositionRule();
            

            retVal.MarkNamingRule = new NamingRule();

            retVal.MarkNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNameNI()
                {
                    Suffix = "_"
                },
                new CNCPartNumberNI()
            });

            retVal.MarkNamingRule.Rules = retVal.MarkNamingRule.RuleItems.Cast<object>().ToList();

            retVal.MarkNamingRule.TextPositioningRule = new TextPositionRule();

            retVal.ModuleMarkNamingRule = CreateDefaultModuleMarkingRules();

            retVal.PositionNamingRule = new NamingRule();
            retVal.PositionNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new CNCPartNumberNI()
            });
            retVal.PositionNamingRule.Rules = retVal.PositionNamingRule.RuleItems.Cast<object>().ToList();
            retVal.PositionNamingRule.TextPositioningRule = new TextPositionRule();
            retVal.PositionNamingRule.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;

            retVal.MaterialNamingRule = new NamingRuleByParameter()
            {
                TextPositioningRule = new TextPositionRule()
            };
            return retVal;
        }

        /// <summary>
        /// Shared builder for a module mark rule holding one module-mark item. It follows the same
        /// items, then Rules copy, then positioning order as the inline rules.
        /// </summary>
        public static NamingRule CreateDefaultModuleMarkingRules()
        {
            NamingRule retVal = new NamingRule();

            retVal.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>()
            {
                new FmModuleMarkNI()
            });

            retVal.Rules = retVal.RuleItems.Cast<object>().ToList();

            retVal.TextPositioningRule = new TextPositionRule();

            return retVal;
        }

        /// <summary>
        /// Shared builder for an annotation rule with no items yet. It sets VerySmall font like the
        /// position rules.
        /// </summary>
        public static NamingRule CreateDefaultAnnotationRules()
        {
            var retVal = new NamingRule();

            // Empty, so Rules becomes an empty list as well. Items later added through RuleItems
            // reach Rules only if it is copied again.
            retVal.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>());

            retVal.Rules = retVal.RuleItems.Cast<object>().ToList();

            retVal.TextPositioningRule = new TextPositionRule();
            retVal.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;

            return retVal;
        }


    }
}
