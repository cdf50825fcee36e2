/*
 * Removes the assemblies that hold the source and destination hosts before a frame copy and
 * rebuilds one assembly set afterwards through a global callback. BeforeCopyOperation must run
 * first: it records the source and destinations and the host that owns the main assembly, then
 * disassembles the other assemblies. AfterCopy is a per-destination hook that does nothing here.
 * AfterCopyOperation reads the state saved by BeforeCopyOperation and, only when a main host was
 * found, hands the hosts' frames to the callback with that host first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame {
    public class CopyFrameController {
        UIDocument                              _uiDoc                       = null;
        List<ProfileComparerData>               _destinations                = null;
        ProfileComparerData                     _source                      = null;
        /// <summary>
        /// Read from GLOBAL_STATE when the controller is constructed, so this instance keeps that
        /// delegate even if the global value is reassigned later.
        /// </summary>
        Func<List<WallAndFrames>, Result>       _createAssemblyCallback      = GLOBAL_STATE.CreateAssemblyCalback;
        /// <summary>
        /// Stays InvalidElementId unless BeforeCopyOperation finds a main assembly. While it is
        /// invalid, AfterCopyOperation creates nothing.
        /// </summary>
        ElementId                               _hostIdOfMainAssemblie       = ElementId.InvalidElementId;

        public CopyFrameController(UIDocument uiDoc) {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Exceptions inside are caught, so this always returns Succeeded and a batch copy never
        /// stops here.
        /// </summary>
        public Result BeforeCopyOperation(ProfileComparerData source, List<ProfileComparerData> destinations) {
            _source = source;
            _destinations = destinations;

            try {
                List<AssemblyInstance> assembliesFromIdenticalHosts = GetAssembliesFromIdenticalHosts(destinations);

                //  lets disassemble assemblies of source if any 
                List<AssemblyInstance> sourceAssembly = GetAssembliesFromIdenticalHosts(new List<ProfileComparerData>() { source });
                // The source's assembly joins the list so it can be disassembled like the
                // destinations' assemblies, unless it is the main one.
                assembliesFromIdenticalHosts.AddRange(sourceAssembly);
                // Only the first source assembly is checked. The lookup adds at most one entry for
                // the single source item.
                if (sourceAssembly.Any() && sourceAssembly.FirstOrDefault().IsMainAssemblieByOwningViews()) {
                    _hostIdOfMainAssemblie = sourceAssembly.FirstOrDefault().GetMainElementOfAssembly().Id;
                    // The main source assembly is taken out of the disassembly list and updated in
                    // place instead, so it stays assembled.
                    assembliesFromIdenticalHosts.RemoveAll(x => x.Id == sourceAssembly.FirstOrDefault().Id);
                    FrameAssemblyUpdater.UpdateFrameAssembly(sourceAssembly.FirstOrDefault());
                } else if (assembliesFromIdenticalHosts.Any()) {
                    // When the source has no main assembly, the main one is searched for among all
                    // the collected assemblies.
                    var mainAssemblie = assembliesFromIdenticalHosts.GetMainAssemblieByOwningViews();
                    if (mainAssemblie != null) _hostIdOfMainAssemblie = mainAssemblie.GetMainElementOfAssembly().Id;
                }

                // This runs for every collected assembly except a main source assembly removed
                // above.
                assembliesFromIdenticalHosts.ForEach(x => x.Disassemble());
            } catch { }


            return Result.Succeeded;
        }

        public Result AfterCopy(ProfileComparerData destination, Classes.DataClasses.TotalFrame frame) {
            return Result.Succeeded;
        }


        public Result AfterCopyOperation() {
            try {
                // The host id is set only when BeforeCopyOperation found a main assembly, so
                // without one no assembly callback runs.
                if (_hostIdOfMainAssemblie != ElementId.InvalidElementId) {
                    List<WallAndFrames> wallAndFramesToCreateAssemblyFrom = new List<WallAndFrames>();
                    foreach (var host in _destinations) {
                        // A host that yields no WallAndFrames is skipped rather than failing the
                        // batch.
                        WallAndFrames hostAndFrame = WallAndFrames.Get(host.Host);
                        if (hostAndFrame != null) wallAndFramesToCreateAssemblyFrom.Add(hostAndFrame);
                    }
                    WallAndFrames mainSourceWallAndFrame = WallAndFrames.Get(_source.Host);
                    if (mainSourceWallAndFrame != null) wallAndFramesToCreateAssemblyFrom.Add(mainSourceWallAndFrame);

                    if (wallAndFramesToCreateAssemblyFrom.Any()) {
                        // The progress window is hidden before the callback runs.
                        if (Ac.ProgressBar.Progress.IsShown) Ac.ProgressBar.Progress.Hide(true);
                        // This puts the main host's entry first. Example: destinations A and B
                        // with main source S give [A, B, S], which becomes [S, A, B].
                        var mainAssemblieWallStud = wallAndFramesToCreateAssemblyFrom.Find(x => x.FrameHost.ParentHost.Id == _hostIdOfMainAssemblie);
                        wallAndFramesToCreateAssemblyFrom.RemoveAll(x => x.FrameHost.ParentHost.Id == _hostIdOfMainAssemblie);
                        if (mainAssemblieWallStud != null) wallAndFramesToCreateAssemblyFrom.Insert(0, mainAssemblieWallStud);
                        _createAssemblyCallback.Invoke(wallAndFramesToCreateAssemblyFrom);
                    }
                }
            } catch { }
            return Result.Succeeded;
        }

        /// <summary>
        /// Each host gives at most one assembly: the one recorded on its direct frame host, or else
        /// one found from its frames. If an exception occurs partway, the assemblies found so far
        /// are returned.
        /// </summary>
        List<AssemblyInstance> GetAssembliesFromIdenticalHosts(List<ProfileComparerData> destinations) {
            List<AssemblyInstance> retVal = new List<AssemblyInstance>();
            try {
                foreach (ProfileComparerData profileData in destinations) {
                    FramingHost destHost = profileData.Host;
                    if (destHost.DirectFrameHost.AssemblyInstanceId != ElementId.InvalidElementId) {
                        retVal.Add(CollectorUtils.GetElement(_uiDoc.Document, destHost.DirectFrameHost.AssemblyInstanceId) as AssemblyInstance);
                    } else {
                        AssemblyInstance destAssemblie = FrameAssemblyUtils.GetAssemblyInstanceFromFrame(WallAndFrames.Get(destHost).Frames, _uiDoc.Document);
                        if (destAssemblie != null) {
                            retVal.Add(destAssemblie);
                        }
                    }
                }
            } catch { }
            return retVal;
        }
    }
}
