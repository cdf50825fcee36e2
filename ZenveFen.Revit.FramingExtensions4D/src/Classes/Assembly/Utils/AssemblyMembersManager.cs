using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils
{
    /// <summary>
    /// What goes into a frame assembly besides the frame members themselves.
    /// </summary>
    public static class AssemblyMembersManager
    {
        /// <summary>
        /// The super components of the frame members with all the instances nested in them and,
        /// with include_attachedFramedMembers, the elements that the frame members hold (hosted on
        /// them); each once. The layers that obstruct the frame are not collected here: their parts
        /// join the assembly through the layer configuration.
        /// </summary>
        public static List<Element> GetSubComponents<T>(List<T> frameMembers, List<FramingHost> frameHosts, IEnumerable<Element> superComponents,
            bool include_obstructingLayers, bool include_attachedFramedMembers) where T : Element
        {
            var result = new List<Element>();
            foreach (var super in superComponents ?? Enumerable.Empty<Element>())
            {
                result.Add(super);
                SubComponentsUtils.GetAllSubcomonents(super, ref result);
            }
            if (include_attachedFramedMembers)
            {
                foreach (var member in frameMembers)
                {
                    result.AddRange(HostUtils.GetHostedElements(member, x => x.GetHostElement(), false));
                }
            }
            return result.Where(e => e != null).GroupBy(e => e.Id).Select(g => g.First()).ToList();
        }

        /// <summary>
        /// The elements given, with the elements hosted on the members of the assembly (on frame
        /// members or on the parts of the frame hosts, such as fitting plates) that are not among
        /// them yet; with includeHostedOnFrameHosts, also those hosted on the frame hosts.
        /// </summary>
        public static List<Element> GetAdditonalElementsForFrameAssembly(List<FramingHost> frameHosts, List<Element> elements, IEnumerable<Element> assemblyMembers,
            bool includeHostedOnFrameHosts)
        {
            var result = new List<Element>(elements ?? new List<Element>());
            var hosts = assemblyMembers.Where(m => m != null).ToList();
            if (includeHostedOnFrameHosts)
            {
                hosts.AddRange(frameHosts.Select(h => h.DirectFrameHost).Where(h => h != null));
            }
            foreach (var host in hosts)
            {
                foreach (var hosted in HostUtils.GetHostedElements(host, x => x.GetHostElement(), false))
                {
                    if (result.All(e => e.Id != hosted.Id) && hosts.All(h => h.Id != hosted.Id))
                    {
                        result.Add(hosted);
                    }
                }
            }
            return result;
        }
    }
}
