using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.StorageClasses;

namespace ZenveFen.ElementExtentions.StorageClasses.CNC
{
    /// <summary>A truss as a CNC export takes it: its chords and its webs, with their connections.</summary>
    public class TrussMembers : CNCElementCollection
    {
        public List<TrussMember> Chords = new List<TrussMember>();

        public List<TrussMember> Webs = new List<TrussMember>();

        public TrussMembers(Truss truss, Func<CNCElement, string, string> elementIdentityFormater, Func<Element, string, string, string> fileNameFormater)
            : base(truss, elementIdentityFormater, fileNameFormater)
        {
        }

        /// <summary>
        /// The truss's members, each with the members and face-based elements it meets, as chords
        /// (top and bottom) and webs.
        /// </summary>
        public void CollectTrussMembers()
        {
            var truss = (Truss)ParentElement;
            var members = CncElementUtils.ExtractLocationCurvesForTrussMembers(TrussUtils.GetAllNonEmptyTrussMembers(truss), CNCElementType.TRUSS);
            var hosted = TrussUtils.GetFaceBasedHostedElements(_docHolder.CurrentProjectDocument, truss, members.Select(x => x.InstanceElement.Id).ToList());
            CollectedConnectedMembersForFramingElements(hosted, members, members, CNCElementType.TRUSS);
        }

        public override void AddCalculatedMember(CNCElementType memberType, CNCElement member)
        {
            var trussMemberType = ((Truss)ParentElement).GetTrussMemberType(member.InstanceElement);
            (trussMemberType == TrussMemberType.Web ? Webs : Chords).Add(new TrussMember(member));
        }
    }
}
