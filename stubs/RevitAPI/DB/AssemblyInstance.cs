// Stand-in for Autodesk.Revit.DB.AssemblyInstance (RevitAPI.dll): an assembly of member elements with its own transform.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class AssemblyInstance : Element
    {
        private readonly List<ElementId> _memberIds;
        private Transform _transform = Transform.Identity;

        private AssemblyInstance(Document document, ICollection<ElementId> memberIds, ElementId namingCategoryId) : base(document)
        {
            _memberIds = new List<ElementId>(memberIds);
            NamingCategoryId = namingCategoryId;
        }

        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId) =>
            new AssemblyInstance(document, assemblyMemberIds, namingCategoryId);

        public ElementId NamingCategoryId { get; }

        public ICollection<ElementId> GetMemberIds() => new List<ElementId>(_memberIds);

        public Transform GetTransform() => _transform;

        public void SetTransform(Transform transform) => _transform = transform;
    }
}
