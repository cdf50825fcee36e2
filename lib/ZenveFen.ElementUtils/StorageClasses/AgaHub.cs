using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.ElementUtils.StorageClasses
{
    /// <summary>
    /// A node where members meet: its point, and the members that end at it or run through it.
    /// </summary>
    public class AgaHub
    {
        public XYZ Point;

        public List<Element> ElementsInHub = new List<Element>();

        public AgaHub(XYZ point)
        {
            Point = point;
        }
    }
}
