using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate
{
    /// <summary>
    /// Switches the watch on frame assemblies on and off: the updater that reacts to a changed
    /// assembly type, and the idle handler that runs the work it leaves for later.
    /// </summary>
    public class FrameAssemblyModifiedTrigger : AssemblyModifiedTriggerBase
    {
        public static void RegisterUpdater(AddInId addInId, UIControlledApplication uiApp)
        {
            SmartAssembliesModifiedUpdater.RegisterUpdater(addInId);
            uiApp.Idling -= SmartAssembliesModifiedUpdater.IdleUpdate;
            uiApp.Idling += SmartAssembliesModifiedUpdater.IdleUpdate;
        }

        public static void RegisterUpdater(AddInId addInId, UIApplication uiApp)
        {
            SmartAssembliesModifiedUpdater.RegisterUpdater(addInId);
            uiApp.Idling -= SmartAssembliesModifiedUpdater.IdleUpdate;
            uiApp.Idling += SmartAssembliesModifiedUpdater.IdleUpdate;
        }

        public static void UnregisterUpdater(AddInId addInId, UIControlledApplication uiApp)
        {
            SmartAssembliesModifiedUpdater.UnregisterUpdater(addInId);
            uiApp.Idling -= SmartAssembliesModifiedUpdater.IdleUpdate;
        }

        public static void UnregisterUpdater(AddInId addInId, UIApplication uiApp)
        {
            SmartAssembliesModifiedUpdater.UnregisterUpdater(addInId);
            uiApp.Idling -= SmartAssembliesModifiedUpdater.IdleUpdate;
        }
    }
}
