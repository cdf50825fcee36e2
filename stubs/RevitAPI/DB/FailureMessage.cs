// Stand-in for Autodesk.Revit.DB.FailureMessage (Revit API): a failure that an add-in posts to the
// open transaction, with the elements that fail.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FailureMessage
    {
        private readonly FailureDefinitionId _id;
        private readonly List<ElementId> _failingElements = new List<ElementId>();

        public FailureMessage(FailureDefinitionId id)
        {
            _id = id;
        }

        public FailureDefinitionId GetFailureDefinitionId() => _id;

        public FailureMessage SetFailingElement(ElementId id)
        {
            _failingElements.Clear();
            _failingElements.Add(id);
            return this;
        }

        public ICollection<ElementId> GetFailingElements() => _failingElements.ToArray();
    }
}
