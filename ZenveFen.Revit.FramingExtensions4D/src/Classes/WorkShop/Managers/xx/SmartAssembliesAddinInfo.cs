/*
 * At construction, reads AssembliesDynamicUpateSettings, copies EnableDynamicUpdate into
 * GLOBAL_SETTINGS.SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE, and registers or unregisters
 * SmartAssembliesModifiedUpdater under this add-in's id.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    public class SmartAssembliesAddinInfo : ToolAddinInfo
    {
        public SmartAssembliesAddinInfo(AddInId addinId)
            : base(addinId)
        {
            ApplyDynamicSettings();
        }
        public void ApplyDynamicSettings()
        {
            ApplyDynamicSettings(AssembliesDynamicUpateSettings.Get());
        }
        /// <summary>
        /// The global flag is set before the updater call, so it keeps the new value even if that
        /// call throws; the error is swallowed.
        /// </summary>
        public void ApplyDynamicSettings(AssembliesDynamicUpateSettings settigns)
        {
            try
            {
                GLOBAL_SETTINGS.SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE = settigns.EnableDynamicUpdate;
                if (settigns.EnableDynamicUpdate)
                {
                    SmartAssembliesModifiedUpdater.RegisterUpdater(this.CurrentAddInId);
                }
                else
                {
                    SmartAssembliesModifiedUpdater.UnregisterUpdater(this.CurrentAddInId);
                }
            }
            catch { }
        }
    }
}
