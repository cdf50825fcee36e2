/*
 * Keeps parameter values in memory for each element, keyed by its UniqueId, so they can be written
 * back to the element later. SetParameterValue stores a value in the element's
 * ElementsParametersMap, creating the map on first use, but only while
 * GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE is on. WritePersistedParameterValues replays the stored
 * values onto an element, and GetParametersMap exposes them for reading. AddElement can register
 * an element ahead of time without storing any values.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingExtensions4D;
using ZenveFen.Revit.FramingExtensions4D.Classes.Cache;
using ZenveFen.ElementUtils;
using ZenveFen.Repository;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parameters
{
    public class ElementGroupParameterPersistor
    {
        /// <summary>
        /// Keyed by Element.UniqueId, so different Element instances for the same model element
        /// share one map.
        /// </summary>
        private Dictionary<string, ElementsParametersMap> _elements = new Dictionary<string, ElementsParametersMap>();

        public ElementGroupParameterPersistor()
        {
        }

        /// <summary>
        /// Adds Element to cache/persistor - if element already exists, then nothing happens
        /// </summary>
        /// <param name="element"></param>
        public void AddElement(Element element)
        {
            if (element != null && !_elements.ContainsKey(element.UniqueId))
            {
                _elements.Add(element.UniqueId, new ElementsParametersMap(element));
            }
        }
              /// <summary>
              /// With the cache flag off, this call does nothing, and later write-backs or lookups
              /// will not see the value. Exceptions from the element or the map are caught and
              /// discarded.
              /// </summary>
              public void SetParameterValue(Element element, string name, object value, bool parameterExistsOnElement)
        {
            if (GLOBAL_SETTINGS.ENABLE_PARAMETER_CACHE)
            {
                try
                {
                    if (element != null)
                    {
                        if (!_elements.ContainsKey(element.UniqueId))
                        {
                            _elements.Add(element.UniqueId, new ElementsParametersMap(element));
                        }

                        _elements[element.UniqueId].AddInstanceParameter(name, value, parameterExistsOnElement);
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Writes the persisted parameter values back to the element - errors are ignored
        /// </summary>
        /// <param name="element"></param>
        internal void WritePersistedParameterValues(Element element)
        {
            try
            {
                ElementsParametersMap map;

                if (element != null && _elements.TryGetValue(element.UniqueId, out map))
                {
                    map.WritePersistedParameterValues(element);
                }
            }
            catch
            {
            }
        }
       
        /// <summary>
        /// Never returns null. A null or unregistered element gets a new empty map that is not
        /// stored, so values added to it are not kept by the persistor.
        /// </summary>
        public ElementsParametersMap GetParametersMap(Element element)
        {
            var map = new ElementsParametersMap();
            try
            {                
                if (element != null && _elements.ContainsKey(element.UniqueId))
                { 
                    map = _elements[element.UniqueId];
                }
            }
            catch
            {
            }

            return map;
        }
    }
}
