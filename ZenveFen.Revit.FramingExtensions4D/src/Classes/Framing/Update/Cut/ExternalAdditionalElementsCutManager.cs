using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// Cuts the frame's members by the outside elements added to it as horizontal additional
    /// elements: each member that one of them meets is cut by it.
    /// </summary>
    public class ExternalAdditionalElementsCutManager
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public ExternalAdditionalElementsCutManager(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void Cut()
        {
            var external = (_frame.AdditionalElementsManager?.GetAllHorizontal() ?? Enumerable.Empty<AdditionalElementCreateData>())
                .Where(x => x.HorizontalAdditionalElementType.IsExternal())
                .SelectMany(x => x.GetAllBeams(_doc)).ToList();
            if (!external.Any())
            {
                return;
            }
            var cutter = new CutBeamsWithBeamEndsCutter();
            foreach (var beam in _frame.GetAllFrameBeams(_doc, true).Except(external, new ElementComparer<FamilyInstance>()))
            {
                cutter.Cut(beam, external);
            }
        }
    }
}
