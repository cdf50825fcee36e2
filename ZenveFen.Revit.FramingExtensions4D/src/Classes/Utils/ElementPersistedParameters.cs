/*
 * Takes a snapshot of an element's instance parameters from GLOBAL_STATE.PARAMETER_PERSISTOR and
 * copies them into a serializable dictionary, which then answers name lookups. Reads never go back
 * to the persistor, so later changes there do not show up in an existing snapshot.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Parameters;
using ZenveFen.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using System.ComponentModel.DataAnnotations;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils {
    public class ElementPersistedParameters {
        public SerializableDictionary<string, object> InstanceParameters { get; set; } = new SerializableDictionary<string, object>();
        public ElementPersistedParameters() {
        }

        public ElementPersistedParameters(Element element) {
            Init(element);
        }

        /// <summary>
        /// Any failure, or a map with no instance parameters, leaves the empty dictionary from the
        /// field initializer in place.
        /// </summary>
        private void Init(Element element) {
            try {

                ElementsParametersMap par = GLOBAL_STATE.PARAMETER_PERSISTOR.GetParametersMap(element);
                if(par?.InstanceParameters != null) {
                    InstanceParameters = new SerializableDictionary<string, object>();

                    foreach (var keyValue in par.InstanceParameters) {
                        InstanceParameters.Add(keyValue.Key,  keyValue.Value);
                    }
                }

            } catch {
                //ignore
            }
        }

        /// <summary>
        /// Returns null both for an unknown name and for a name stored with a null value. The
        /// property can be set, so it may itself be null, which is why it is checked.
        /// </summary>
        public object GetParameter(string name) {
            if(InstanceParameters != null && InstanceParameters.ContainsKey(name)) {
                return InstanceParameters[name];

            }

            return null;
        }
    }
}
