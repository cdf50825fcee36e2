/*
 * Display name attribute whose text is looked up in Ac.Mui.Localization each time DisplayName is
 * read, with the given default as fallback. It therefore follows the current resources instead of
 * holding a fixed string.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils {
    internal class LocalizedDisplayNameAttribute : System.ComponentModel.DisplayNameAttribute {
        private readonly string _resourceName;
        private readonly string _defaultValue;

        public LocalizedDisplayNameAttribute(string resourceName, string defaultValue) {
            _resourceName = resourceName;
            _defaultValue = defaultValue;
        }

        public override string DisplayName {
            get {
                return Ac.Mui.Localization.GetString(_resourceName, _defaultValue);
            }
        }
    }
}
