using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.StorageClasses;
using ZenveFen.Geometry;

namespace ZenveFen.ElementExtentions.StorageClasses.CNC
{
    /// <summary>
    /// Members as CNC elements, and the CNC names of elements.
    /// </summary>
    public static class CncElementUtils
    {
        /// <summary>
        /// The members that stand on a location curve, each as a CNC element of the member type on
        /// its curve; the projection, when given, then works on the whole list.
        /// </summary>
        public static List<CNCElement> ExtractLocationCurvesForTrussMembers(List<FamilyInstance> members, CNCElementType memberType,
            Func<List<CNCElement>, List<CNCElement>> projection = null)
        {
            var cncElements = new List<CNCElement>();
            foreach (var member in members)
            {
                var curve = member.GetLocationCurveCurve();
                if (curve != null)
                {
                    cncElements.Add(new CNCElement(member, curve) { MemberType = memberType });
                }
            }
            return projection == null ? cncElements : projection(cncElements);
        }

        public static string GetFM_SortMark(this Element element, bool instanceOrType = false)
        {
            return CNCElementCollection.GetFM_SortMark(element, instanceOrType);
        }

        public static string GetCNCPartNumber(this Element element)
        {
            return CNCElementCollection.GetCNCPartNumber(element);
        }

        public static string GetCNCPartNumberOrId(this Element element)
        {
            return CNCElementCollection.GetCNCPartNumberOrId(element);
        }
    }
}
