// Stand-in for Autodesk.Revit.DB.AssemblyInstance (Revit API): an assembly of member elements with its own transform.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class AssemblyInstance : Element
    {
        private List<ElementId> _memberIds = new List<ElementId>();
        private Transform _transform = Transform.Identity;

        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            var assembly = new AssemblyInstance
            {
                _memberIds = new List<ElementId>(assemblyMemberIds),
                NamingCategoryId = namingCategoryId
            };
            document.AddElement(assembly);
            return assembly;
        }

        public ElementId NamingCategoryId { get; set; }

        public ICollection<ElementId> GetMemberIds() => new List<ElementId>(_memberIds);

        public Transform GetTransform() => _transform;

        public void SetTransform(Transform transform) => _transform = transform;
    }
}
