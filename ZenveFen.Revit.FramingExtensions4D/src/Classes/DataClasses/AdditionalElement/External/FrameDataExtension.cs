/*
 * Holds two repositories of framing elements for a frame, one for copied elements and one for
 * added external elements, and merges their beams. GetAllBeams appends the copied repository's
 * beams first and the added ones after, skipping a repository that has been set to null. Nothing
 * is deduplicated, so an element held in both repositories appears twice.
 */
using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External
{
    public class FrameDataExtension
    {
        #region . Properties .

        /// <summary>
        /// Repository of copied Elements contained in frame.
        /// </summary>
        public CopiedFrameElementsRepository CopiedFrameElements { get; set; } = new CopiedFrameElementsRepository();

        /// <summary>
        /// Repository of added Elements contained in frame.
        /// </summary>
        public CopiedFrameElementsRepository AddedExternalFrameElements { get; set; } = new CopiedFrameElementsRepository();
        #endregion

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            List<FamilyInstance> allBeams = new List<FamilyInstance>();
            if (CopiedFrameElements != null)
                allBeams.AddRange(CopiedFrameElements.GetAllBeams(doc));

            if (AddedExternalFrameElements != null)
                allBeams.AddRange(AddedExternalFrameElements.GetAllBeams(doc));

            return allBeams;
        }
    }
}
