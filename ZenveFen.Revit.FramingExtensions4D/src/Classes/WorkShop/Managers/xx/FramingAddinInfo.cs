/*
 * Turns the frame assembly update trigger for this add-in on or off according to the tool
 * settings, and copies the main-assembly-and-copies setting into GLOBAL_SETTINGS. The constructor
 * applies it at startup through the UIControlledApplication. The Document overload builds a
 * UIApplication from the document's Application so the setting can be applied again while a
 * document is open.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    public class FramingAddinInfo: ToolAddinInfo
    {
        
        public FramingAddinInfo(AddInId addinId, UIControlledApplication uiApp)
            : base(addinId)
        {
            ApplyDynamicSettings(uiApp);
        }
        public void ApplyDynamicSettings(UIControlledApplication uiApp)
        {
           ApplyDynamicSettings(ToolSettings.GetConfig(),uiApp);
        }
        public void ApplyDynamicSettings(Document doc)
        {
            ApplyDynamicSettings(ToolSettings.GetConfig(), doc);
        }
        /// <summary>
        /// The trigger is registered first whatever the setting says, then registered again when
        /// the setting is on or unregistered when it is off, so the final state follows the
        /// setting. The global flag is written before registration, so an error, which is
        /// swallowed, can leave the flag set while registration failed.
        /// </summary>
        public void ApplyDynamicSettings(ToolSettings settigns, UIControlledApplication uiApp)
        {
            try
            {
                FrameAssemblyModifiedTrigger.RegisterUpdater(this.CurrentAddInId, uiApp);
                GLOBAL_SETTINGS.EnableMainAssemblyAndCopiesMode = settigns.EnableMainAssemblyAndCopiesSystem;
                if (settigns.EnableMainAssemblyAndCopiesSystem)
                {
                    FrameAssemblyModifiedTrigger.RegisterUpdater(this.CurrentAddInId, uiApp);
                }
                else
                {
                    FrameAssemblyModifiedTrigger.UnregisterUpdater(this.CurrentAddInId, uiApp);
                }
            }
            catch { }
        }
        /// <summary>
        /// Same result as the startup overload, but without the first registration; the
        /// UIApplication wraps the document's Application.
        /// </summary>
        public void ApplyDynamicSettings(ToolSettings settigns, Document doc)
        {
            try
            {
                
                GLOBAL_SETTINGS.EnableMainAssemblyAndCopiesMode = settigns.EnableMainAssemblyAndCopiesSystem;
                if (settigns.EnableMainAssemblyAndCopiesSystem)
                {
                    var  uiApp = new UIApplication(doc.Application);
                    FrameAssemblyModifiedTrigger.RegisterUpdater(this.CurrentAddInId, uiApp);
                }
                else
                {
                    var uiApp = new UIApplication(doc.Application);
                    FrameAssemblyModifiedTrigger.UnregisterUpdater(this.CurrentAddInId, uiApp);
                }
            }
            catch { }
        }
    }
}
