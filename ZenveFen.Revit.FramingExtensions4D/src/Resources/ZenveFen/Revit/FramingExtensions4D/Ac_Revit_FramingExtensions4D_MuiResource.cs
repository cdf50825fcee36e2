namespace ZenveFen.Revit.FramingExtensions4D.Resources.ZenveFen.Revit.FramingExtensions4D {
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The texts of the user interface; they stand in the part's string table
    /// (ZenveFen.Revit.FramingExtensions4D.Properties.Resources), where Ac.Mui.Localization finds
    /// them by key too.
    /// </summary>
    internal partial class Ac_Revit_FramingExtensions4D_MuiResource {

        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("ZenveFen.Revit.FramingExtensions4D.Properties.Resources", typeof(Ac_Revit_FramingExtensions4D_MuiResource).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
    }
}
