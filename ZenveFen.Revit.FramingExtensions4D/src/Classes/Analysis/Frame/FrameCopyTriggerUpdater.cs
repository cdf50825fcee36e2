/*
 * A dynamic model updater that reacts to added elements and to changes of one parameter, finds the
 * framing hosts involved, and either repairs or removes their frame data. Registration attaches
 * both triggers to every element. On each run, if hosts are found and any added element is
 * structural framing, FrameCopyMapper fixes each host, using all added elements as candidates. If
 * hosts are found but no framing was added, each host's frame entity is deleted. Exceptions are
 * swallowed inside Execute.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame
{
    public class FrameCopyTriggerUpdater : IUpdater
    {
        private readonly UpdaterId _updaterId;

        public FrameCopyTriggerUpdater(AddInId addinId)
        {
            // The GUID together with the add-in id identifies this updater, so it must stay the
            // same for IsUpdaterRegistered and UnregisterUpdater to find it.
            _updaterId = new UpdaterId(addinId, new Guid("6E36855D-6DB7-47E7-9D7C-2093DD3F9ECF"));
        }

        public string GetAdditionalInformation()
        {
            return "Northwind Framing Updater. Monitors and fixes copies of framed elements.";
        }

        public ChangePriority GetChangePriority()
        {
            return ChangePriority.RebarsAndAHybrids;
        }

        public UpdaterId GetUpdaterId()
        {
            return _updaterId;
        }

        public string GetUpdaterName()
        {
            return "Northwind Framing Updater";
        }

        /// <summary>
        /// Registers this updater.
        /// </summary>
        /// <param name="addInId"></param>
        public static void RegisterUpdater(AddInId addInId)
        {
            IUpdater updater = new FrameCopyTriggerUpdater(addInId);
            // The guard makes repeated calls register only once; passing true marks the updater as
            // optional, so documents opened without the add-in do not require it.
            if (!UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.RegisterUpdater(updater, true);
                // An exclusion filter holding only the invalid id passes every element, so both
                // triggers watch the whole document.
                var filter = new ExclusionFilter(new List<ElementId>() { ElementId.InvalidElementId });
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter, Element.GetChangeTypeElementAddition());


                // The cast yields a built-in parameter id whose changes also trigger the updater.
                BuiltInParameter builInParameter = (BuiltInParameter)(-1002000);
                ElementId paramId = new ElementId(builInParameter);
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter, Element.GetChangeTypeParameter(paramId));
            }
        }


        /// <summary>
        /// Unregisters this updater.
        /// </summary>
        /// <param name="addInId"></param>
        public static void UnregisterUpdater(AddInId addInId)
        {
            IUpdater updater = new FrameCopyTriggerUpdater(addInId);
            if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
            {
                UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
            }
        }

        public void Execute(UpdaterData data)
        {
            try
            {
                Document doc = data.GetDocument();
                // Only added ids are read, so a run with nothing added finds no host and does
                // nothing.
                List<Element> added = GetAddedElements(data, doc);
                List<Element> addedOwnerHosts = added.GetFrameHostFromElements();
                List<Element> hosts = addedOwnerHosts.GetFrameHostFromElements();
                bool anyHostDirectChange = hosts.Any();

                // Compares the category's integer id with the structural framing value; null and
                // uncategorised elements are skipped.
                bool anyFramingChange = added.Any(x => x != null && x.Category != null && x.Category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming);

                if (anyHostDirectChange)
                {
                    if (anyFramingChange)
                    {
                        foreach (HostObject selectedFrameHostElement in hosts)
                        {
                            // All added elements are passed, not only framing; ones without
                            // persisted stud or opening data never match in the mapper.
                            FrameCopyMapper.FixFramesInSelectedFrameHost(new FramingHost(selectedFrameHostElement), added);
                        }
                    }
                    else
                    {
                        foreach (HostObject selectedFrameHostElement in hosts)
                        {
                            FramingHost fh = new FramingHost(selectedFrameHostElement);
                            // A host added without new framing has its frame entity deleted rather
                            // than keeping frame data from its source.
                            TotalFrameUtils.DeleteEntity(fh);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private static List<Element> GetAddedElements(UpdaterData data, Document doc)
        {
            List<Element> elems = new List<Element>();
            foreach (ElementId id in data.GetAddedElementIds())
            {
                // Results are added unfiltered, so whatever GetElement returns for an id reaches
                // Execute's checks.
                elems.Add(CollectorUtils.GetElement(doc, id));
            }
            return elems;
        }
    }
}
