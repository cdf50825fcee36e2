using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions;
using ZenveFen.Revit.FramingExtensions4D.Forms;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// Opens the framing window on the workshop drawing (assembly view) configurations of the
    /// document, with the row of configuration buttons and the dimensioning setup window.
    /// </summary>
    public class FramingWorkshopConfigShower
    {
        private readonly Document _doc;

        public FramingWorkshopConfigShower(Document doc)
        {
            _doc = doc;
        }

        /// <summary>The window set up on the last used configuration; the caller shows it.</summary>
        public MainWindow InitWorkshopDrawingForm()
        {
            var form = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);
            form.Init(new AssemblyViewConfigVisibility
            {
                MultiConfigurationVisible = true,
                ShowDimensionigWindow = new FramingAssemblyDimensionConfigurationsShower().ShowDimensioningConfigWindow
            }, _doc, "");
            return form;
        }
    }
}
