using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameModules
{
    /// <summary>
    /// The modules of a frame as its members are marked: one module for each "FM Module Mark" that
    /// the frame's members carry, of the kind that their "FM Module Type" names.
    /// </summary>
    public class FrameModulesExporter
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public FrameModulesExporter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>The modules, in the order in which their first members come; none for no frame.</summary>
        public List<FrameModule> Export()
        {
            if (_frame == null)
            {
                return new List<FrameModule>();
            }
            return _frame.GetAllFrameBeams(_doc, true)
                .Select(x => new { Member = x, Mark = x.GetParameterValueInstaceOrTypeAsStringNotNullable(FmModuleWriter.FmModuleMarkParameter) })
                .Where(x => !string.IsNullOrWhiteSpace(x.Mark))
                .GroupBy(x => x.Mark)
                .Select(g => new FrameModule(g.Select(x => x.Member).ToList(), g.Key,
                    g.First().Member.GetParameterValueInstaceOrTypeAsStringNotNullable(FmModuleWriter.FmModuleTypeParameter), FrameModuleSide.Undefined))
                .ToList();
        }
    }
}
