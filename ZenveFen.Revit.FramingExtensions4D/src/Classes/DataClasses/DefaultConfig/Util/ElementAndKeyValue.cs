/*
 * Pairs a Revit Element with a KeyValue in one object, holding both as public, reassignable
 * fields.
 */
using Autodesk.Revit.DB;

using ZenveFen.ElementExtentions.StorageClasses;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util {

    public class ElementAndKeyValue {
        public Element Element;
        public KeyValue KeyValue;

        /// <summary>
        /// Stores both arguments as given, without null checks.
        /// </summary>
        public ElementAndKeyValue(Element element, KeyValue keyValue) {
            Element = element;
            KeyValue = keyValue;
        }
    }
}
