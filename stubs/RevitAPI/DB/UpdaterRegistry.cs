// Stand-in for Autodesk.Revit.DB.UpdaterRegistry (Revit API): the updaters registered in the session
// with their triggers. When a transaction commits, each updater whose trigger matches an element that
// the transaction added or whose watched parameter it changed runs, inside that transaction.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class UpdaterRegistry
    {
        private class Registration
        {
            public IUpdater Updater;
            public bool IsOptional;
            public readonly List<KeyValuePair<ElementFilter, ChangeType>> Triggers = new List<KeyValuePair<ElementFilter, ChangeType>>();
        }

        private static readonly List<Registration> _registered = new List<Registration>();

        public static bool IsUpdaterRegistered(UpdaterId id) => Find(id) != null;

        public static void RegisterUpdater(IUpdater updater) => RegisterUpdater(updater, false);

        /// <summary>As in Revit, an updater can be registered once only.</summary>
        public static void RegisterUpdater(IUpdater updater, bool isOptional)
        {
            if (IsUpdaterRegistered(updater.GetUpdaterId()))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The updater is registered already.");
            _registered.Add(new Registration { Updater = updater, IsOptional = isOptional });
        }

        public static void UnregisterUpdater(UpdaterId id)
        {
            Registration registration = Find(id);
            if (registration == null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The updater is not registered.");
            _registered.Remove(registration);
        }

        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change)
        {
            Registration registration = Find(id);
            if (registration == null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("The updater is not registered.");
            registration.Triggers.Add(new KeyValuePair<ElementFilter, ChangeType>(filter, change));
        }

        public static void RemoveAllTriggers(UpdaterId id) => Find(id)?.Triggers.Clear();

        private static Registration Find(UpdaterId id) => _registered.FirstOrDefault(r => r.Updater.GetUpdaterId().Equals(id));

        /// <summary>
        /// Stand-in: runs, in the order of their priority, the updaters triggered by what a transaction
        /// added and the parameters it changed (element and parameter id).
        /// </summary>
        internal static void RunTriggered(Document document, IList<Element> added, IList<KeyValuePair<Element, ElementId>> changedParameters)
        {
            foreach (Registration registration in _registered.OrderBy(r => r.Updater.GetChangePriority()).ToList())
            {
                var addedIds = new List<ElementId>();
                var modifiedIds = new List<ElementId>();
                foreach (var trigger in registration.Triggers)
                {
                    if (trigger.Value.IsAddition)
                        addedIds.AddRange(added.Where(e => e.IsValidObject && trigger.Key.PassesFilter(e)).Select(e => e.Id));
                    else
                        modifiedIds.AddRange(changedParameters.Where(c => c.Value == trigger.Value.ParameterId && c.Key.IsValidObject && trigger.Key.PassesFilter(c.Key)).Select(c => c.Key.Id));
                }
                if (addedIds.Count > 0 || modifiedIds.Count > 0)
                    registration.Updater.Execute(new UpdaterData(document, addedIds.Distinct(), modifiedIds.Distinct(), new ElementId[0]));
            }
        }
    }
}
