/*
 * Collects groups of profile ids to be joined. MergeSolids adds both ids to the first group that
 * holds idCurrent, or else to one that holds idNext, or otherwise starts a new group.
 * IsAlreadyInMerge tells whether an id is already in any group.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile.Merge
{
    public class ProfilesToMerge
    {
        private List<List<int>> _merge = new List<List<int>>();

        public ProfilesToMerge()
        {
        }

        public List<List<int>> Merge { get => _merge; set => _merge = value; }

        public void MergeSolids(int idCurrent, int idNext)
        {
            // For example, with [[1,2]], calling (2,5) gives [[1,2,5]] and (3,4) adds [3,4]. Two
            // ids already in separate groups are not combined.
            var list = _merge.Find(x => x.Contains(idCurrent));

            if (list == null)
            {
                list = _merge.Find(x => x.Contains(idNext));
            }

            if (list == null)
            {
                var newList = new List<int>() { idCurrent, idNext };
                _merge.Add(newList);
                return;
            }

            if (!list.Contains(idCurrent))
            {
                list.Add(idCurrent);
            }
            if (!list.Contains(idNext))
            {
                list.Add(idNext);
            }
        }

        internal bool IsAlreadyInMerge(int id)
        {
            return _merge.Any(x => x.Contains(id));
        }
    }
}
