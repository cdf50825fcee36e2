using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Frame;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Number
{
    /// <summary>
    /// Numbers the members at the sides of an opening from the opening outwards: on each side
    /// the trimmers and then the kings get rows 1, 2, ..., the one most inside row 1.
    /// </summary>
    public class MostInsideOpeningElementsNumbering
    {
        private readonly FrameOpening _fOpening;
        private readonly Document _doc;

        public MostInsideOpeningElementsNumbering(FrameOpening fOpening, Document doc)
        {
            _fOpening = fOpening;
            _doc = doc;
        }

        public void Number()
        {
            foreach (var side in new[] { FrameSide.Left, FrameSide.Right })
            {
                var members = _fOpening.GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(_doc, side, false);
                for (var index = 0; index < members.Count; index++)
                {
                    FramingParameterUtils.SetParameterValue(members[index], GLOBAL_PARAMETERS.ROW, (object)(index + 1));
                }
            }
        }
    }
}
