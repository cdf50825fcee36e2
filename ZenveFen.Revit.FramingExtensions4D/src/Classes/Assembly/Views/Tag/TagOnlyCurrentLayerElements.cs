/*
 * Tags a view's assembly elements in up to four passes chosen by the view's configuration:
 * structural framing with the third template, structural connections with the first, parts with
 * the second, and all remaining categories with the default tag. The constructor fixes a predicate
 * that limits framing to the current layer of the given hosts, or accepts everything when no hosts
 * are given. In truss mode, each set is further cut to elements that are visible in the view and
 * have non-zero volume. The tag collection returned by each pass is fed into the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.ProgressBar;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions.Tags;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Element = Autodesk.Revit.DB.Element;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Tag
{
    public class TagOnlyCurrentLayerElements
    {
        private readonly AssemblyViewConfig _assemblyConfig;
        /// <summary>
        /// Accepts every element until the constructor replaces it; it is applied only in the
        /// structural framing pass.
        /// </summary>
        private readonly Predicate<Element> _isCurrentLayerStrFraming = e => true;
        
        public TagOnlyCurrentLayerElements(List<WallAndFrames> hostWithFrames, AssemblyViewConfig assemblyConfig, View v)
        {
            _assemblyConfig = assemblyConfig;
            if (hostWithFrames != null)
            {
                // The filter is built for the constructor's view, so calling
                // CreateTagsByViewConfig with another view still applies this view's layer rules.
                _isCurrentLayerStrFraming = new FilterOnlyCurrentLayerElementsMultiHost(hostWithFrames, v, assemblyConfig.GetViewParameters(v)).Passes;
            }
        }
        
        public void CreateTagsByViewConfig<T>(View v, List<T> allFrameBeams, List<Element> assemblyMembers) where T : Element
        {
            // Duplicates by Id are removed up front so that no element is tagged twice within one
            // pass.
            allFrameBeams = allFrameBeams.DistinctByExt(x => x.Id).ToList();
            assemblyMembers = assemblyMembers.DistinctByExt(x => x.Id).ToList();
            FamilySymbol memberSymbol = null;
            FamilySymbol platesSymbol = null;
            FamilySymbol stringerSymbol = null;
            bool tagOtherCategories = false;
            // Without a configuration for this view, every symbol stays null and
            // tagOtherCategories stays false, so the method makes no tags.
            var assemblyViewConfigItem = _assemblyConfig.GetViewParameters(v);
            if (assemblyViewConfigItem != null)
            {
                tagOtherCategories = assemblyViewConfigItem.TagOtherCategories;
                if (assemblyViewConfigItem.TagTemplate != null || assemblyViewConfigItem.TagTemplateSecond != null || assemblyViewConfigItem.TagTemplateThird != null)
                {
                    if (assemblyViewConfigItem.TagTemplate != null)
                    {
                        memberSymbol = assemblyViewConfigItem.TagTemplate.GetTemplate(v.Document);
                    }
                    if (assemblyViewConfigItem.TagTemplateSecond != null)
                    {
                        platesSymbol = assemblyViewConfigItem.TagTemplateSecond.GetTemplate(v.Document);
                    }
                    if (assemblyViewConfigItem.TagTemplateThird != null)
                    {
                        stringerSymbol = assemblyViewConfigItem.TagTemplateThird.GetTemplate(v.Document);
                    }
                }
            }

            Predicate<Element> predicate =
            DoNotTagElementsWitSpecialParameters.GetSkipElementTaggingPredicate();
            ViewTags viewTags = new ViewTags();
            // Each pass has its own try/catch, so a failed pass is skipped and the later ones
            // still run with the tag collection as it stood.
            if (stringerSymbol != null)
            {
                try
                {
                    // Framing comes from the beam list, not the assembly members, and must be of
                    // the framing category, have non-zero volume and pass the current-layer
                    // predicate.
                    List<Element> structFraming = allFrameBeams.FindAll(x =>
                            x.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming) && x.IsNonZeroVolume())
                        .Where(x => _isCurrentLayerStrFraming(x)).Cast<Element>().ToList();
                    if (GLOBAL_PARAMETERS.IsTruss)
                    {
                        structFraming = FilterOutInvisibleAndZeroVolumeElementsInView(v, structFraming);
                    }

                     viewTags = AssemblyDimensionManager.CreateTags(v.Document, v,
                        TagMode.TM_ADDBY_CATEGORY, _assemblyConfig.TagWithLeaders, TagOrientation.Horizontal, structFraming, false, stringerSymbol,
                         viewTags, false, true);
                }
                catch
                {
                }
            }

            if (memberSymbol != null)
            {
                try
                {
                    // Structural connection members of the assembly, tagged with the first
                    // template.
                    var structColumns = assemblyMembers.FindAll(x =>
                        x.IsElementOfCategory(BuiltInCategory.OST_StructConnections));
                    if (GLOBAL_PARAMETERS.IsTruss)
                    {
                        structColumns = FilterOutInvisibleAndZeroVolumeElementsInView(v, structColumns);
                    }
                    viewTags = AssemblyDimensionManager.CreateTags(v.Document, v,
                        TagMode.TM_ADDBY_CATEGORY, _assemblyConfig.TagWithLeaders, TagOrientation.Horizontal,
                        structColumns, false, memberSymbol, viewTags, false, true);
                }
                catch
                {
                }
            }

            if (platesSymbol != null)
            {
                try
                {
                    var generic = assemblyMembers.FindAll(x =>
                        x.IsElementOfCategory(BuiltInCategory.OST_Parts));
                    if (GLOBAL_PARAMETERS.IsTruss)
                    {
                        generic = FilterOutInvisibleAndZeroVolumeElementsInView(v, generic);
                    }
                    viewTags = AssemblyDimensionManager.CreateTags(v.Document, v,
                        TagMode.TM_ADDBY_CATEGORY, _assemblyConfig.TagWithLeaders, TagOrientation.Horizontal,
                        generic, false, platesSymbol, viewTags, false, true);
                }
                catch
                {
                }
            }

            // Tags members of every category other than the three handled above, using no specific
            // symbol, whether or not those templates were set.
            if (tagOtherCategories)
            {
                try
                {
                    viewTags = AssemblyDimensionManager.CreateTags(v.Document, v,
                        TagMode.TM_ADDBY_CATEGORY, _assemblyConfig.TagWithLeaders, TagOrientation.Horizontal,
                        assemblyMembers.FindAll(x =>
                            x.Category.Id.IntegerValue != (int) BuiltInCategory.OST_Parts &&
                            x.Category.Id.IntegerValue != (int) BuiltInCategory.OST_StructConnections &&
                            x.Category.Id.IntegerValue != (int) BuiltInCategory.OST_StructuralFraming)
                        , false, null, viewTags, false, true);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Keeps the elements that the view's collector returns, which are the non-type elements
        /// visible in that view, and drops those with zero volume; the input order is preserved.
        /// </summary>
        private static List<Element> FilterOutInvisibleAndZeroVolumeElementsInView(View v,
            List<Element> tagElements)
        {
            ICollection<ElementId> visibleIds =
                new FilteredElementCollector(v.Document, v.Id).WhereElementIsNotElementType()
                    .ToElementIds();
            tagElements = tagElements.Where(x => visibleIds.Contains(x.Id)).Where(x => x.IsNonZeroVolume()).ToList();
            return tagElements;
        }
    }
}
