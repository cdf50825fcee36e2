using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly
{
    /// <summary>
    /// Keeps the copies of a main frame assembly in step with it, in the transaction of the frame
    /// tools; each copy keeps the info stored on it.
    /// </summary>
    public class FrameAssemblyManager : SmartAssembliesAssemblyManager
    {
        public FrameAssemblyManager(MainAssemblyAndCopies assemblies, Transaction transaction)
            : base(assemblies, transaction, true)
        {
        }
    }
}
