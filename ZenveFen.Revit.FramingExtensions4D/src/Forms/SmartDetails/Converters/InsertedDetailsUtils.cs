/*
 * Collects the elements that smart-detail configurations have inserted on a host element, reading
 * them through the host's persisted tracking data. A second overload flattens the result over a
 * list of hosts.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public static class InsertedDetailsUtils
    {
        public static List<Element> GetInsertedElements(this Element element)
        {
            var maybeTrackingData = Maybe<SmartDetailHost>.Some(element.GetPersisteDetailHost());
            List<Element> insertedElements = new List<Element>();
            maybeTrackingData.Do(info =>
            {
                // HostInfo may be null, and then nothing is added and the returned list stays
                // empty.
                info.HostInfo?.GetAllInsertedConfigurations().ForEach(insertedConfig =>
                {
                    insertedConfig.InsertedElementsToHost.ForEach(rule =>
                    {
                        insertedElements.AddRange(insertedConfig.GetInsertedDetails(element.Document));
                    });
                });
            });

            return insertedElements;

        }

        public static List<Element> GetInsertedElements(List<Element> elements)
        {
            var insertedElements = new List<Element>();
            // A null input list gives an empty list, not null.
            if (elements != null)
            {
                // The method group binds to the single-element extension overload above, so each
                // host contributes its own inserted elements in input order.
                insertedElements = elements.SelectMany(GetInsertedElements).ToList();
            }

            return insertedElements;

        }

    }
}
