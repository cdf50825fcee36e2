using System.Collections.Generic;
using System.Linq;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.DynamicUpdate;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly
{
    /// <summary>
    /// Keeps the copies of a main assembly in step with it: once the main assembly changed (its
    /// members, hence its type), every copy takes the main assembly's type. Also what the
    /// assembly updater does with an assembly whose type the user changed.
    /// </summary>
    public class SmartAssembliesAssemblyManager : IAssemlyChangeType
    {
        private static UIApplication _uiApp;

        private readonly MainAssemblyAndCopies _assemblies;
        private readonly Transaction _transaction;
        private readonly bool _keepCopiesInfo;
        private readonly Dictionary<ElementId, AssemblyInfo> _infosBeforeChange = new Dictionary<ElementId, AssemblyInfo>();

        /// <param name="transaction">The transaction the changes are made in; null: the manager opens and commits its own.</param>
        /// <param name="keepCopiesInfo">Each copy keeps the info stored on it; otherwise the copies take the main assembly's.</param>
        public SmartAssembliesAssemblyManager(MainAssemblyAndCopies assemblies, Transaction transaction, bool keepCopiesInfo)
        {
            _assemblies = assemblies;
            _transaction = transaction;
            _keepCopiesInfo = keepCopiesInfo;
        }

        /// <summary>The application whose active view is refreshed after the changes.</summary>
        public static void SetUiAplication(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// Recalculates the assembly from its frames (members, views, name); true when that failed.
        /// The active view of the application (null: the one set by SetUiAplication) is refreshed.
        /// </summary>
        public static bool RecalculateAssemblyCallback(AssemblyInstance assembly, UIApplication uiApp)
        {
            bool failed;
            try
            {
                failed = FrameAssemblyUpdater.UpdateFrameAssembly(assembly) != Result.Succeeded;
            }
            catch
            {
                failed = true;
            }
            RefreshActiveView(uiApp ?? _uiApp);
            return failed;
        }

        /// <summary>
        /// Makes the assembly one of its own: it is recalculated under the type it was given, which
        /// it then keeps as its own; true when that failed.
        /// </summary>
        public static bool MakeNewAssemblyCallback(AssemblyInstance assembly, UIApplication uiApp)
        {
            var failed = RecalculateAssemblyCallback(assembly, uiApp);
            if (!failed)
            {
                SmartAssembliesChangeTypeUtils.SetAssemblyInfo(AssemblyInfo.Get(assembly), assembly);
            }
            return failed;
        }

        /// <summary>
        /// The main assembly changed: each copy takes its type (in the order of IAssemlyChangeType);
        /// stops when the user stops the progress.
        /// </summary>
        public void MainAssemblyChanged()
        {
            var main = _assemblies?.MainAssemblie;
            if (main == null || !main.IsValidObject)
            {
                return;
            }
            var copies = (_assemblies.AllAssembliesOfMainType ?? new List<AssemblyInstance>())
                .Where(a => a != null && a.IsValidObject && a.Id != main.Id).ToList();
            var ownTransaction = _transaction == null ? new Transaction(main.Document, "Update assembly copies") : null;
            ownTransaction?.Start();
            try
            {
                var withMainType = new List<AssemblyInstance> { main };
                foreach (var copy in copies)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        break;
                    }
                    PreChangeType(copy);
                    withMainType.Add(ChangeType(copy, main.GetTypeId()));
                }
                PostChangeType(withMainType);
                ownTransaction?.Commit();
            }
            catch
            {
                ownTransaction?.RollBack();
            }
            RefreshActiveView(_uiApp);
        }

        public void PreChangeType(AssemblyInstance assemblie)
        {
            _infosBeforeChange[assemblie.Id] = AssemblyInfo.Get(assemblie);
        }

        public AssemblyInstance ChangeType(AssemblyInstance assemblie, ElementId mainAssemblieType)
        {
            if (assemblie.GetTypeId() != mainAssemblieType)
            {
                assemblie.AssemblyTypeId = mainAssemblieType;
            }
            return assemblie;
        }

        /// <summary>Stores on each assembly its info (its own, or the main assembly's) under the type it has now.</summary>
        public void PostChangeType(List<AssemblyInstance> asseembliesWithSameTypeAsMain)
        {
            var mainInfo = AssemblyInfo.Get(_assemblies.MainAssemblie);
            foreach (var assembly in asseembliesWithSameTypeAsMain)
            {
                _infosBeforeChange.TryGetValue(assembly.Id, out var ownInfo);
                SmartAssembliesChangeTypeUtils.SetAssemblyInfo(_keepCopiesInfo && ownInfo != null ? ownInfo : mainInfo, assembly);
            }
        }

        private static void RefreshActiveView(UIApplication uiApp)
        {
            if (uiApp?.ActiveUIDocument != null)
            {
                DocumentRefreshUtils.RefreshActiveView(uiApp.ActiveUIDocument);
            }
        }
    }
}
