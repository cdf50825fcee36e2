/*
 * Keeps a list of pairs that link a Revit element to an element inserted for it. Pairs can be
 * added and later removed by the inserted element's UniqueId.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.ElementExtentions.StorageClasses
{
    public class InsertedElementData
    {
        public List<InsertedElementDataItem> Items;

        public InsertedElementData()
        {
            Items = new List<InsertedElementDataItem>();
        }


        public InsertedElementDataItem AddItem(Element RelatedElement, Element InsertedElement)
        {
            InsertedElementDataItem newItem = new InsertedElementDataItem();

            newItem.RelatedElement = RelatedElement;
            newItem.InsertedElement = InsertedElement;

            // Goes through the other overload so that a null Items list is recreated before
            // adding.
            AddItem(newItem);

            return newItem;
        }

        public void AddItem(InsertedElementDataItem item)
        {
            // Items is a public field, so outside code may have set it to null.
            if (Items == null) { Items = new List<InsertedElementDataItem>(); }
            Items.Add(item);
        }


        public void Delete(Element Inserted)
        {
            if (Items != null)
            {
                foreach (InsertedElementDataItem item in Items)
                {
                    if (item.InsertedElement.UniqueId == Inserted.UniqueId)
                    {
                        // Only the first matching pair is removed. Returning right away stops the
                        // foreach from continuing over the changed list, which would throw.
                        Items.Remove(item);

                        return;
                    }
                }
            }
        }
    }
}
