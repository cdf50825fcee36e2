using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    /// <summary>A member that the user deleted stays deleted when the frame is framed again.</summary>
    public static class DeleteStudService
    {
        /// <summary>The setting of a member's place that marks it deleted.</summary>
        public const string DeleteStudSetting = "DeleteStud";

        /// <summary>
        /// When the member's place is marked deleted its element (and the pieces it was split
        /// into, unless it is a piece itself) is deleted, and true is returned; the place stays
        /// with its mark.
        /// </summary>
        public static bool DeleteStudIfHasDeleteSetting(FramingBeam framingBeam, Document doc, ProfileCurve profileCurve, bool isSplitPiece)
        {
            if (framingBeam == null || framingBeam.GetSetting(DeleteStudSetting) != true.ToString())
            {
                return false;
            }
            Element element = framingBeam.GetBeam(doc);
            if (element != null)
            {
                doc.Delete(element.Id);
            }
            if (!isSplitPiece && framingBeam.SplittedBeams != null)
            {
                foreach (FramingBeam piece in framingBeam.SplittedBeams)
                {
                    piece?.RemoveAll(doc);
                }
            }
            return true;
        }
    }
}
