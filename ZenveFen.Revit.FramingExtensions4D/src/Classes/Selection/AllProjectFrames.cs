using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// The framed hosts of a project, their frames, and the elements and parts that the frames hold.
    /// </summary>
    public static class AllProjectFrames
    {
        /// <summary>The hosts of the categories that the current tool frames, framed or not.</summary>
        public static List<FramingHost> GetAllFrameHostsInProjectEvenNotFramed(Document doc)
        {
            var validTypes = ValidFrameHostTypes.GetValidFrameHostTypes();
            return new FilteredElementCollector(doc).WhereElementIsNotElementType()
                .Where(e => validTypes.Any(t => t.IsInstanceOfType(e)) && e.IsElementOfCategory(GLOBAL_STATE.GetBuiltinCategoryOfTool()))
                .Select(e => new FramingHost(e))
                .ToList();
        }

        /// <summary>Each host of the current tool that holds frames, with its frames.</summary>
        public static List<WallAndFrames> GetAllProjectFramesGroupedByHost(Document doc)
        {
            return GetAllFrameHostsInProjectEvenNotFramed(doc)
                .Select(WallAndFrames.Get)
                .Where(x => x.Frames.Count > 0)
                .ToList();
        }

        /// <summary>
        /// The members of all frames of the hosts of the given types, each once; with the members of
        /// each framed host and the parts made from it.
        /// </summary>
        public static List<FamilyInstance> GetAllFrameElements(Document doc, List<Type> validFrameHostTypes,
            out List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost,
            out List<Tuple<FramingHost, List<Part>>> allFramesPartsByHost)
        {
            allFramesElementsByHost = new List<Tuple<FramingHost, List<FamilyInstance>>>();
            allFramesPartsByHost = new List<Tuple<FramingHost, List<Part>>>();
            var hosts = new FilteredElementCollector(doc).WhereElementIsNotElementType()
                .Where(e => validFrameHostTypes.Any(t => t.IsInstanceOfType(e)))
                .Select(e => new FramingHost(e))
                .ToList();
            foreach (var host in hosts)
            {
                var frames = host.GetTotalFramesFromElement();
                if (frames.Count == 0)
                {
                    continue;
                }
                var members = frames.SelectMany(f => f.GetAllFrameBeams(doc)).GroupBy(m => m.Id).Select(g => g.First()).ToList();
                allFramesElementsByHost.Add(new Tuple<FramingHost, List<FamilyInstance>>(host, members));
                var parts = host.DirectFrameHost.GetAllParts();
                if (parts.Count > 0)
                {
                    allFramesPartsByHost.Add(new Tuple<FramingHost, List<Part>>(host, parts));
                }
            }
            return allFramesElementsByHost.SelectMany(x => x.Item2).GroupBy(m => m.Id).Select(g => g.First()).ToList();
        }
    }
}
