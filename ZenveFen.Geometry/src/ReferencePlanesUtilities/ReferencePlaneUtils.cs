using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Geometry.ReferencePlanesUtilities
{
    /// <summary>
    /// The references of a family instance's named reference planes.
    /// </summary>
    public static class ReferencePlaneUtils
    {
        /// <summary>
        /// The instance's references of the type; none for a missing instance.
        /// </summary>
        public static IList<Reference> GetReferencesFromInstanceByType(FamilyInstance instance, FamilyInstanceReferenceType referenceType)
        {
            return instance?.GetReferences(referenceType) ?? new List<Reference>();
        }

        /// <summary>
        /// The first of the instance's references of the type; null when it has none.
        /// </summary>
        public static Reference GetReferenceFromInstanceByType(FamilyInstance instance, FamilyInstanceReferenceType referenceType)
        {
            return GetReferencesFromInstanceByType(instance, referenceType).FirstOrDefault();
        }
    }
}
