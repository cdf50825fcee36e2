// Stand-in for Autodesk.Revit.DB.AssemblyInstance (Revit API): an assembly of member elements with its own transform and type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class AssemblyInstance : Element
    {
        private List<ElementId> _memberIds = new List<ElementId>();
        private Transform _transform = Transform.Identity;

        /// <summary>
        /// Adds the assembly and a new assembly type to the document; the members learn the
        /// assembly they belong to. A member already in an assembly, or a naming category that no member has, throws, as in Revit.
        /// </summary>
        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            document.EnsureModifiable();
            if (assemblyMemberIds == null || assemblyMemberIds.Count == 0)
                throw new ArgumentException("An assembly needs members.", nameof(assemblyMemberIds));
            var members = assemblyMemberIds.Select(document.GetElement).ToList();
            if (members.Any(m => m == null || m.AssemblyInstanceId != ElementId.InvalidElementId))
                throw new ArgumentException("A member does not exist or is in an assembly already.", nameof(assemblyMemberIds));
            if (!IsValidNamingCategory(document, namingCategoryId, assemblyMemberIds))
                throw new ArgumentException("The naming category is not that of a member.", nameof(namingCategoryId));
            var type = new AssemblyType();
            document.AddElement(type);
            type.Name = "Assembly " + type.Id.IntegerValue;
            var assembly = new AssemblyInstance
            {
                Category = new Category(BuiltInCategory.OST_Assemblies),
                NamingCategoryId = namingCategoryId,
                TypeId = type.Id,
                Location = new LocationPoint(Centre(members.Select(m => m.get_BoundingBox(null)).Where(b => b != null).SelectMany(b => new[] { b.Min, b.Max }).ToList())),
            };
            document.AddElement(assembly);
            assembly.AddMemberIds(assemblyMemberIds);
            return assembly;
        }

        public ElementId NamingCategoryId { get; set; }

        /// <summary>An assembly of the members can be named by a category that one of them has.</summary>
        public static bool IsValidNamingCategory(Document document, ElementId namingCategoryId, ICollection<ElementId> assemblyMemberIds) =>
            namingCategoryId != null && assemblyMemberIds.Select(document.GetElement).Any(m => m?.Category != null && m.Category.Id == namingCategoryId);

        /// <summary>
        /// The name of the assembly's type. Setting a name that another assembly type holds
        /// throws, as Revit refuses it.
        /// </summary>
        public string AssemblyTypeName
        {
            get { return Document?.GetElement(GetTypeId())?.Name ?? Name; }
            set
            {
                var type = Document?.GetElement(GetTypeId());
                if (type == null) { Name = value; return; }
                if (Document.Elements.OfType<AssemblyType>().Any(t => t.Id != type.Id && t.Name == value))
                    throw new ArgumentException("The assembly type name is in use.", nameof(value));
                type.Name = value;
            }
        }

        /// <summary>The assembly's type; setting it gives the assembly another type.</summary>
        public ElementId AssemblyTypeId
        {
            get => GetTypeId();
            set => ChangeTypeId(value);
        }

        public ICollection<ElementId> GetMemberIds() => new List<ElementId>(_memberIds);

        public void AddMemberIds(ICollection<ElementId> memberIds)
        {
            foreach (var id in memberIds)
            {
                if (_memberIds.Contains(id)) continue;
                var member = Document?.GetElement(id);
                if (member != null) member.AssemblyInstanceId = Id;
                _memberIds.Add(id);
            }
        }

        /// <summary>An assembly can't be left without members: removing all of them throws, as in Revit.</summary>
        public void RemoveMemberIds(ICollection<ElementId> memberIds)
        {
            var left = _memberIds.Where(id => !memberIds.Contains(id)).ToList();
            if (left.Count == 0) throw new InvalidOperationException("An assembly can't lose all its members.");
            foreach (var id in _memberIds.Except(left))
            {
                var member = Document?.GetElement(id);
                if (member != null) member.AssemblyInstanceId = ElementId.InvalidElementId;
            }
            _memberIds = left;
        }

        /// <summary>Deletes the assembly and frees its members; returns their ids.</summary>
        public ICollection<ElementId> Disassemble()
        {
            var members = GetMemberIds();
            foreach (var id in members)
            {
                var member = Document?.GetElement(id);
                if (member != null) member.AssemblyInstanceId = ElementId.InvalidElementId;
            }
            _memberIds.Clear();
            Document?.Delete(Id);
            return members;
        }

        private static XYZ Centre(List<XYZ> points) => points.Count == 0 ? XYZ.Zero
            : new XYZ(points.Min(p => p.X) + points.Max(p => p.X), points.Min(p => p.Y) + points.Max(p => p.Y), points.Min(p => p.Z) + points.Max(p => p.Z)) / 2;

        /// <summary>The assembly's axes at its origin, the location point (at first the centre of its members' box): moving or turning the location moves or turns them.</summary>
        public Transform GetTransform()
        {
            var location = (LocationPoint)Location;
            Transform transform = Transform.CreateRotation(XYZ.BasisZ, location.Rotation).Multiply(_transform);
            transform.Origin = location.Point;
            return transform;
        }

        /// <summary>Sets the assembly's origin and axes; its members stay where they are, as in Revit.</summary>
        public void SetTransform(Transform transform)
        {
            _transform = new Transform(transform);
            Location = new LocationPoint(transform.Origin);
        }
    }
}
