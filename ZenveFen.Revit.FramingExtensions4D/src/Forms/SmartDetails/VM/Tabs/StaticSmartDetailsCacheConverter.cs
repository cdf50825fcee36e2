/*
 * Turns a category and a point-based flag into the list of family types a smart-detail picker can
 * offer, as a WPF multi-value converter that XAML can use directly because ProvideValue returns
 * the instance itself. Convert parses both bound values and sends the category to the point-based
 * or the line-based builder. Both builders read the cached unfiltered elements for the category
 * from the shared DetailSettings.doc. Each builder puts a "none" entry ahead of the filtered
 * types.
 */
using Ac.Mui;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class StaticSmartDetailsCacheConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                SelectCategory selectedCategory;
                // A null first value, or a second value that is not "True" or "False", throws here
                // or in bool.Parse; the empty catch turns that into a null result.
                if (Enum.TryParse(values[0].ToString(), out selectedCategory))
                {
                    bool isPointBased = bool.Parse(values[1].ToString());
                    if (isPointBased)
                    {
                        return GetPointBasedTypes(selectedCategory);
                    }
                    else
                    {
                        return GetLineBasedTypes(selectedCategory);
                    }
                }
            }
            catch
            { }
            return null;
        }

        private List<ElementAndIdAndName> GetPointBasedTypes(SelectCategory selectedCategory)
        {
            var elementByCategory = SmartDetailsCacheController.GetNonFilteredElementsByCategory(DetailSettings.doc, selectedCategory.ToBuiltinCategories(), true);
            // By default only work-plane-based family symbols are kept.
            Func<ElementAndIdAndName, bool> filterFnc = (fs) => fs.Elem is FamilySymbol symbol && symbol.Family.FamilyPlacementType == FamilyPlacementType.WorkPlaneBased;
            // Fabrication ductwork keeps every cached element, including ones that are not family
            // symbols.
            if (selectedCategory == SelectCategory.FabricationDuctwork)
                filterFnc = (fs) => true;

            // This check runs last, so for a fitting category it replaces either earlier filter.
            if (selectedCategory.IsFitting())
                filterFnc = (fs) => fs.Elem is FamilySymbol symbol && symbol.Family.FamilyPlacementType == FamilyPlacementType.OneLevelBased &&
                                    SmartDetailSupportedCategories.IsValidFittingPartType(PartTypeUtils.GetPartType(fs.Elem as FamilySymbol));

            // The "none" entry always comes first and carries an invalid element id.
            return new List<ElementAndIdAndName>() { new ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("cNone")) }.Concat(elementByCategory.Where(filterFnc)).ToList();
        }

        private List<ElementAndIdAndName> GetLineBasedTypes(SelectCategory selectedCategory)
        {
            var elementByCategory = SmartDetailsCacheController.GetNonFilteredElementsByCategory(DetailSettings.doc, selectedCategory.ToBuiltinCategories(), true);
            return new List<ElementAndIdAndName>() { new ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("cNone")) }.Concat(elementByCategory.Where(x => x.Elem is FamilySymbol symbol && symbol.Family.FamilyPlacementType == FamilyPlacementType.CurveBased)).ToList();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)

        {
            // The binding is one-way, so nothing is converted back.
            return null;
        }

        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
