/*
 * Makes an existing list of profile segments match a needed list position by position, so segments
 * are updated in place rather than recreated. Surplus existing segments lose their beams and are
 * dropped, and missing ones are appended from needed.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate {
    public class PlateSegmentSyncWithNeeded {
        private readonly Document _doc;
        private readonly bool _canChangeProfileNodes;
        public PlateSegmentSyncWithNeeded(Document doc, bool canChangeProfileNodes = false) {
            _doc = doc;
            _canChangeProfileNodes = canChangeProfileNodes;
        }
        public void Sync<T>(List<T> existing, List<T> needed) where T : ProfileSegment {
            // A null needed list counts as empty, so every existing segment is removed.
            if (needed == null) {
                needed = new List<T>();
            }

            if (existing.Count > needed.Count) {
                //remove extra existing
                existing.GetRange(needed.Count, existing.Count - needed.Count).
                    ForEach(x => x.RemoveAllBeams(_doc));

                existing.RemoveRange(needed.Count, existing.Count - needed.Count);
            }
            else if (existing.Count < needed.Count) { //add new
                // Appended items are the needed objects themselves, which the loop below then
                // updates from themselves.
                existing.AddRange(needed.GetRange(existing.Count, needed.Count - existing.Count));
            }
            for (var i = 0; i < existing.Count; i++) {
                existing[i].UpdateInfo(needed[i], _canChangeProfileNodes);
            }
        }
    }
}
