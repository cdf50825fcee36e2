using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Gives the build-in-place parameter of the frame's members the value false where nothing set
    /// it, so that no member is left with an empty value; the values that the join settings wrote
    /// stay.
    /// </summary>
    public class NulifyBuildInPlaceParameters
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public NulifyBuildInPlaceParameters(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void SetBuildInPlaceToFalse()
        {
            foreach (var beam in _frame.GetAllFrameBeams(_doc, true))
            {
                var parameter = beam.LookupParameter(GLOBAL_PARAMETERS.BUILD_IN_PLACE);
                if (parameter == null || !parameter.HasValue)
                {
                    beam.SetBuildInPlace(false);
                }
            }
        }
    }
}
