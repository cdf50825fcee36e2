/*
 * Keeps a list of saved filter rows, each with a boolean operation, and decides whether a Revit
 * Element passes them. XML serialization goes through an array property that mirrors the list.
 * Allow pads the list to three rows and builds a filter from this object and the filters on offer.
 * It then returns that filter's verdict, but lets the element through when the filter is null or
 * any step throws. HasFilters reports whether any row points at something other than the empty
 * filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenveFen.CommonControls.Filtering.Implementations.Persistance;
using ZenveFen.Common.Filtering.Implementations.FiltersBy;
using ZenveFen.Common.Filtering.Interfaces;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.WPFStyles.Base;
using Autodesk.Revit.DB;


namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class ConnectionFamilyTypeFilter : BindableBase, IFilters
    {
        [XmlArray(ElementName = "Filters")]
        public PersistedFilterWithBooleanOperation[] FiltersSerializationHack
        {
            // A null or empty array is ignored, so the default three empty rows survive when the
            // XML holds no filters.
            set { if (value != null && value.Length != 0) Filters = value.ToList(); }
            get { return Filters.ToArray(); }
        }
        [XmlIgnore]
        public List<PersistedFilterWithBooleanOperation> Filters { get; set; } = new List<PersistedFilterWithBooleanOperation>{ PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone() , PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone() , PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone() };
        private string _activeFilterName = "";
        [XmlIgnore]
        public string ActiveFilterName { get { try { return Filters[0].Criteria; } catch { }return _activeFilterName; } set { _activeFilterName = value; OnPropertyChanged(nameof(ActiveFilterName)); } }

        public bool Allow(Element element, List<IFilterBy<Element, Parameter, object>> availableFilters)
        {
            try
            {
                CreateMissingFiltersIfNeeded();
                var filter = FilteringRulesConverterToFilter<Element, Parameter>.ConstructFilter(this, availableFilters);
                if (filter != null)
                    return filter.Belongs(element);
            }
            catch
            {
            }
            // Reached when no filter could be built or an exception was swallowed, so the element
            // is allowed.
            return true;
        }

        public bool HasFilters()
        {
            var filters = Filters;
            if (filters == null)
                return false;
            // A fresh EmptyFilterBy supplies the empty Guid each time; a list holding only empty
            // rows gives false.
            return filters.Any(filter => filter.FilterByGuid != new EmptyFilterBy<Element, Parameter>().Guid);
        }

        public void CreateMissingFiltersIfNeeded()
        {
            // Pads a short list up to three rows, so a list of one gets two empty rows; longer
            // lists are left as they are.
            for (var i = Filters.Count; i < 3; i++)
            {
                Filters.Add(PersitedFilterWithBooleanOperationManager<Element, Parameter>.GetNone());
            }
        }
    }
}
