/*
 * Supplies the orderings offered for a marking UI category: one OrderByParamInfoProvider for each
 * collected parameter, or a fixed fallback. Host frames use the file-naming text parameters and
 * structural framing uses MaterialsProvider's list. Any other category, a thrown exception, or an
 * empty parameter list falls back to ordering by element id and by mark.
 */
using System;
using System.Collections.Generic;
using ZenveFen.BimCore.Models.Parameters;
using ZenveFen.BimCore.Ordering;
using ZenveFen.ElementExtentions;
using Autodesk.Revit.DB;
using ZenveFen.Common.Ordering.Implementations;
using ZenveFen.Common.Ordering.Interfaces;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using ZenveFen.Utilities;

namespace ZenveFen.CncWood.BuisnessLogic.Providers
{
    public class
        OrderByParameterInfosProvider : IProvider<
            List<IOrderBy<List<Element>>>>
    {

        private DocumentContainer _docH;
        private MarkingUiCategory _orderItemsForCat;

        public OrderByParameterInfosProvider(DocumentContainer docH, MarkingUiCategory orderItemsForCat)
        {
            _docH = docH;
            _orderItemsForCat = orderItemsForCat;
        }

        public List<IOrderBy<List<Element>>> Provide()
        {
            var orderByParameterInfos = new List<IOrderBy<List<Element>>>();

            try
            {
                List<ParamInfo> orderItemsParamInfos = null;
                if (_orderItemsForCat == MarkingUiCategory.HostFrame)
                {
                    // Both flags are false here, while NamingPartsProvider passes true for the
                    // first.
                    orderItemsParamInfos = FileNamingPartsProvider.CollectFileNamingTextParameters(_docH, false, false);
                }
                else if (_orderItemsForCat == MarkingUiCategory.StructuralFraming)
                {
                    orderItemsParamInfos =
                        MaterialsProvider.CollectStructuralFramingTextAndMaterialParameters(_docH);
                }

                if (!CollectionUtils.IsNullOrEmptyIList(orderItemsParamInfos))
                {
                    // The orderings follow the provider's list order; for structural framing that
                    // is by Source, then natural name order.
                    foreach (var paramInfo in orderItemsParamInfos)
                    {
                        orderByParameterInfos.Add(new OrderByParamInfoProvider(paramInfo));
                    }
                }
            }
            catch (Exception)
            {
            }

            // Exceptions are swallowed before this check, so a failure after some orderings were
            // added keeps those orderings and skips the fallback.
            if (CollectionUtils.IsNullOrEmptyIList(orderByParameterInfos))
            {
                orderByParameterInfos.Add(new OrderByElementsId());
                orderByParameterInfos.Add(new OrderByElementMark());
            }

            return orderByParameterInfos;
        }
    }
}
