using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance
{
    /// <summary>
    /// An assembly with the frame hosts (and their frames) whose elements it holds.
    /// </summary>
    public class MultiHostAssemblyInstanceInfo
    {
        public MultiHostAssemblyInstanceInfo(AssemblyInstance assembly, List<WallAndFrames> frameHostAndFrames)
        {
            Assembly = assembly;
            FrameHostAndFrames = frameHostAndFrames;
        }

        public AssemblyInstance Assembly { get; }

        public List<WallAndFrames> FrameHostAndFrames { get; }

        /// <summary>The assembly with the frame hosts (of the kind given) that its members belong to.</summary>
        public static MultiHostAssemblyInstanceInfo GetFromAssembly(AssemblyInstance assembly, FrameAssemblyType frameAssemblyType) =>
            new MultiHostAssemblyInstanceInfo(assembly,
                ExtractFrameRelatedDataFromElement.GetFrameHostsFromAssemblies(new List<AssemblyInstance> { assembly }, assembly.Document, frameAssemblyType)
                    .Select(WallAndFrames.Get).ToList());

        public List<FramingHost> GetFrameHosts() => FrameHostAndFrames.Select(x => x.FrameHost).ToList();

        /// <summary>The host the assembly is made for: the first of its hosts.</summary>
        public FramingHost GetMainFramingHost() => FrameHostAndFrames.FirstOrDefault()?.FrameHost;

        /// <summary>The host of an assembly of one host; null when it holds several or none.</summary>
        public FramingHost GetSingleFrameHost() => FrameHostAndFrames.Count == 1 ? FrameHostAndFrames[0].FrameHost : null;

        public List<FamilyInstance> GetAllFrameBeams(Document doc) => FrameHostAndFrames.SelectMany(x => x.GetAllFrameBeams(doc)).ToList();
    }
}
