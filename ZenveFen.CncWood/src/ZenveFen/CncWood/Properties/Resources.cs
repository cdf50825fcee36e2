/*
 * Typed access to the assembly's embedded strings and images. Strings go through a single
 * ResourceManager that is created on first use and honours Culture. Each image property decodes a
 * fresh Bitmap from its manifest stream on every read.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace ZenveFen.CncWood.Properties
{
    /// <summary>
    /// The part's string table (Resources.resx, embedded as ZenveFen.CncWood.Properties.Resources) and
    /// the images of its ribbon buttons (Resources\*.png, embedded as ZenveFen.CncWood.Resources.*.png).
    /// </summary>
    public class Resources
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("ZenveFen.CncWood.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// When this is null, the ResourceManager looks strings up in the current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string ApplicationData_ProductC6 => ResourceManager.GetString("ApplicationData_ProductC6", Culture);

        public static string ApplicationData_SubProductC6 => ResourceManager.GetString("ApplicationData_SubProductC6", Culture);

        public static Bitmap cnc16 => GetImage("cnc16");

        public static Bitmap cnc32 => GetImage("cnc32");

        public static Bitmap recommendedupdate32 => GetImage("recommendedupdate32");

        public static Bitmap icon_16x16_help => GetImage("icon_16x16_help");

        public static Bitmap icon_16x16_about1 => GetImage("icon_16x16_about1");

        private static Bitmap GetImage(string name)
        {
            // Every call creates a new Bitmap, so each caller holds its own instance to dispose. A
            // name with no embedded resource yields a null stream, which Bitmap does not accept.
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("ZenveFen.CncWood.Resources." + name + ".png"));
        }
    }
}
