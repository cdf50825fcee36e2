/*
 * Stands in for an intersection finder that finds nothing, and the empty results take two forms.
 * FindParallelBelowOrAbove and both FindConnection overloads return null. The plane and
 * surrounding-element searches return empty sequences. The private constructor blocks outside
 * construction, so the one object is reached through the static Instance property.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Revit.InsertExtensions.Intersections.Validators;
using ZenveFen.Revit.InsertExtensions.Model.DTOs;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.InsertExtensions.Intersections.IntersectionFinders
{
    public class NullIntersectionFinder : IIntersectionsFinder
    {
        private static NullIntersectionFinder _instance;

        private NullIntersectionFinder() { }

        public IEnumerable<Tuple<Element, Line, XYZ, Line, Transform>> FindParallelBelowOrAbove()
        {
            // Returns null rather than an empty sequence, so a foreach over this result without a
            // null check throws NullReferenceException.
            return null;
        }

        public Tuple<Element, Transform, IPlaceOnHostSideValidator> FindConnection()
        {
            return null;
        }

        /// <summary>
        /// Ignores fromInsertPoint and returns null, the same as the parameterless overload.
        /// </summary>
        public Tuple<Element, Transform, IPlaceOnHostSideValidator> FindConnection(XYZ fromInsertPoint)
        {
            return null;
        }
                

        public IEnumerable<Tuple<XYZ, Element, Transform, IPlaceOnHostSideValidator, double>> FindIntersectionsOnPlane()
        {
            // Unlike FindParallelBelowOrAbove, this yields an empty sequence, so callers can
            // enumerate it directly.
            yield break;
        }
        
        public IEnumerable<InsertInfo> FindIntersectionsWithArroundElements()
        {
            yield break;
        }

        public static NullIntersectionFinder Instance
        {
            get
            {
                // Built on the first read and returned unchanged afterwards.
                if (_instance == null)
                {
                    _instance = new NullIntersectionFinder();
                }
                return _instance;
            }
        }
    }
}
