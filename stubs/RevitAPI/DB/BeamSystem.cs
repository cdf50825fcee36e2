// Stand-in for Autodesk.Revit.DB.BeamSystem (Revit API): a system of parallel beams laid in a sketch.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class BeamSystem : Element
    {
        private readonly List<ElementId> _beamIds = new List<ElementId>();

        public ICollection<ElementId> GetBeamIds()
        {
            return new List<ElementId>(_beamIds);
        }
    }
}
