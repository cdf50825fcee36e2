/*
 * Keeps a frame's additional vertical blocks in a list, in the order they were added, and gathers
 * the beams of all of them.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock {
    public class AdditionalVerticalBlockManager {
        public List<AdditionalVerticalBlock> Blocks { get; set; } = new List <AdditionalVerticalBlock>();

        public AdditionalVerticalBlockManager() {
        }

      
        public void Add(AdditionalVerticalBlock block) {
            Blocks.Add(block);
        }

        public List<FamilyInstance> GetAllBeams(Document doc) {
            // Blocks with no created segment add nothing, and a null or empty list gives a new
            // empty list rather than null.
            return Blocks?.Any()==true? Blocks.SelectMany(block => block.CreatedSegment?.GetAllBeams(doc) ?? Enumerable.Empty<FamilyInstance>()).ToList() : new List<FamilyInstance>();
        }

        public void Remove(AdditionalVerticalBlock block) {
            try {
                Blocks.Remove(block);
            } catch {
                //ignored
            }
        }
    }
}
