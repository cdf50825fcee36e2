/*
 * Decides whether two views, a view and a config item, or two config items stand for the same
 * assembly view, so that existing views can be matched to configuration entries. A match combines
 * the assembly view type, a template name resolved per document, the view number from each side's
 * config item and, when IsFramingTool is set, the layer type. With that flag on, both GetEqualView
 * lookups hand off to FramingAssemblyUtils instead. Most checks catch every exception and answer
 * false, so any failure reads as no match.
 */
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    public static class UniqueComparer
    {
        /// <summary>
        /// Shared static switch: when true, the GetEqualView lookups delegate to
        /// FramingAssemblyUtils and several comparisons also require equal layer types, so setting
        /// it changes later results process-wide.
        /// </summary>
        public static bool IsFramingTool = false;
        /// <summary>
        /// Returns the first list entry that IsEqual(View, View) matches against the template view,
        /// or null when none does.
        /// </summary>
        public static T GetEqualView<T>(this List<T> sheetViews, T viewOnTemplateSheet) where T : View
        {
            if (IsFramingTool)
                return FramingAssemblyUtils.FindFramingViewEqualToView(sheetViews, viewOnTemplateSheet);

            var x = sheetViews.Find((v) => { return IsEqual(viewOnTemplateSheet, v); });
            return x;
        }

        /// <summary>
        /// Returns the first view that matches the config item by type, template name and view
        /// number, or null.
        /// </summary>
        public static View GetEqualView(this List<View> sheetViews, AssemblyViewConfigItem configItem)
        {
            if (IsFramingTool) 
                return FramingAssemblyUtils.FindFramingViewEqualToConfig(sheetViews, configItem);
            
            var x = sheetViews.Find((v) => { return IsEqual(configItem, v); });
            return x;
        }

        /// <summary>
        /// Item-to-item comparer: the private IsEqual overload, widened by the sheet rule below.
        /// </summary>
        public static Func<AssemblyViewConfigItem, AssemblyViewConfigItem, Document, bool> GetComparer()
        {
            return GetComparerWithNoDuplicateSheetNames(IsEqual);
        }

        public static Func<AssemblyViewConfigItem, AssemblyViewConfigItem, Document, bool> GetComparerWithNoDuplicateSheetNames(Func<AssemblyViewConfigItem, AssemblyViewConfigItem, Document, bool> defaultComparer)
        {
            var isEqual = new Func<AssemblyViewConfigItem, AssemblyViewConfigItem, Document, bool>((x, y, z) =>
            {
                // Both items must be sheets, but only x's prefix and postfix are checked, so
                // swapping arguments can change the answer; e.g. a sheet item x with blank affixes
                // equals any sheet item y, whatever their templates.
                return defaultComparer(x, y, z) ||
                   x.AssemblieViewType == y.AssemblieViewType && x.AssemblieViewType == RevitAssemblyViewType.Sheet &&
                   IsSheetNumberPrefixAndPostfixEmpty(x);
            });
            return isEqual;
        }

        /// <summary>
        /// True only for sheet config items whose prefix and postfix are both null, empty or
        /// whitespace; every other item type gives false.
        /// </summary>
        public static bool IsSheetNumberPrefixAndPostfixEmpty(AssemblyViewConfigItem x)
        {
            if (x is AssemblyViewSheetConfigItem config)
            {
                var isPostfixEmpty = string.IsNullOrWhiteSpace(config.SheetNumberPostfix);
                var isPrefixEmpty = string.IsNullOrWhiteSpace(config.SheetNumberPrefix);
                return (isPostfixEmpty && isPrefixEmpty);
            }

            return false;
        }

        public static bool IsNoTemplateAndSheetNumberPrefixAndPostfixEmpty(AssemblyViewConfigItem x)
        {
            var noTemplate = x?.ViewTemplate?.ViewTemplateId == ElementId.InvalidElementId;
            return noTemplate && IsSheetNumberPrefixAndPostfixEmpty(x);
        }

        /// <summary>
        /// Framing match: a null info gives false; otherwise view type, layer type, stored
        /// templates (by name across documents) and view numbers must all agree.
        /// </summary>
        internal static bool IsEqualFraming(AssemblyViewInfo infoFirst, AssemblyViewInfo infoSecond, View v0, View v1)
        {
            if (infoFirst == null || infoSecond == null) return false;
            return infoFirst.AssemblieViewType == infoSecond.AssemblieViewType && infoFirst.LayerType == infoSecond.LayerType
                && IsExtendedDatasTemplatesEqual(infoFirst,infoSecond, v0, v1 )
                && IsViewNumbersEqual(infoFirst, infoSecond);
        }

        /// <summary>
        /// Classifies the view before comparing; an exception in either step yields false.
        /// </summary>
        public static bool IsEqual(AssemblyViewConfigItem x, View v)
        {
            try
            {

                RevitAssemblyViewType viewType = AssemblyViewConfigItem.GetViewType(v);
                return IsEqual(x, v, viewType);
            }
            catch (Exception e)
            {
            }

            return false;

        }

        /// <summary>
        /// The type must be valid and equal to the item's. Schedules are then compared using the
        /// template name recorded in the view's persisted info. Sheets are compared by template
        /// name, or by sheet number affixes when the names are blank. Other views need the same
        /// template name and the same view number.
        /// </summary>
        private static bool IsEqual(AssemblyViewConfigItem x, View v, RevitAssemblyViewType viewType)
        {
            try
            {

                if (viewType != RevitAssemblyViewType.Invalid && x.AssemblieViewType == viewType)
                {
                    var templateName = GetTemplateName(v);
                    var templateNameFromItem = GetTemplateName(x, v.Document);

                   if (AssemblyViewTypeUtiltes.IsSchedule(x.AssemblieViewType))
                    {
                        var extendedDatas = AssemblyViewInfo.GetPersisted(v);
                        if (extendedDatas != null)
                        {
                            // For schedules, the template comes from the persisted info, resolved
                            // against all of the document's view templates, rather than from the
                            // view's own template.
                            var extendedTemplateName = extendedDatas.GetViewTemplateName(v.Document, GetAllViewTemplates(x, v.Document));
                            // A different stored name rejects at once; a matching name with
                            // unequal view numbers also ends in false.
                            if (templateNameFromItem == extendedTemplateName)
                            {
                                //view number? all types same
                                if (IsViewNumbersEqual(extendedDatas, x))
                                {if (IsFramingTool)
                                        return x.LayerType == extendedDatas.LayerType;
                                    return true;
                                }
                                    
                            }
                            else
                                return
                                    false; /*if both assembly guids are the same but the schedule is new than the xml, then we need to duplicate the schedule*/
                        }
                    }
                    else if (templateNameFromItem == templateName)
                    {
                        //view name? or sheet number => find more data
                        if (v is ViewSheet)
                        {
                            // With no template name on either side, the sheet must match by sheet
                            // number affixes or view name; a shared non-blank name accepts the
                            // sheet outright.
                            if (string.IsNullOrWhiteSpace(templateNameFromItem))
                            {
                                if (IsViewSheetsEqual(x, v)) return true;
                            }
                            else
                            {
                                return true;
                            }
                        }
                        else
                        {
                            var extendedDatas = AssemblyViewInfo.GetPersisted(v);
                            // A view without persisted info fails here, because IsViewNumbersEqual
                            // checks for null.
                            if (IsViewNumbersEqual(extendedDatas, x))
                            {
                                if (IsFramingTool)
                                {
                                    if (extendedDatas != null)
                                        return x.LayerType == extendedDatas.LayerType;
                                    else return false;
                                }
                                return
                                        true;
                            }
                            
                        }
                    }
                    else if (v is ViewSheet && string.IsNullOrWhiteSpace(templateName) && !string.IsNullOrWhiteSpace(templateNameFromItem) && IsViewSheetsEqual(x, v))
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
            }

            return false;

        }

        /// <summary>
        /// Loads every view template in the document from AssemblyViewConfig, for resolving the
        /// template id stored in a schedule's persisted info.
        /// </summary>
        private static List<ElementAndIdAndName> GetAllViewTemplates(AssemblyViewConfigItem assemblyViewConfigItem, Document document)
        {
            return AssemblyViewConfig.InitAllViewTemplates(document);
        }

        private static bool IsViewSheetsEqual(AssemblyViewConfigItem x, View v)
        {
            try
            {
                if (x is AssemblyViewSheetConfigItem)
                {
                    var sheetConfig = x as AssemblyViewSheetConfigItem;
                    // Blank affixes given as empty strings match every sheet number; e.g. prefix
                    // "A-" with postfix "-01" matches "A-100-01". A null affix or a non-sheet view
                    // throws, and the catch falls back to the view-name comparison below.
                    bool isPostfix = ((ViewSheet)v).SheetNumber.EndsWith(sheetConfig.SheetNumberPostfix);
                    bool isPrefix = ((ViewSheet)v).SheetNumber.StartsWith(sheetConfig.SheetNumberPrefix);
                    return isPostfix && isPrefix;
                }
            }
            catch (Exception e)
            {
            }

            // Reached for non-sheet items or after an exception: compares the view's name with the
            // item's ViewName.
            return ViewExtensions.GetViewName(v) == x.ViewName;

        }

        /// <summary>
        /// Both items must share a valid type and resolve to the same template name in doc, and
        /// have equal view numbers. With IsFramingTool set, they also need the same layer type. The
        /// schedule and non-schedule branches apply the same tests.
        /// </summary>
        private static bool IsEqual(AssemblyViewConfigItem x, AssemblyViewConfigItem y, Document doc)
        {
            try
            {
                if (x.AssemblieViewType != RevitAssemblyViewType.Invalid && x.AssemblieViewType == y.AssemblieViewType)
                {
                    var templateName = GetTemplateName(x, doc);
                    if (AssemblyViewTypeUtiltes.IsSchedule(x.AssemblieViewType))
                    {
                        var otherTemplateOnCurrentTask = GetTemplateName(y, doc);
                        if (templateName == otherTemplateOnCurrentTask)
                        {
                            //view number? all types same
                            if (IsViewNumbersEqual(x, y))
                            { if (IsFramingTool)
                                    return x.LayerType == y.LayerType;
                                return true;
                            }
                                
                        }
                        else
                            return false;
                    }
                    else
                    {
                        var otherTemplateOnCurrentTask = GetTemplateName(y, doc);
                        if (templateName == otherTemplateOnCurrentTask)
                        {
                            //view number? all types same
                            if (IsViewNumbersEqual(x, y))
                            { if (IsFramingTool)
                                    return x.LayerType == y.LayerType;
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return false;
        }

        public static bool IsEqual(View v0, View v1)
        {
            try
            {
                // Types and view numbers come from persisted info; a view without it fails
                // IsViewNumbersEqual, and anything that throws gives false.
                var info0 = AssemblyViewInfo.GetPersisted(v0);
                var info1 = AssemblyViewInfo.GetPersisted(v1);

                var viewType0 = AssemblyViewConfigItem.GetViewType(info0);
                var viewType1 = AssemblyViewConfigItem.GetViewType(info1);
                if (viewType0 == viewType1 && IsViewNumbersEqual(info0, info1) && IsViewTemplatesOfViewsEqual(v0, v1))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        public static bool IsViewTemplatesOfViewsEqual(View v0, View v1)
        {
            try
            {
                // Within one document, template ids are compared directly. Ids are per document,
                // so across documents two views without templates match, and otherwise both
                // templates must resolve and share a name.
                if (DocumentUtils.IsDocumentsEqual(v0.Document, v1.Document))
                    return v0.ViewTemplateId == v1.ViewTemplateId;
                else
                {
                    if (v0.ViewTemplateId == ElementId.InvalidElementId &&
                        v1.ViewTemplateId == ElementId.InvalidElementId)
                        return true;
                    else
                    {
                        var viewTemplate0 = CollectorUtils.GetElement(v0.Document, v0.ViewTemplateId);
                        var viewTemplate1 = CollectorUtils.GetElement(v1.Document, v1.ViewTemplateId);
                        if (viewTemplate0 != null && viewTemplate1 != null && viewTemplate0.Name == viewTemplate1.Name)
                            return true;

                    }

                }
            }
            catch (Exception e)
            {
            }

            return false;
        }

        public static bool IsEqualExtendedData(this View v0, View v1)
        {
            try
            {
                var info0 = AssemblyViewInfo.GetPersisted(v0);
                var info1 = AssemblyViewInfo.GetPersisted(v1);

                // Both views need persisted info of the same type and equal own templates; their
                // stored template ids and view numbers must also agree, plus layer types under the
                // framing flag.
                if (info0 != null && info1 != null && info0.AssemblieViewType == info1.AssemblieViewType && IsViewTemplatesOfViewsEqual(v0, v1))
                {
                    var viewTemplates = IsExtendedDatasTemplatesEqual(info0, info1, v0, v1);
                    var viewNumbers = IsViewNumbersEqual(info0, info1);

                    if (viewTemplates && viewNumbers)
                    {
                        if (IsFramingTool)
                            return info0.LayerType == info1.LayerType;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
            }

            return false;
        }

        private static bool IsExtendedDatasTemplatesEqual(AssemblyViewInfo info0, AssemblyViewInfo info1, View v0, View v1)
        {
            // Across different documents, stored ids are resolved in each view's own document and
            // compared by name, with -1 meaning no template. Otherwise, including when either view
            // is null, the raw ids are compared.
            if (v0 != null && v1 != null && !DocumentUtils.IsDocumentsEqual(v0.Document, v1.Document) &&
                info0.ViewTemplateId != -1 && info1.ViewTemplateId != -1)
            {
                var viewTemplate0 = CollectorUtils.GetElement(v0.Document, info0.ViewTemplateId);
                var viewTemplate1 = CollectorUtils.GetElement(v1.Document, info1.ViewTemplateId);
                return viewTemplate0 != null && viewTemplate1 != null && viewTemplate0.Name == viewTemplate1.Name;
            }

            return info0.ViewTemplateId == info1.ViewTemplateId;
        }

        /// <summary>
        /// Resolves the item's template in doc, using SheetTemplateDecorator's sheet template for
        /// sheet items. A sheet template yields "number - name", e.g. "A101 - Plan"; any other
        /// template yields its name. No template, or any error, yields an empty string.
        /// </summary>
        private static string GetTemplateName(AssemblyViewConfigItem x, Document doc)
        {
            try
            {
                if (x.ViewTemplate != null)
                {
                    var viewTemp = x.ViewTemplate.GetViewTemplate(doc, null, null);
                    if (x.AssemblieViewType == RevitAssemblyViewType.Sheet)
                    {
                        viewTemp = SheetTemplateDecorator.GetSheetTemplate(x, doc, null);

                    }
                    if (viewTemp != null)
                    {
                        if (viewTemp is ViewSheet)
                        {
                            return (viewTemp as ViewSheet).SheetNumber + " - " + viewTemp.Name;
                        }
                        else
                        {
                            return (viewTemp.Name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }

            return "";
        }

        

        /// <summary>
        /// Returns the name of the view's own template, in the same format as the overload above. A
        /// template id that resolves to nothing throws on temp.Name, and the catch returns an empty
        /// string.
        /// </summary>
        private static string GetTemplateName(View v)
        {
            try
            {
                if (v.ViewTemplateId != ElementId.InvalidElementId)
                {
                    var temp = CollectorUtils.GetElement(v.Document, v.ViewTemplateId);
                    if (temp is ViewSheet)
                    {
                        return (temp as ViewSheet).SheetNumber + " - " + temp.Name;
                    }

                    return (temp.Name);
                }

                // A sheet without its own template falls back to the sheet template id stored in
                // its persisted info.
                if (v is ViewSheet)
                {
                    var info = AssemblyViewInfo.GetPersisted(v);
                    var temp = CollectorUtils.GetElement(v.Document, info.ViewTemplateId) as ViewSheet;
                    if (temp != null)
                    {
                        return (temp.SheetNumber + " - " + temp.Name);
                    }


                }
            }
            catch (Exception e)
            {
            }

            return "";
        }

        /// <summary>
        /// True only when both infos carry config items with equal view numbers; a missing item
        /// gives false instead of throwing.
        /// </summary>
        private static bool IsViewNumbersEqual(AssemblyViewInfo infoFirst, AssemblyViewInfo infoSecond)
        {
            return infoFirst.AssemblyViewConfigItem != null && infoSecond.AssemblyViewConfigItem != null &&
                   IsViewNumbersEqual(infoFirst.AssemblyViewConfigItem, infoSecond.AssemblyViewConfigItem);
        }

        /// <summary>
        /// A null info, a null info item or a null config item each give false.
        /// </summary>
        private static bool IsViewNumbersEqual(AssemblyViewInfo infoFirst, AssemblyViewConfigItem configItemSecond)
        {
            return infoFirst != null && infoFirst.AssemblyViewConfigItem != null && configItemSecond != null &&
                   IsViewNumbersEqual(infoFirst.AssemblyViewConfigItem, configItemSecond);
        }

        private static bool IsViewNumbersEqual(AssemblyViewConfigItem configItemFirst, AssemblyViewConfigItem configItemSecond)
        {
            return configItemFirst != null && configItemSecond != null &&
                   configItemFirst.ViewNumber == configItemSecond.ViewNumber;
        }
    }
}
