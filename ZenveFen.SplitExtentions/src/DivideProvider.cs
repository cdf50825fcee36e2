using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using ZenveFen.SplitExtentions.Enums;
using ZenveFen.SplitExtentions.Models;

namespace ZenveFen.SplitExtentions
{
    /// <summary>
    /// The points where an element is split, by the spacing of the split settings.
    /// </summary>
    public class DivideProvider
    {
        private const double Tolerance = 1e-6;

        private readonly UIDocument _uiDoc;

        public DivideProvider(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// The split points along the element, from its start plus the start offset: one every split
        /// distance (fixed spacing), or as many evenly spaced as keep each piece within the split
        /// distance (equal spacing). No point falls on the element's end; a split distance of zero
        /// gives none.
        /// </summary>
        public List<Autodesk.Revit.DB.XYZ> GetSplitPoints(ElementInfo elementInfo, UIDocument uiDoc, SplitSpacingType spacingType, object selection, SplitSettings settings)
        {
            var points = new List<Autodesk.Revit.DB.XYZ>();
            if (elementInfo == null || settings == null || settings.SplitDistance <= Tolerance) return points;
            double start = Math.Max(0, settings.StartOffset);
            double length = elementInfo.Length - start;
            if (length <= Tolerance) return points;
            var distances = new List<double>();
            if (spacingType == SplitSpacingType.EqualDistance)
            {
                int pieces = (int)Math.Ceiling(length / settings.SplitDistance - Tolerance);
                for (int i = 1; i < pieces; i++) distances.Add(start + length * i / pieces);
            }
            else
            {
                for (double d = settings.SplitDistance; d < length - Tolerance; d += settings.SplitDistance) distances.Add(start + d);
            }
            if (start > Tolerance) distances.Insert(0, start);
            foreach (double d in distances)
                points.Add(elementInfo.StartPoint + elementInfo.ProfileCurveDirection * d);
            return points;
        }
    }
}
