// Stand-in for Autodesk.Revit.DB.GroupSet (Revit API): a set of groups.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class GroupSet : IEnumerable
    {
        private readonly List<Group> _groups = new List<Group>();

        public int Size => _groups.Count;

        public bool IsEmpty => _groups.Count == 0;

        public bool Insert(Group group)
        {
            if (_groups.Exists(g => g.Id == group.Id)) return false;
            _groups.Add(group);
            return true;
        }

        public IEnumerator GetEnumerator() => _groups.GetEnumerator();
    }
}
