/*
 * Holds the view plane and the bottom, top, left and right bounding planes, plus an AdditionalInfo
 * dictionary; all start null until assigned.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs
{
    public class MeasurementBoundingPlanes
    {
        public Plane ViewPlane { get; set; }
        public Plane Bottom { get; set; }
        public Plane Top { get; set; }
        public Plane Left { get; set; }
        public Plane Right { get; set; }
        public Dictionary<string, object> AdditionalInfo { get; set; }
    }
}
