/*
 * Resolves a beam system's member ids in its own document, and OfType drops any id that does not
 * resolve to a family instance.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils
{
    public static class BeamSystemUtils
    {
        /// <summary>The beams of the beam system.</summary>
        public static List<FamilyInstance> GetAllBeams(BeamSystem beamSystem)
        {
            return beamSystem.GetBeamIds().Select(x => beamSystem.Document.GetElement(x)).OfType<FamilyInstance>().ToList();
        }
    }
}
