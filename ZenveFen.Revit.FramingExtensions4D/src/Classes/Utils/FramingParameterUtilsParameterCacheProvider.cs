/*
 * Two cache providers for element parameter values. The base class reads and writes through
 * GLOBAL_STATE.PARAMETER_PERSISTOR and ignores the factory. On a miss, the derived class first
 * runs a factory read, limited to parameters the element really has. It then tries the persisted
 * stud info parameters of the element given at construction.
 */
using Autodesk.Revit.DB;
using System;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils {
    public class FramingParameterUtilsParameterCacheProvider : IElementCachedParameters {
        public virtual object GetCachedParameterValue(Element element, string parameterName, Func<object> factory, out bool parameterExists) 
        {
            var parameterMap = GLOBAL_STATE.PARAMETER_PERSISTOR.GetParametersMap(element);
            if (parameterMap != null) {
                // When a map exists, existence is taken from its record of parameters known to be
                // missing, even if the returned value is null.
                parameterExists = !parameterMap.IsParameterNonExistingOnElement(parameterName);

                return parameterMap.GetParameter(parameterName);
            } else {
                parameterExists = false;
                return null;
            }
        }

        public virtual void SetCachedParameterValue(Element element, string parameterName, object value, bool parameterExistsOnElement) {
            GLOBAL_STATE.PARAMETER_PERSISTOR.SetParameterValue(element, parameterName, value, parameterExistsOnElement) ;
        }
    }

    public class ElementPersistedParameterPlusMemoryCacheProvider : FramingParameterUtilsParameterCacheProvider {
        private readonly IElementCachedParameters  _elementPersistedVirtualParametersProvider;
        private readonly IElementCachedParameters _defaultProvider = new FramingParameterUtilsParameterCacheProvider();

        public ElementPersistedParameterPlusMemoryCacheProvider(Element element) {
            _elementPersistedVirtualParametersProvider = new StudInfoVirtualParametersProvider(element);

        }
        public override object GetCachedParameterValue(Element element, string parameterName, Func<object> factory, out bool parameterExists) {

            var result = _defaultProvider.GetCachedParameterValue(element, parameterName, factory, out parameterExists);
            if (result == null) {
                if (factory != null) {
                    // The factory runs only when the element has the parameter on its instance or
                    // type. Its result is returned but not written to the persistor here.
                    if (ZenveFen.ElementUtils.ParameterUtils.HasParameterInstanceOrType(element, parameterName)) {
                        result = factory();
                        parameterExists = result != null;
                    }
                } else {
                    // Without a factory, a miss returns null at once and skips the stud info
                    // fallback.
                    return null;
                }
                
                if(result == null) {
                    // This overwrites parameterExists, so a null here reports the parameter as
                    // missing.
                    result =  _elementPersistedVirtualParametersProvider.GetCachedParameterValue(element, parameterName, factory, out parameterExists);

                }
            }
            

            return result;
        }
    }
}
