/*
 * Deletes the members of stud and cripple protection boxes when an additional vertical beam
 * intersects those boxes. The boxes are read through StudsAndCrippleBoxes, and deletion runs in
 * the document of the stored framing host.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits
{
    public class DeleteStudsIfIntersectsHorAdditionalWithSplitStudSetting
    {

        private List<OrientedBoundingBoxFromElements> _studsAndCrippleBoxes;
        public List<OrientedBoundingBoxFromElements> StudsAndCrippleBoxes
        {
            get
            {
                return _studsAndCrippleBoxes;
            }
        }


        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;

        public DeleteStudsIfIntersectsHorAdditionalWithSplitStudSetting(TotalFrame frame, FramingHost frameHost)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        public void AdditionalVerticalBeamCreatedUpdated(FamilyInstance beam)
        {
            try
            {
                // The false argument is passed as it stands to each box's intersection test
                // against the new beam.
                List<OrientedBoundingBoxFromElements> elemetsProtectionBoxes = StudsAndCrippleBoxes.FindAll(protectionBox => protectionBox.IsIntersecting(beam,false));
                if (elemetsProtectionBoxes.Any())
                {
                    foreach (OrientedBoundingBoxFromElements afBox in elemetsProtectionBoxes)
                    {
                        // Every member of each hit box is deleted by its UID, not only the member
                        // that was actually touched.
                        foreach (var ob in afBox.members)
                        {
                            ElementUtils.DocumentUtils.DeleteElement(_frameHost.Document, ob.ElemenUid);
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
