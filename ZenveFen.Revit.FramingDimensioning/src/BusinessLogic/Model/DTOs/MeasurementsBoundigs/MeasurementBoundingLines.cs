/*
 * Holds the bottom, top, left and right bounding lines plus a free-form AdditionalInfo dictionary;
 * every property starts null until assigned.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingDimensioning.BusinessLogic.Model.DTOs.MeasurementsBoundigs
{
    public class MeasurementBoundingLines
    {
        public Line Bottom { get; set; }
        public Line Top { get; set; }
        public Line Left { get; set; }
        public Line Right { get; set; }
        public Dictionary<string, object> AdditionalInfo { get; set; }
    }
}
