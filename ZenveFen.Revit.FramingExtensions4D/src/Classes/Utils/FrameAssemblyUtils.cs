/*
 * Finds the Revit assembly that holds a frame's beams and, given an assembly, the host elements
 * behind it. GetAssemblyInstanceFromFrame tries each frame in order and returns the first assembly
 * it finds. A failure inside one frame is swallowed and the next frame is tried.
 * GetFrameHostFromAssemblyMembers passes the assembly's members to
 * GLOBAL_STATE.GetFrameHostFromElements.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Cache;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils {
    public static class FrameAssemblyUtils {
        public static AssemblyInstance GetAssemblyInstanceFromFrame(List<TotalFrame> layerFrames, Document doc) {
            AssemblyInstance result = null;

            try {
                foreach (var frame in layerFrames) {
                    try {
                        // Side segment beams come first, and beams for which
                        // BeamCreator.IsLinkToConnectedWall is true are dropped. All frame beams
                        // are used only if none are left.
                        var beams = frame.GetAllSideSegmentsBeams(doc).Where(x => !BeamCreator.IsLinkToConnectedWall(x)).ToList();
                        if(beams.Count == 0) {
                            beams = frame.GetAllFrameBeams(doc, true);
                        }

                        if(beams != null && beams.Count > 0) {
                            // When no beam belongs to an assembly, First throws, and the inner
                            // catch then moves on to the next frame.
                            var beam = beams.First(x => x.AssemblyInstanceId != ElementId.InvalidElementId &&
                                !BeamCreator.IsLinkToConnectedWall(x));

                            if (beam != null) {
                                result = ZenveFen.ElementUtils.CollectorUtils.GetElement(doc, beam.AssemblyInstanceId) as AssemblyInstance;

                                if (result != null) {
                                    return result;
                                }
                            }
                        }
                    } catch {
                        //ignore 
                    }
                }
            } catch {
                //ignore 
            }

            return result;
        }

        internal static List<HostObject> GetFrameHostFromAssemblyMembers(this AssemblyInstance frameAssembly) {

            try {
                if(frameAssembly != null) {
                    var members = ZenveFen.ElementUtils.AssemblyUtils.GetMembers(frameAssembly);
                    return GetFrameHostFromMembers(members);
                }
            } catch {
                //ignore
            }

            return null;
        }

        internal static List<HostObject> GetFrameHostFromMembers(List<Element> members) {
            // Cast throws if any returned element is not a HostObject; when called through
            // GetFrameHostFromAssemblyMembers, that gives null.
            return GLOBAL_STATE.GetFrameHostFromElements(members).Cast<HostObject>().ToList();
        }
    }
}
