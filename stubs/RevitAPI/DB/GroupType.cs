// Stand-in for Autodesk.Revit.DB.GroupType (Revit API): the type of groups; its groups are the document's groups of this type.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class GroupType : ElementType
    {
        /// <summary>The groups of this type that the document holds.</summary>
        public GroupSet Groups
        {
            get
            {
                var set = new GroupSet();
                if (Document == null) return set;
                foreach (Group group in Document.Elements.OfType<Group>().Where(g => g.GroupType == this))
                {
                    set.Insert(group);
                }
                return set;
            }
        }
    }
}
