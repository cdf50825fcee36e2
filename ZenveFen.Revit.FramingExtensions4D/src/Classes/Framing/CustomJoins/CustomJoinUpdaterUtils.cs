using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Parameters that the members of a custom join carry.
    /// </summary>
    public static class CustomJoinUpdaterUtils
    {
        /// <summary>
        /// Writes the member's row in the join (counted from 1) into the beam.
        /// </summary>
        public static void SetRowParameter(this Element beam, CustomJoinItemAnalyzed item)
        {
            if (beam == null || item == null)
            {
                return;
            }
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROW, (object)(item.Index + 1));
        }

        /// <summary>
        /// Writes each member's build-in-place and link-to-wall settings into the segment's beams.
        /// </summary>
        public static void SetBuildInPlaceParameter(IProfileCurve segment, Document doc, CustomConnectionBase connection)
        {
            var framingBeams = segment?.ProfileCurve?.GetAllFramingBeams();
            foreach (var bound in CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(framingBeams, connection, doc))
            {
                bound.Item2.Item2.BuildInPlaceSettings?.SetTo(bound.Item1);
            }
        }
    }
}
