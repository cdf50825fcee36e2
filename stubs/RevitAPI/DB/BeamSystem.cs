// Stand-in for Autodesk.Revit.DB.BeamSystem (Revit API): a system of parallel beams laid in a sketch.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class BeamSystem : Element
    {
        /// <summary>Stand-in: the ids of the document's beams that belong to the system (those whose Host it is).</summary>
        public ICollection<ElementId> GetBeamIds() =>
            Document == null
                ? new List<ElementId>()
                : Document.Elements.OfType<FamilyInstance>().Where(x => x.Host?.Id == Id).Select(x => x.Id).ToList();
    }
}
