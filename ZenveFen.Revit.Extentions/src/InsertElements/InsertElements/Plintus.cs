using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ZenveFen.ElementExtentions.StorageClasses;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Common.Serializations.RuleParameters;

namespace ZenveFen.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// Places skirting (plintus) along the boundary of rooms.
    /// </summary>
    public class Plintus
    {
        /// <summary>
        /// Places one line-based instance of the type along each segment of the room's outer
        /// boundary, raised by elevation and moved into the room by offset (a negative offset
        /// moves it toward the wall), and records each one against the room.
        /// </summary>
        public void AddPlintus(UIApplication uiApp, SpatialElement room, FamilySymbol symbol, double elevation, double offset,
            InsertedElementData elementSet, RuleParameterSet ruleParameterSet)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            IList<IList<BoundarySegment>> loops = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            if (loops == null || loops.Count == 0) return;
            if (!symbol.IsActive) symbol.Activate();
            foreach (BoundarySegment segment in loops[0])
            {
                Line line = segment.GetCurve() as Line;
                if (line == null) continue;
                XYZ start = line.GetEndPoint(0), end = line.GetEndPoint(1);
                XYZ inward = XYZ.BasisZ.CrossProduct(line.Direction).Normalize();
                if (!SpatialElementUtils.IsPointInSpatialElement(room, (start + end) / 2 + inward * 0.01, true)) inward = inward.Negate();
                XYZ shift = inward * offset + XYZ.BasisZ * elevation;
                FamilyInstance plintus = doc.Create.NewFamilyInstance(Line.CreateBound(start + shift, end + shift), symbol, room.Level(), StructuralType.NonStructural);
                elementSet.AddItem(room, plintus);
            }
        }
    }
}
