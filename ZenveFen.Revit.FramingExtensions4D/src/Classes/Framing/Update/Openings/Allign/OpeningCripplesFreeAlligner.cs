using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Allign
{
    /// <summary>
    /// Aligns an opening's cripples with the nearest stud at the left of their zone: the cripples
    /// go on at the cripple spacing from that stud, so the first one stands where the next stud
    /// of that run would.
    /// </summary>
    public class OpeningCripplesFreeAlligner
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public OpeningCripplesFreeAlligner(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>The top cripples (and the bottom ones, where given) set to start at that offset from their zone's start.</summary>
        public void Allign(CrippleStudManager topCrippleManager, CrippleStudManager bottomCrippleManager)
        {
            Allign(topCrippleManager, topCrippleManager?.TopCrippleStudSpacing ?? 0);
            Allign(bottomCrippleManager, bottomCrippleManager?.BottomCrippleStudSpacing ?? 0);
        }

        private void Allign(CrippleStudManager manager, double spacing)
        {
            var zoneStart = manager?.OpeningLeftSideCurve?.GetEndPoint();
            if (zoneStart == null || spacing <= 0)
            {
                return;
            }
            var leftToRight = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
            var leftDistances = _frame.GetBeams(_doc, new List<StudType> { StudType.VerticalStud })
                .Select(x => x.GetLocationCurveLineAsCopy()?.GetEndPoint(0))
                .Where(x => x != null)
                .Select(x => (x - zoneStart).DotProduct(leftToRight))
                .Where(x => x <= 1e-9)
                .ToList();
            if (!leftDistances.Any())
            {
                return;
            }
            var nearest = leftDistances.Max();
            manager.SpacingType = CrippleSpacingType.OffsetFromStart;
            manager.StartOffset = ((nearest % spacing) + spacing) % spacing;
        }
    }
}
