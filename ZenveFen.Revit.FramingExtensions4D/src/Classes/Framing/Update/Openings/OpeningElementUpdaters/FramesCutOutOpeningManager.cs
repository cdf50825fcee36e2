using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Intersect;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// The openings of a frame that cut its sides out: each opening gets its constraints as it is
    /// added (no kings or trimmers on a cut-out side), and cripples at the cut-out sides once all
    /// openings are framed.
    /// </summary>
    public class FramesCutOutOpeningManager
    {
        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        private readonly Document _doc;
        private readonly IProfileIntersectionProvider _intersectManager;
        private readonly FamilySymbol _topCrippleSymbol;
        private readonly List<SideCutOutOpeningManager> _managers = new List<SideCutOutOpeningManager>();

        public FramesCutOutOpeningManager(TotalFrame frame, FramingHost frameHost, Document doc, IProfileIntersectionProvider intersectManager, FamilySymbol topCrippleSymbol)
        {
            _frame = frame;
            _frameHost = frameHost;
            _doc = doc;
            _intersectManager = intersectManager;
            _topCrippleSymbol = topCrippleSymbol;
        }

        public void Add(FrameOpening fOpening)
        {
            if (fOpening == null)
            {
                return;
            }
            var manager = new SideCutOutOpeningManager(fOpening, _frame, _frameHost, _doc, _intersectManager, _topCrippleSymbol);
            manager.ApplyConstraintsIfSideCutOutOpening();
            _managers.Add(manager);
        }

        public void PostOpeningsUpdate()
        {
            foreach (SideCutOutOpeningManager manager in _managers)
            {
                manager.AddCrippleSides();
            }
        }
    }
}
