/*
 * Turns picked framing members (studs) and assemblies into framing hosts, frames and
 * host-with-frames bundles. The stud-based methods all begin with StudInfo.GetStudInfoFromElement,
 * which reads the frame data stored on the element. They then resolve the host with GetFrameHost
 * and, where frames are needed, read the TotalFrame lists through TotalFrameUtils. Every method
 * except GetSingleWallAndFrameFromStud swallows exceptions and returns an empty list, null or its
 * input, so callers must check results rather than catch. TakeAllFramesPartWorkaround
 * post-processes a list of host bundles so that each wall host carries the frames of itself and
 * all its parts.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.PartUtilities;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public static class ExtractFrameRelatedDataFromElement
    {
        /// <summary>
        /// Collects hosts from several assemblies and keeps only the first host seen per
        /// DirectFrameHost id. For example, if assemblies A and B both resolve to a host with id
        /// 100, only A's entry is kept. Returns an empty list when the input is null or empty.
        /// </summary>
        public static List<FramingHost> GetFrameHostsFromAssemblies(List<AssemblyInstance> assemblies, Document doc, FrameAssemblyType frameAssemblyType)
        {
            List<FramingHost> frameHosts = new List<FramingHost>();

            // An exception ends the loop early, but the hosts gathered so far are still returned
            // because the list is returned after the catch.
            try
            {
                if (assemblies!=null && assemblies.Count>0)
                {
                    foreach (AssemblyInstance ass in assemblies)
                    {
                        var frameHostsOfAssemblie = GetFrameHostFromAssemblie(ass, frameAssemblyType);

                        foreach (FramingHost frameHost in frameHostsOfAssemblie)
                        {
                            // The duplicate check scans the whole result list for each candidate,
                            // so cost grows with the square of the host count.
                            if (frameHost != null
                                &&
                                !frameHosts.Any(x =>
                                    x != null && x.DirectFrameHost.Id == frameHost.DirectFrameHost.Id))
                            {
                                frameHosts.Add(frameHost);
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return frameHosts;
        }

        /// <summary>
        /// For Standard assemblies the hosts come from the stud data of the members. For any other
        /// type the single host is the assembly's main part. Returns an empty list for a null
        /// assembly, a missing main part or any exception.
        /// </summary>
        public static List<FramingHost> GetFrameHostFromAssemblie(AssemblyInstance ass, FrameAssemblyType frameAssemblyType)
        {
            try
            {
                if (ass != null)
                {
                    if (frameAssemblyType==FrameAssemblyType.Standard)
                    {
                        // Members linked to a connected wall are skipped and members without stud
                        // info are dropped. Members are deduplicated by FrameUID so each frame
                        // resolves its host once. Hosts that are null or have no frame info are
                        // dropped. Several frames on one wall can still yield repeated hosts,
                        // which GetFrameHostsFromAssemblies removes by id.
                        return ass.GetMembers()
                            .Where(x => !BeamCreator.IsLinkToConnectedWall(x))
                            .Select(StudInfo.GetStudInfoFromElement)
                            .Where(x => x != null)
                            .DistinctByExt(x => x.FrameUID)
                            .Select(x => x.GetFrameHost(ass.Document))
                            .Where(x => x != null)
                            .Where(TotalFrameUtils.HasFrameInfo).ToList();
                    }

                    Part mainPart = AssemblyPartsByConfigUtilities.GetMainPartFromAssemblie(ass);
                    if (mainPart != null)
                    {
                        return new List<FramingHost>() {new FramingHost(mainPart)};
                    }
                }
            }
            catch
            {
                // ignored
            }

            return new List<FramingHost>();
        }

        /// <summary>
        /// Returns the host stored in the stud's data, resolved in the stud's own document. Returns
        /// null for a null element, missing stud info, an unresolved host or an exception.
        /// </summary>
        public static FramingHost GetFramedHostObjectFromStud(this Element stud)
        {
            FramingHost frameHost = null;

            try
            {
                if (stud != null)
                {
                    StudInfo studInfo = StudInfo.GetStudInfoFromElement(stud);
                    FramingHost host = studInfo?.GetFrameHost(stud.Document);

                    if (host != null)
                    {
                        frameHost = host;
                    }
                }
            }
            catch
            {
                // ignored
            }

            return frameHost;
        }

        /// <summary>
        /// Finds the TotalFrame a stud belongs to among the frames on its host. Returns null if no
        /// stud info, host or frame list is found, if no frame matches, or if an exception occurs.
        /// An empty frame list also gives null through FirstOrDefault.
        /// </summary>
        public static TotalFrame GetFrameFromStud(this Element stud,
            System.Func<TotalFrame, Element, bool> belongsToFramePredicate = null)
        {
            try
            {
                if (stud != null)
                {
                    StudInfo studInfo = StudInfo.GetStudInfoFromElement(stud);

                    if (studInfo != null)
                    {
                        FramingHost host = studInfo.GetFrameHost(stud.Document);
                        if (host != null)
                        {
                            List<TotalFrame> frames = TotalFrameUtils.GetTotalFramesFromElement(host);

                            if (frames != null)
                            {
                                // With exactly one frame on the host it is returned without
                                // running the predicate, even if the stud is not listed in it.
                                if (frames.Count == 1)
                                {
                                    return frames[0];
                                }

                                if (belongsToFramePredicate == null)
                                {
                                    // The default predicate accepts a frame when any of its
                                    // segments has a beam uid equal to the stud's UniqueId. The
                                    // stud type written to the out variable is discarded.
                                    belongsToFramePredicate = (frame, element) =>
                                    {
                                        StudType studtype;
                                        return frame.FindAnySegmentByBeamUid(element.UniqueId, out studtype) != null;
                                    };
                                }

                                return frames.FirstOrDefault(x => belongsToFramePredicate.Invoke(x, stud));
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Pairs the stud's host with the single frame it belongs to, and returns null unless both
        /// are found. The stud data is read twice, once by each helper call.
        /// </summary>
        public static WallAndFrames GetFrameAndHostFromStud(this Element stud,
            System.Func<TotalFrame, Element, bool> belongsToFramePredicate = null)
        {
            WallAndFrames result = null;

            try
            {
                FramingHost frameHost = GetFramedHostObjectFromStud(stud);

                TotalFrame frame = GetFrameFromStud(stud, belongsToFramePredicate);

                if (frameHost != null && frame != null)
                {
                    result = new WallAndFrames(frameHost);
                    result.AddFrame(frame);
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Unlike GetFrameAndHostFromStud, this fills the bundle with every frame on the host
        /// through WallAndFrames.Get rather than only the stud's own frame.
        /// </summary>
        public static WallAndFrames GetAllFramesAndHostFromStud(Element stud,
            System.Func<TotalFrame, Element, bool> belongsToFramePredicate = null)
        {
            try
            {
                FramingHost frameHost = GetFramedHostObjectFromStud(stud);
                if (frameHost != null)
                {
                    return WallAndFrames.Get(frameHost);
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Resolves the stud's stored opening in the given document, not in stud.Document. Returns
        /// null if either argument is null, the stud has no data, or an exception occurs.
        /// </summary>
        public static Element GetFramedOpeningFromStud(Document doc, Element stud)
        {
            Element opening = null;

            try
            {
                if (stud != null && doc != null)
                {
                    StudInfo studInfo = StudInfo.GetStudInfoFromElement(stud);

                    if (studInfo != null)
                    {
                        opening = studInfo.GetOpening(doc);
                    }
                }
            }
            catch
            {
                // ignored
            }

            return opening;
        }

        /// <summary>
        /// Rebuilds the list so each wall host appears once, carrying frames from itself and all
        /// its parts. The first pass handles HostObject entries and the second maps Part entries to
        /// their parent. Entries of any other kind are dropped. The first pass changes the input
        /// bundles in place, so they stay changed even if a later step throws and the input list is
        /// returned.
        /// </summary>
        public static List<WallAndFrames> TakeAllFramesPartWorkaround(this List<WallAndFrames> frameHosts)
        {
            try
            {
                List<WallAndFrames> newWallAndFrames = new List<WallAndFrames>();

                foreach (WallAndFrames frameHost in frameHosts)
                {
                    //если хост является стенной то берем все фреймы из всех элементов стенной 
                    //по той причине  что при зеркалировании части фреймы копируются ТОЛЬКО  у одной из части,
                    //а не у каждой
                    // то есть не все фреймы можно доставать БЕЗ воркэраунда!
                    if (frameHost.FrameHost.DirectFrameHost is HostObject)
                    {
                        // Host frames are loaded only when the bundle has none, so existing frames
                        // are kept. Part frames are appended in every case.
                        if (!frameHost.Frames.Any())
                        {
                            frameHost.Frames =
                                TotalFrameUtils.GetTotalFramesFromElement(
                                    new FramingHost(frameHost.FrameHost.DirectFrameHost));
                        }

                        foreach (Part part in PartUtilities.GetAllParts(frameHost.FrameHost.DirectFrameHost))
                        {
                            frameHost.Frames.AddRange(
                                TotalFrameUtils.GetTotalFramesFromElement(new FramingHost(part)));
                        }

                        newWallAndFrames.Add(frameHost);
                    }
                }


                //добавляем в хост все фреймы частей отлдеьнй ветвью методом и проверкой с пердыдущим шагом
                foreach (WallAndFrames partFrameHost in frameHosts)
                {
                    if (partFrameHost.FrameHost.DirectFrameHost is Part)
                    {
                        Element partHost = PartUtilities.GetPartParent(partFrameHost.FrameHost.DirectFrameHost as Part);

                        // The lookup sees only hosts added so far: wall entries from the first
                        // pass and parents added earlier in this loop. For example, parts P1 and
                        // P2 of wall W with no W entry: P1 creates the W bundle, then P2 finds it
                        // and adds nothing.
                        var partFrameHostAlreadyClosed =
                            newWallAndFrames.Find(x => x.FrameHost.DirectFrameHost.Id == partHost.Id);

                        if (partFrameHostAlreadyClosed == null)
                        {
                            var frames =
                                TotalFrameUtils.GetTotalFramesFromElement(new FramingHost(partHost));

                            foreach (Part part in PartUtilities.GetAllParts(partFrameHost.FrameHost.ParentHost))
                            {
                                frames.AddRange(
                                    TotalFrameUtils.GetTotalFramesFromElement(new FramingHost(part)));
                            }

                            WallAndFrames wallAndFrame =
                                new WallAndFrames(new FramingHost(partHost)) {Frames = frames};

                            newWallAndFrames.Add(wallAndFrame);
                        }
                    }
                }

                // Reached only when both passes finish. Otherwise the catch falls through and the
                // original list is returned.
                frameHosts = newWallAndFrames;
            }
            catch
            {
                // ignored
            }

            return frameHosts;
        }

        /// <summary>
        /// Does the same work as GetFrameAndHostFromStud with the default predicate, but has no
        /// try/catch. Exceptions from the WallAndFrames constructor or AddFrame reach the caller.
        /// </summary>
        public static WallAndFrames GetSingleWallAndFrameFromStud(FamilyInstance selectedStud)
        {
            WallAndFrames wallAndFrames = null;

            FramingHost frameHost = GetFramedHostObjectFromStud(selectedStud);

            TotalFrame frame = GetFrameFromStud(selectedStud);

            if (frameHost != null && frame != null)
            {
                wallAndFrames = new WallAndFrames(frameHost);

                wallAndFrames.AddFrame(frame);
            }

            return wallAndFrames;
        }
    }
}
