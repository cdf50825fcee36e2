/*
 * Narrows the category choices shown for a smart detail, based on the host element's category and
 * the rule being edited, as a WPF multi-binding converter that can also be written inline in XAML.
 * The bound values are expected in this order: the full array of enumeration members, the host
 * category name, then the rule view model. Two removal lists are built. One is matched against
 * each member's Description, which holds category display names, and the other against each
 * member's Value, which holds SelectCategory names. The remaining members are sorted by
 * Description. A blank host name, or any failure, leaves the original array unchanged.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class DetailCategoriesConverter : System.Windows.Markup.MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // With fewer than two values there is no host name to filter by, so the input
                // array is returned as is.
                if (values.Length > 1)
                {
                    var allenumerationMembers = values[0] as MultilangEnumerationExtension.EnumerationMember[];
                    // values[1].ToString() throws on null, and the catch below then returns
                    // values[0] unfiltered.
                    var hostCatname = values[1].ToString();

                    if (!String.IsNullOrWhiteSpace(hostCatname))
                    {
                        List<string> categoriesToRemove = new List<string>();
                        // This is the default list matched against Description, and it is replaced
                        // wholesale in the split-rule case below.
                        var mepSystemsFittingsCategoriesToRemove = ConfigurationsGroupingByCategory.GetMepSystemsFittingsCategories(true);

                        var fittingCategory = SmartDetailSupportedCategories.GetFittingCategoryFromMepCategory(hostCatname);

                        //When it is Mep systems / Fittings, and has to be splitted, remove hosting categoreis, to be able hsot on any category.
                        if (fittingCategory != BuiltInCategory.INVALID)
                        {
                            var isSplitRule = values[2] is VM.Rules.PointBased && ((VM.Rules.PointBased)values[2]).IsSplitRule;

                            if (isSplitRule)
                            {
                                // For a split rule every host category name is removed except the
                                // fitting category's own name, so the member described by that
                                // name is the only host category left to choose.
                                mepSystemsFittingsCategoriesToRemove = SmartDetailSupportedCategories.HostCategoryToNameMapFull.Values.ToList();
                                mepSystemsFittingsCategoriesToRemove.RemoveAll(x => x == SmartDetailSupportedCategories.HostCategoryToNameMapFull[fittingCategory]);

                                // This list is assigned before the later Add calls, so the non-MEP
                                // and fabrication removals add to it instead of being overwritten.
                                categoriesToRemove = new List<string>() {SelectCategory.genericmodel.ToString(),
                                             SelectCategory.structuralconnections.ToString(),
                                             SelectCategory.MechanicalEquipment.ToString(),
                                             SelectCategory.ElectricalEquipment.ToString(),
                                             SelectCategory.DuctAccesories.ToString(),
                                             SelectCategory.PipeAccesories.ToString()
                                            };
                            }
                        }

                        // Non-MEP hosts drop the equipment, accessory and fabrication ductwork
                        // choices. A name that appears in more than one list does no harm, because
                        // removal only checks Contains.
                        if (!SmartDetailSupportedCategories.IsMep(SmartDetailSupportedCategories.GetBuiltInCategoryFromName(hostCatname)))
                        {
                            categoriesToRemove.Add(SelectCategory.MechanicalEquipment.ToString());
                            categoriesToRemove.Add(SelectCategory.ElectricalEquipment.ToString());
                            categoriesToRemove.Add(SelectCategory.DuctAccesories.ToString());
                            categoriesToRemove.Add(SelectCategory.PipeAccesories.ToString());
                            categoriesToRemove.Add(SelectCategory.FabricationDuctwork.ToString());
                        }

                        // Fabrication hosts keep only allcategories and FabricationDuctwork among
                        // the SelectCategory values, and every other enum name is queued for
                        // removal.
                        if (SmartDetailSupportedCategories.IfFabricationParts(SmartDetailSupportedCategories.GetBuiltInCategoryFromName(hostCatname)))
                        {
                            foreach (SelectCategory itemSlect in Enum.GetValues(typeof(SelectCategory)))
                            {
                                switch (itemSlect)
                                {
                                    case SelectCategory.allcategories:
                                        break;
                                    case SelectCategory.FabricationDuctwork:
                                        break;
                                    default:
                                        categoriesToRemove.Add(itemSlect.ToString());
                                        break;
                                }
                            }
                        }

                        var filteredAllenumerationMembers = allenumerationMembers.ToList();

                        // Description is compared with category display names, while the next line
                        // compares Value with SelectCategory names, so each list must keep its own
                        // format.
                        filteredAllenumerationMembers.RemoveAll(category => mepSystemsFittingsCategoriesToRemove.Contains(category.Description.ToString()));
                        filteredAllenumerationMembers.RemoveAll(x => categoriesToRemove.Contains(x.Value.ToString()));
                        filteredAllenumerationMembers = filteredAllenumerationMembers.OrderBy(x => x.Description).ToList();

                        return filteredAllenumerationMembers.ToArray();
                    }
                }
            }
            catch { }

            return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }


        /// <summary>
        /// Returning the instance lets XAML use the converter directly as a markup extension,
        /// without declaring it as a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
