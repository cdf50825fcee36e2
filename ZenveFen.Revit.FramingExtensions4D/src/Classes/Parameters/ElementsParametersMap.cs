/*
 * Holds one element's pending parameter values by name and writes them to a Revit element on
 * request. Values come in through AddInstanceParameter, which also records names the caller says
 * the element lacks. GetParameter and IsParameterNonExistingOnElement answer lookups, and
 * WritePersistedParameterValues pushes every stored value through ParameterUtils.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingExtensions4D;

using ZenveFen.ElementUtils;
using ZenveFen.Repository;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parameters
{
    public class ElementsParametersMap
    {
        public Dictionary<string, object> InstanceParameters = new Dictionary<string, object>();

        private List<string> _parametersNotExistingOnElement = new List<string>();

        private string UniqueId = "";

        public ElementsParametersMap()
        {
        }
        public ElementsParametersMap(Element element)
        {
            UniqueId = element.UniqueId;
        }
 
        /// <summary>
        /// A repeated name replaces its earlier value, so the last write wins. Once a name is
        /// marked as not existing on the element, it stays marked even if a later call passes true.
        /// </summary>
        public void AddInstanceParameter(string name, object value, bool parameterExistsOnElement) 
        {
            if (InstanceParameters.ContainsKey(name))
            {
                InstanceParameters[name] = value;
            }
            else
            {
                InstanceParameters.Add(name, value);
            }

            if (!parameterExistsOnElement)
            {
                _parametersNotExistingOnElement.Add(name);
            }
        }
		internal void WritePersistedParameterValues(Element element)
        {
            try
            {
                if (element != null)
                {
                    foreach (var entry in InstanceParameters)
                    {
                        BuiltInParameter bip = BuiltInParameter.INVALID;

                        // Keys that parse as a BuiltInParameter are set through the built-in
                        // overload, and all other keys are set by name. One exception ends the
                        // loop, so entries after the failing one are not written.
                        if (Enum.TryParse<BuiltInParameter>(entry.Key, out bip))
                        {
                            ParameterUtils.SetParameterValue(element, bip, entry.Value);
                        }
                        else
                        {
                            ParameterUtils.SetParameterValue(element, entry.Key, entry.Value);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public object GetParameter(string name)
        {
            if (InstanceParameters != null && InstanceParameters.ContainsKey(name))
            {
                return InstanceParameters[name];
            }
            
            return null;
        }
        internal bool IsParameterNonExistingOnElement(string parameterName)
        {
            return _parametersNotExistingOnElement.Contains(parameterName);
        }
    }
}
