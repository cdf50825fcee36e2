/*
 * Stands in for a connection finder that finds nothing. Both query methods return empty sequences,
 * never null. The private constructor blocks outside construction, so callers get the shared
 * object through the static Instance property, which creates it on first access.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using ZenveFen.Revit.InsertExtensions.Model.DataObjects;

namespace ZenveFen.Revit.InsertExtensions.Intersections.IntersectionFinders
{
    public class NullConnectionFinder : IConnectionFinder
    {

        private static NullConnectionFinder _instance;

        private NullConnectionFinder() { }

        public IEnumerable<ConnectionData> GetConnectedElements(ConnectionDirection connectionDirection)
        {
            // Using yield break makes this an iterator, so callers get a non-null empty sequence
            // to enumerate.
            yield break;
        }

        public IEnumerable<EndConnectionData> GetConnectionEnds(ConnectionDirection connectionDirection)
        {
            yield break;
        }

        public static NullConnectionFinder Instance
        {
            get
            {
                // Created lazily on the first read, then reused by every later read.
                if (_instance == null)
                {
                    _instance = new NullConnectionFinder();
                }
                return _instance;
            }
        }
    }

}
