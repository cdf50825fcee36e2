namespace ZenveFen.Utilities.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenveFen.Utilities.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string: the product folder under AppData.
        /// </summary>
        internal static string ApplicationData_ProductC6 {
            get {
                return ResourceManager.GetString("ApplicationData_ProductC6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string: the sub-product folder under the product folder.
        /// </summary>
        internal static string ApplicationData_SubProductC6 {
            get {
                return ResourceManager.GetString("ApplicationData_SubProductC6", resourceCulture);
            }
        }
    }
}
