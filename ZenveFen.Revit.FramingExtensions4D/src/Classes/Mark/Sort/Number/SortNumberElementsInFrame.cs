/*
 * Numbers all beams of the frame through the given strategy, starting at 1. The order and the form
 * of the numbers come from the strategy.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    /// <summary>The members of a frame, numbered from 1 by the numbering strategy.</summary>
    public class SortNumberElementsInFrame
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly INumberingStrategy _numbering;

        public SortNumberElementsInFrame(TotalFrame frame, Document doc, INumberingStrategy numbering)
        {
            _frame = frame;
            _doc = doc;
            _numbering = numbering;
        }

        public List<ElementAndNumber> SortNumber()
        {
            // ToList runs the strategy's sequence at once, so the numbering happens inside this
            // call.
            return _numbering.NumberElements(_frame.GetAllFrameBeams(_doc, true).Cast<Element>(), 1).ToList();
        }
    }
}
