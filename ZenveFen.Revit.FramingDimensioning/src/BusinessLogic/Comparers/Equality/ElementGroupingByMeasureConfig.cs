/*
 * Groups ElementGroupingModel items by a numeric group id. A model keeps its GroupId when that id
 * is in the set of available categories. Otherwise the id is worked out from the element by a
 * table of predicates (column, line-based, point work-plane-based, hosted, point-based): the first
 * match gives the id, and no match gives 0. Equals and GetHashCode both write that id back onto
 * the model, so comparing models changes their state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using ZenveFen.CollectionExtensions;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ElementGroupingByMeasureConfig : IEqualityComparer<ElementGroupingModel>
    {
        private readonly HashSet<int> _availableCategories;
        private readonly IDictionary<int, Func<Element, bool>> _dictionary;

        public ElementGroupingByMeasureConfig(IEnumerable<int> availableCategories)
        {
            if(null == availableCategories)
                throw new ArgumentNullException(nameof(availableCategories));

            // A HashSet argument is kept as the same instance, so later edits the caller makes to
            // it change which ids count as available; any other sequence goes through
            // ToHashSetExt.
            _availableCategories = availableCategories is HashSet<int>
                                       ? availableCategories as HashSet<int>
                                       : availableCategories.ToHashSetExt();

            // The first predicate that returns true, in the dictionary's enumeration order,
            // supplies the id, so an element that matches several (for example a hosted
            // point-based instance) still gets only one key.
            _dictionary = new Dictionary<int, Func<Element, bool>>
                               {
                                   { 4, IsColumn },
                                   { 6, IsLineBasedElement },
                                   { 1, IsPointFaceBasedDetail },
                                   { 3, IsHosted },
                                   { 2, IsPointBasedElement }
                               };
        }

        public bool Equals(ElementGroupingModel groupingModel1, ElementGroupingModel groupingModel2)
        {
            int categoryId1 = GetAvailableCategory(groupingModel1);
            int categoryId2 = GetAvailableCategory(groupingModel2);

            return categoryId1 == categoryId2;
        }

        public int GetHashCode(ElementGroupingModel element)
        {
            return GetAvailableCategory(element);
        }

        private int GetAvailableCategory(ElementGroupingModel groupingModel)
        {
            // Work-plane-based point instances are recomputed even when their GroupId is
            // available. Example: a GroupId of 9 with available set {1,2,3}, on an element with a
            // LocationCurve that is neither a column nor a FamilyInstance, yields 6, which is
            // stored whether or not 6 is available.
            if(!_availableCategories.Contains(groupingModel.GroupId) || IsPointFaceBasedDetail(groupingModel.Element))
                groupingModel.GroupId = GetGroupId(groupingModel.Element);

            return groupingModel.GroupId;
        }

        private int GetGroupId(Element element)
        {
            foreach(KeyValuePair<int, Func<Element, bool>> elementIdMapped in _dictionary)
            {
                if(elementIdMapped.Value.Invoke(element))
                    return elementIdMapped.Key;
            }

            // 0 means no predicate matched, as for an element with neither a point nor a curve
            // location that is not a column or a hosted instance.
            return 0;
        }


        private bool IsPointBasedElement(Element element)
        {
            return element.Location is LocationPoint;
        }

        private bool IsPointFaceBasedDetail(Element element)
        {
            if(!(element is FamilyInstance))
                return false;

            return (element.Location is LocationPoint)
                && ((element as FamilyInstance).Symbol.Family.FamilyPlacementType == FamilyPlacementType.WorkPlaneBased);
        }

        private bool IsHosted(Element element)
        {
            if(!(element is FamilyInstance))
                return false;

            return null != (element as FamilyInstance).Host;
        }

        public static bool IsColumn(Element element)
        {
            // Static and public, and a null element gives false.
            if(null == element)
                return false;

            int categoryId = element.Category.Id.IntegerValue;

            return ((int)BuiltInCategory.OST_StructuralColumns == categoryId)
                || ((int)BuiltInCategory.OST_Columns == categoryId);
        }

        private bool IsLineBasedElement(Element element)
        {
            return element.Location is LocationCurve;
        }
    }
}
