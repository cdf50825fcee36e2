// Stand-in for Autodesk.Revit.DB.Structure.Truss (Revit API): a truss placed along its location line, with
// the framing members that make it up.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public class Truss : Element
    {
        private readonly Dictionary<ElementId, TrussMemberType> _members = new Dictionary<ElementId, TrussMemberType>();

        public TrussType TrussType { get; set; }

        public ICollection<ElementId> Members => _members.Keys.ToList();

        /// <summary>Stand-in: the host makes the framing member a member of the truss.</summary>
        public void AddMember(ElementId memberId, TrussMemberType memberType)
        {
            _members[memberId] = memberType;
        }

        /// <summary>As in Revit, an element that is not a member of the truss is refused.</summary>
        public TrussMemberInfo GetTrussMemberInfo(ElementId elemId)
        {
            TrussMemberType memberType;
            if (!_members.TryGetValue(elemId, out memberType))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element is not a member of the truss.");
            return new TrussMemberInfo { hostTrussId = Id, lockedToTruss = true, memberTypeKey = memberType };
        }
    }
}
