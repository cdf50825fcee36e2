/*
 * Read-only provider that answers parameter lookups from the persisted parameters of an element's
 * stud info.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils {
    public class StudInfoVirtualParametersProvider : IElementCachedParameters {
        private readonly Lazy<ElementPersistedParameters> _persistedVirtualParameters;

        public StudInfoVirtualParametersProvider(Element element) {
            // The stud info is fetched on the first read, using the element captured here rather
            // than the one passed to GetCachedParameterValue. If the Lazy throws, it rethrows the
            // same exception on later reads.
            _persistedVirtualParameters = new Lazy<ElementPersistedParameters>(() => StudInfo.GetStudInfoFromElement(element).PersistedParameters);
        }
        public object GetCachedParameterValue(Element element, string parameterName, Func<object> factory, out bool parameterExists) {
           

            var value = _persistedVirtualParameters?.Value?.GetParameter(parameterName);

            if(value != null) {
                parameterExists = true;
                return value;
            }

            parameterExists = false;
            return null;
            
        }

        /// <summary>
        /// Does nothing, so values here change only through the stud info itself.
        /// </summary>
        public void SetCachedParameterValue(Element element, string parameterName, object value, bool parameterExistsOnElement) {
        }
    }
}
