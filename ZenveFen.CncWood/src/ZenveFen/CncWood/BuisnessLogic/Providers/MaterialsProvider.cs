/*
 * Lists the parameters of chosen Revit categories that can identify or describe a material: text
 * parameters, the type mark, the structural material, and element-id parameters whose value
 * resolves to a Material. Three wrappers fix the category set (framing with columns, structural
 * connections, or parts) and delegate to CollectTextAndMaterialParameters. That method queries
 * ParamInfosByCategoriesProvider, then filters and sorts what it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.BimCore.Services.ElementFilterProviders;
using ZenveFen.BimCore.Services.Parameters;
using ZenveFen.Common.Filtering.Implementations.Filters;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Utilities.Comparers;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.BuisnessLogic.Providers
{
    public class MaterialsProvider
    {
        public static List<ParamInfo> CollectStructuralFramingTextAndMaterialParameters(DocumentContainer docH)
        {
            return CollectTextAndMaterialParameters(docH,
                new List<BuiltInCategory> { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_Columns });
        }

        public static List<ParamInfo> CollectStructuralDetailsTextAndMaterialParameters(DocumentContainer docH)
        {
            return CollectTextAndMaterialParameters(docH,
                new List<BuiltInCategory> { BuiltInCategory.OST_StructConnections });
        }

        public static List<ParamInfo> CollectPartsTextAndMaterialParameters(DocumentContainer docH)
        {
            return CollectTextAndMaterialParameters(docH, new List<BuiltInCategory> { BuiltInCategory.OST_Parts });
        }

        public static List<ParamInfo> CollectTextAndMaterialParameters(DocumentContainer docH,
            List<BuiltInCategory> cats)
        {
            IValueProvider<List<BuiltInCategory>, ElementFilter>
                elementsFilterProvider = new CategoryNotTypeElementsFilterProvider(false);

            var paramInfoProvider = new ParamInfosByCategoriesProvider(docH, elementsFilterProvider,
                new EmptyFilter<Element>(), null, null);

            var results = paramInfoProvider.Provide(cats);

            // A null result is passed through as null, not as an empty list, so callers must check
            // for null.
            if (results == null)
            {
                return null;
            }
            else
            {
                // IsElementMaterial runs only for ElementId storage, because the && operator
                // short-circuits. Results are ordered by Source, then by Name with an alphanumeric
                // comparer, so "Param 2" comes before "Param 10".
                var list = results
                    .Where(x => (x.Type == ParameterType.Text) || (x.BiP == BuiltInParameter.ALL_MODEL_TYPE_MARK) ||
                                (x.BiP == BuiltInParameter.STRUCTURAL_MATERIAL_PARAM) ||
                                ((x.ParamStorageType == StorageType.ElementId) && IsElementMaterial(x)))
                    .OrderBy(x => x.Source).ThenBy(x => x.Name,
                        new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
                return list;
            }
        }

        /// <summary>
        /// Check usin elementId of paramInfo value and Document.GetElement if that id is Material type
        /// </summary>
        /// <param name="paramInfo"></param>
        /// <returns></returns>
        public static bool IsElementMaterial(ParamInfo paramInfo)
        {
            var isMat
                = false;

            try
            {
                // An exception from the value lookup is swallowed, and the parameter then counts
                // as non-material.
                if (paramInfo[paramInfo.P.Element, true] is Material)
                {
                    isMat = true;
                }
            }
            catch (Exception)
            {
            }

            return isMat;
        }
    }
}
