/*
 * Builds display names for Revit elements from an ordered list of naming parts, each pairing a
 * parameter with prefix and suffix text. Parts is the form saved to XML, and PartsWithParam is the
 * runtime form bound to ParamInfo objects. AssignNamingPartParamInfo derives PartsWithParam from
 * Parts, or picks one default part when nothing is saved. GenerateName then reads each bound part
 * from an element. For editing, InitNamigRulesViewModel turns a rule into a selection view model,
 * and FillNamingPartsFromSelectedVm writes the chosen parts back into Parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.BimCore.Models.NamingPartInfo;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.Common.Model;
using ZenveFen.CommonControls.DTO;
using ZenveFen.CommonControls.UI.ItemsSelection;
using ZenveFen.Utilities;
using Element = Autodesk.Revit.DB.Element;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    public class NamingRuleByParameter
    {
        private List<NamingPart> _parts = new List<NamingPart>();
        private List<NamingPartParamInfo> _partsWithParam = new List<NamingPartParamInfo>();

        /// <summary>
        /// Serialized list of saved parts. The getter recreates an empty list when the field was
        /// set to null, so the loops and IsNullOrEmptyIList checks below never get a null from it.
        /// </summary>
        public List<NamingPart> Parts
        {
            get { return _parts ?? (_parts = new List<NamingPart>()); }
            set { _parts = value; }
        }

        /// <summary>
        /// Kept out of XML. After loading, it stays empty until AssignNamingPartParamInfo fills it,
        /// and until then GenerateName returns only the default name.
        /// </summary>
        [XmlIgnore]
        public List<NamingPartParamInfo> PartsWithParam
        {
            get { return _partsWithParam ?? (_partsWithParam = new List<NamingPartParamInfo>()); }
            set { _partsWithParam = value; }
        }

        public TextPositionRule TextPositioningRule { get; set; }


        /// <summary>
        /// Concatenates prefix, value and suffix for every bound part in list order, then trims the
        /// whole string. If the result is blank, or any step throws, defaultName is returned
        /// instead.
        /// </summary>
        public string GenerateName(Element element, string defaultName = "")
        {
            try
            {
                if (PartsWithParam.Count > 0)
                {
                    var strBuilder = new StringBuilder();

                    foreach (var part in PartsWithParam)
                    {
                        // An empty value still adds its prefix and suffix. For example, the parts
                        // ("A-", "12", "") and ("/", "", "") give "A-12/".
                        strBuilder.Append(part.Prefix + GetValueByNamingPart(element, part) + part.Suffix);
                    }

                    // Only the outer ends are trimmed, so spaces inside a prefix or suffix between
                    // parts are kept.
                    var res = strBuilder.ToString().Trim();

                    if (!string.IsNullOrWhiteSpace(res))
                    {
                        return res;
                    }
                }
            }
            catch (Exception)
            {
            }

            return defaultName;
        }

        /// <summary>
        /// Turns one part's value on element e into text. Element and Category values become their
        /// Name, and other values go through ToString.
        /// </summary>
        public string GetValueByNamingPart(Element e, NamingPartParamInfo part, string defaultName = "")
        {
            try
            {
                var val = "";

                // The value is first looked up for the element passed in.
                var paramValue = part.P[e, true];

                try
                {
                    // When that value is blank and the element held by part.P.P has category id
                    // -2003101, the lookup is repeated against that element instead of e. A
                    // failure here is swallowed, so the first value is still used.
                    if (string.IsNullOrWhiteSpace(paramValue?.ToString()))
                    {
                        if (part.P.P.Element.Category?.Id.IntegerValue == -2003101)
                        {
                            paramValue = part.P[part.P.P.Element, true];
                        }

                    }
                }
                catch (Exception)
                {
                    // ignored
                }

                // Element is tested before Category, and each uses its Name rather than ToString.
                if (paramValue is Element)
                {
                    val = (paramValue as Element).Name;
                }
                else if (paramValue is Category)
                {
                    val = (paramValue as Category).Name;
                }
                else
                {
                    val = paramValue?.ToString();
                }

                // A null, empty or whitespace-only value falls through to defaultName.
                // GenerateName passes none, so for it that means an empty string.
                if (!string.IsNullOrWhiteSpace(val))
                {
                    return val;
                }
            }
            catch (Exception)
            {
            }

            return defaultName;
        }

        /// <summary>
        /// Resolves rule.Parts against paramInfos, or picks a single default part when none are
        /// saved. The order of tries is: saved Guids, the first defaultPartsIds entry found, an
        /// exact name match, a Material-valued parameter, a name containing an entry, and finally
        /// the first parameter. A null rule is replaced by a new one. Null or empty paramInfos
        /// leaves the rule unfilled. Saved parts replace what PartsWithParam held, so a rule filled again
        /// (one configuration given to several frames) keeps each part once.
        /// </summary>
        public static NamingRuleByParameter AssignNamingPartParamInfo(NamingRuleByParameter rule, List<ParamInfo> paramInfos,
            List<string> defaultPartsIds, List<string> defaultNameOrContains, bool lookForMaterialParam)
        {
            try
            {
                if (rule == null)
                {
                    rule = new NamingRuleByParameter();
                }

                if (!paramInfos.IsNullOrEmptyIList())
                {
                    // A rule with saved parts never takes the default searches, even when none of
                    // its Guids matches.
                    if (!rule.Parts.IsNullOrEmptyIList())
                    {
                        // Only in this branch is PartsWithParam rebuilt from scratch. Saved parts
                        // whose Guid is missing from paramInfos stay in Parts but get no binding,
                        // so their position is silently skipped when naming.
                        rule.PartsWithParam.Clear();
                        foreach (var part in rule.Parts)
                        {
                            var pInfo = paramInfos.Find(x => x.Guid == part.Guid);

                            if (pInfo != null)
                            {
                                // Item is set to the saved NamingPart so its stored prefix and
                                // suffix stay attached to the new binding.
                                var newPart = new NamingPartParamInfo(pInfo)
                                {
                                    Item = part
                                };

                                rule.PartsWithParam.Add(newPart);
                            }
                        }

                        // Returns even when nothing matched, which leaves PartsWithParam empty.
                        return rule;
                    }

                    // Each default search below adds one part to both lists and returns at once,
                    // so at most one default part is chosen.
                    if (!defaultPartsIds.IsNullOrEmptyIList())
                    {
                        foreach (var defaultId in defaultPartsIds)
                        {
                            var pInfo = paramInfos.Find(x => x.Guid == defaultId);

                            if (pInfo != null)
                            {
                                var namingPartParamInfo = new NamingPartParamInfo(pInfo);
                                rule.PartsWithParam.Add(namingPartParamInfo);
                                rule.Parts.Add(namingPartParamInfo.Item);
                                return rule;
                            }
                        }
                    }

                    if (!defaultNameOrContains.IsNullOrEmptyIList())
                    {
                        foreach (var defaultName in defaultNameOrContains)
                        {
                            // Parameter names are lowercased before the comparison, but the
                            // entries are not. An entry holding any uppercase letter therefore
                            // never matches here.
                            var pInfo = paramInfos.Find(x => x.Name.ToLower() == defaultName);

                            if (pInfo != null)
                            {
                                var namingPartParamInfo = new NamingPartParamInfo(pInfo);
                                rule.PartsWithParam.Add(namingPartParamInfo);
                                rule.Parts.Add(namingPartParamInfo.Item);
                                return rule;
                            }
                        }

                        // The Material search runs only when defaultNameOrContains has entries. It
                        // picks the first parameter whose value, read on its own element, is a
                        // Revit Material. An exception while reading any parameter abandons this
                        // search and moves on to the substring search.
                        if (lookForMaterialParam)
                        {
                            try
                            {
                                var pInfo = paramInfos.Find(pi => pi[pi.P.Element, true] is Autodesk.Revit.DB.Material);

                                if (pInfo != null)
                                {
                                    var namingPartParamInfo = new NamingPartParamInfo(pInfo);
                                    rule.PartsWithParam.Add(namingPartParamInfo);
                                    rule.Parts.Add(namingPartParamInfo.Item);
                                    return rule;
                                }
                            }
                            catch (Exception)
                            {
                                // ignored
                            }
                        }


                        // Substring matching runs only after no exact name and no Material
                        // matched. With the entry "mark", a parameter named "Frame Mark" would be
                        // taken here.
                        foreach (var defaultName in defaultNameOrContains)
                        {
                            var pInfo = paramInfos.Find(x => x.Name.ToLower().Contains(defaultName));

                            if (pInfo != null)
                            {
                                var namingPartParamInfo = new NamingPartParamInfo(pInfo);
                                rule.PartsWithParam.Add(namingPartParamInfo);
                                rule.Parts.Add(namingPartParamInfo.Item);
                                return rule;
                            }
                        }
                    }


                    // Last resort: paramInfos is known to be non-empty here, so its first entry is
                    // bound.
                    if (rule.Parts.IsNullOrEmptyIList())
                    {
                        var namingPartParamInfo = new NamingPartParamInfo(paramInfos.FirstOrDefault());
                        rule.PartsWithParam.Add(namingPartParamInfo);
                        rule.Parts.Add(namingPartParamInfo.Item);
                    }
                }
            }
            catch (Exception)
            {
            }

            // After an exception, the rule is returned as far as it had been filled.
            return rule;
        }

        /// <summary>
        /// Offers every parameter as a display item keyed by Guid and shown by NameSource. It then
        /// preselects those named by the rule, keeping the rule's order. Each preselected item is
        /// the same instance as in the full list, carrying the rule's prefix and suffix. Returns
        /// null if anything throws, for example on a null rule or a null parameter list.
        /// </summary>
        public static ListViewItemSelectionViewModel<NamingPartParamInfo> InitNamigRulesViewModel(NamingRuleByParameter namingRules, List<ParamInfo> namingPartsParameters)
        {
            ListViewItemSelectionViewModel<NamingPartParamInfo> namingPartsVm = null;

            try
            {
                var allItems = namingPartsParameters
                    .Select(x => new DisplayModel<NamingPartParamInfo>(x.Guid, x.NameSource, new NamingPartParamInfo(x))).ToList();

                var selectedItems = new List<DisplayModel<NamingPartParamInfo>>();

                // Saved Parts take priority, and PartsWithParam is consulted only when nothing is
                // saved. Find takes the first parameter with a matching Guid, so duplicate Guids
                // in the parameters are never preselected twice.
                if (!namingRules.Parts.IsNullOrEmptyIList())
                {
                    foreach (var part in namingRules.Parts)
                    {
                        var model = allItems.Find(x => x.Id == part.Guid);

                        if (model != null)
                        {
                            // Copying prefix and suffix onto the shared model lets the list show
                            // the saved text for that parameter.
                            model.Value.Prefix = part.Prefix;
                            model.Value.Suffix = part.Suffix;
                            selectedItems.Add(model);
                        }
                    }
                }
                else
                {
                    if (!namingRules.PartsWithParam.IsNullOrEmptyIList())
                    {
                        foreach (var part in namingRules.PartsWithParam)
                        {
                            var model = allItems.Find(x => x.Id == part.P.Guid);

                            if (model != null)
                            {
                                model.Value.Prefix = part.Prefix;
                                model.Value.Suffix = part.Suffix;
                                selectedItems.Add(model);
                            }
                        }
                    }
                }

                namingPartsVm = new ListViewItemSelectionViewModel<NamingPartParamInfo>(allItems, selectedItems);
            }
            catch
            {
            }

            return namingPartsVm;
        }

        /// <summary>
        /// Writes the user's selection back as saved parts, in selection order. An empty or null
        /// selection leaves Parts as it was. PartsWithParam is not touched, so it keeps the old
        /// bindings until AssignNamingPartParamInfo rebuilds it from the new Parts.
        /// </summary>
        public static NamingRuleByParameter FillNamingPartsFromSelectedVm(ListViewItemSelectionViewModel<NamingPartParamInfo> namingPartsVm,
            NamingRuleByParameter namingRule)
        {
            try
            {
                if (namingRule == null)
                {
                    namingRule = new NamingRuleByParameter();
                }

                if (namingPartsVm != null && !namingPartsVm.SelectedItems.IsNullOrEmptyIList())
                {
                    // Clearing first means the selection fully replaces the saved list rather than
                    // appending to it.
                    namingRule.Parts.Clear();

                    foreach (var item in namingPartsVm.SelectedItems)
                    {
                        namingRule.Parts.Add(item.Value.Item);
                    }
                }
            }
            catch (Exception)
            {
            }

            return namingRule;
        }
    }
}
