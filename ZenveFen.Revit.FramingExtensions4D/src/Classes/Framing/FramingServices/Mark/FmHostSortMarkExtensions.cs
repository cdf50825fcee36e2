using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark.Sort;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public static class FmHostSortMarkExtensions
    {
        /// <summary>
        /// Where equal frames get the same assemblies, writes the host's mark into the element's
        /// host member sort mark, so that copies of a frame mark alike.
        /// </summary>
        public static void SetFmHostSortMarkIfCreateSameAssemblies(this Element beam, string hostMark)
        {
            if (GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES)
                FramingSortMarkUtils.SetHostMemberSortMark(hostMark, beam);
        }
    }
}
