/*
 * Pairs one framing host with the frames built on its layers, keeps at most one frame per layer,
 * and moves custom-boundary-layer frames to the front. The static Get methods fill an instance
 * from a host, a framing manager or a single frame, and they go through AddFrame so that duplicate
 * layers are dropped and the order is kept. The instance then answers queries over its frames:
 * their beams, the frame for a given layer, whether an element belongs to them, and which beams to
 * hide for each framing layer type. Most members swallow exceptions and return what they have
 * built so far, an empty result or null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.Search;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.CompoundStructureExtensions.Classes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Selection
{
    public class WallAndFrames
    {
        public FramingHost FrameHost;
        /// <summary>
        /// Left out when the object is XML-serialized.
        /// </summary>
        [XmlIgnore]
        public bool IsAllFramesFromHost = false;

        /// <summary>
        /// The setter keeps the given list itself rather than a copy and reorders it in place, so
        /// the caller's list ends up sorted too.
        /// </summary>
        public List<TotalFrame> Frames {
            get
            {
                return _frames;
            }
            set
            {
                _frames = value;
                SortFrames();
            }
        }

        /// <summary>
        /// Backing list shared with Frames; code that writes to it directly skips the sorting that
        /// the setter and AddFrame apply.
        /// </summary>
        public List<TotalFrame> _frames = new List<TotalFrame>();

        public WallAndFrames(HostObject frameHost)
        {
            FrameHost = new FramingHost(frameHost);
        }

        public WallAndFrames(FramingHost frameHost)
        {
            FrameHost = frameHost;
        }

        public void AddFrame(TotalFrame frame)
        {
            try
            {
                // Two frames count as the same when LayerComparer finds their layer info equal,
                // and a frame on a layer already present is ignored. On an empty list the
                // comparison never runs, so the first frame is always added.
                if (!Frames.Any(x => LayerComparer.IsEqual(x.LayerInfo, frame.LayerInfo)))
                {
                    Frames.Add(frame);
                    SortFrames();

                }
            }
            catch { }

        }

        public static WallAndFrames Get(FramingHost frameHost)
        {
            WallAndFrames wallAndFrame = new WallAndFrames(frameHost);
            // Each returned frame goes through AddFrame, so layer duplicates are dropped and the
            // result ends up sorted.
            TotalFrameUtils.GetTotalFramesFromElement(frameHost).ForEach(x =>
            {
                wallAndFrame.AddFrame(x);
            });
            return wallAndFrame;

        }

        public static WallAndFrames Get(HostObject frameHost)
        {
            WallAndFrames wallAndFrame = new WallAndFrames(frameHost);
            TotalFrameUtils.GetTotalFramesFromElement(frameHost).ForEach(x =>
            {
                wallAndFrame.AddFrame(x);
            });
            return wallAndFrame;

        }



        public static WallAndFrames Get(WallFramingManager frameManager)
        {
            // Returns null rather than an empty instance when no manager is given, so callers must
            // check the result.
            WallAndFrames wallAndFrame = null;
            if (frameManager != null)
            {
                wallAndFrame = new WallAndFrames(frameManager.FrameHost);
                wallAndFrame.AddFrame(frameManager.Frame);
            }
            return wallAndFrame;
        }


        public static WallAndFrames Get(FramingHost host, TotalFrame frame)
        {
            WallAndFrames wallAndFrame = null;
            if (host != null && frame != null)
            {
                wallAndFrame = new WallAndFrames(host);
                wallAndFrame.AddFrame(frame);
            }
            return wallAndFrame;
        }


        public List<FamilyInstance> GetAllFrameBeams(Document doc)
        {
            List<FamilyInstance> res = new List<FamilyInstance>();
            try
            {
                foreach (TotalFrame frame in Frames)
                {
                    if (frame != null)
                    {
                        // Frames are walked in sorted order, so beams from custom boundary layer
                        // frames come first; an exception stops the walk and returns the beams
                        // gathered so far.
                        res.AddRange(frame.GetAllFrameBeams(doc, true));
                    }
                }

            }
            catch { }
            return res;
        }
        public TotalFrame GetLayerFrame(Document doc, CompoundStructureLayerInfo csl)
        {
            try
            {
                if (Frames != null && Frames.Count > 0)
                {
                    // Only the first frame whose layer info matches the given layer is returned;
                    // no match or an exception gives null.
                    return Frames.FirstOrDefault(x => LayerComparer.IsEqual( doc, x.LayerInfo, csl));
                }
            }
            catch { }
            return null;
        }

        public Dictionary<FrameLayerType, List<Element>> GetElementsToHide()
        {
            Dictionary<FrameLayerType, List<Element>> elementsWithTheirLayerIndex = new Dictionary<FrameLayerType, List<Element>>();
            try
            {
                HostObjAttributes type = FrameHost.ParentHost.GetHostObjectType();


                var layerInfo = HostObjectAttrbutesAndLayerInfo.GetLinkInfo(type);
                if (layerInfo != null)
                {
                    layerInfo.Update(type, null, null, null, null);

                    for (int i = 0; i < layerInfo.LayerInfo.Count; i++)
                    {
                        var wallLayer = layerInfo.LayerInfo[i];
                        var index = wallLayer.FindInType(type);
                        // Layers configured in the link info but not found in this type are
                        // skipped.
                        if (index == null)
                        {
                            continue;
                        }
                        // Only the first layer of each framing layer type creates an entry,
                        // because GetNeededLayers works on the whole layer list for that type at
                        // once.
                        if (!elementsWithTheirLayerIndex.ContainsKey(wallLayer.FramingLayerType))
                        {
                            elementsWithTheirLayerIndex.Add(wallLayer.FramingLayerType, GetNeededLayers(wallLayer.FramingLayerType, layerInfo.LayerInfo, type));
                        }
                    }
                }
            }
            catch { }
            return elementsWithTheirLayerIndex;
        }

        /// <summary>
        /// Collects the beams to hide for one framing layer type. The first pass fills toRemove
        /// with the layers left out of the result: up to two layers of this type, plus the
        /// neighbouring layers that the flags reach. The second pass gathers beams from the frames
        /// of every other layer.
        /// </summary>
        private List<Element> GetNeededLayers(FrameLayerType frameLayerType, List<HostObjectLayerConfigVM> list, HostObjAttributes hostType)
        {
            List<Element> elements = new List<Element>();
            List<CompoundStructureLayerInfo> toRemove = new List<CompoundStructureLayerInfo>();

            try
            {
                // These flags record whether this type has a layer where IsExteriorFromCore is
                // false or one where it is true; they decide which other layers are left out along
                // with it.
                bool containsExterior = list.Any(x => x.FramingLayerType == frameLayerType && !x.IsExteriorFromCore);
                bool containsCore = list.Any(x => x.FramingLayerType == frameLayerType && x.IsExteriorFromCore);
                bool isRemovingExterior = false;
                bool isRemovingCore = false;
                int i = 0;
                // For example, take layer A of this type (IsExteriorFromCore false), then B
                // (false), C in the core boundary, and D (true). A sets the exterior flag, B and C
                // are left out, and D is kept because no core flag was set, so only D's frame
                // beams are returned.
                foreach (HostObjectLayerConfigVM csl in list)
                {
                    var layerinfo = csl.FindInType(hostType);
                    if (csl.FramingLayerType == frameLayerType)
                    {
                        i++;
                        toRemove.Add(layerinfo);
                        if (containsExterior && !csl.IsExteriorFromCore)
                        {
                            isRemovingExterior = true;
                        }
                        if (containsCore && csl.IsExteriorFromCore)
                        {
                            isRemovingCore = true;
                        }
                        // Scanning stops at the second layer of this type, so later layers stay
                        // out of toRemove and their beams are returned.
                        if (i == 2)
                        {
                            break;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    if (!csl.IsExteriorFromCore && isRemovingExterior)
                    {
                        toRemove.Add(layerinfo);
                        continue;
                    }
                    // A core boundary layer met before the scan stops is always left out, and
                    // after it the layers where IsExteriorFromCore is true are also left out, but
                    // only if this type has such a layer.
                    if (csl.IsInCoreBoundary)
                    {
                        toRemove.Add(layerinfo);
                        if (containsCore)
                        {
                            isRemovingCore = true;
                        }
                        continue;
                    }
                    if (csl.IsExteriorFromCore && isRemovingCore)
                    {
                        toRemove.Add(layerinfo);
                        continue;
                    }

                }
                foreach (HostObjectLayerConfigVM csl in list)
                {
                    // Layers are matched against toRemove by LayerComparer rather than by
                    // reference, and a kept layer adds beams only when a frame exists for it.
                    if (!toRemove.Any(x => LayerComparer.IsEqual(FrameHost.Document, csl, x)))
                    {
                        var index = csl.FindInType(hostType);
                        var layer = Frames.Find(x => LayerComparer.IsEqual(FrameHost.Document, x.LayerInfo, index));
                        if (layer != null)
                        {
                            elements.AddRange(layer.GetAllFrameBeams(FrameHost.Document, true));
                        }
                    }
                }
            }
            catch { }
            return elements;
        }




        /// <summary>
        /// Moves every frame with the CUSTOMBOUNDARYLAYERS configuration to the front. The loop
        /// runs backwards so that RemoveAt does not shift indexes still to be visited, and it stops
        /// before index 0, which is never moved. For example, [F0, C1, F2, C3] gives configures
        /// [C3, C1] and then the list [C3, C1, F0, F2].
        /// </summary>
        public void SortFrames()
        {
            try
            {
                if (Frames != null && Frames.Count > 1)
                {
                    List<TotalFrame> configures = new List<TotalFrame>();
                    for (int i = Frames.Count - 1; i >= 1; i--)
                    {
                        if (Frames[i].GetConfigurationType() == ConfigurationType.CUSTOMBOUNDARYLAYERS)
                        {
                            configures.Add(Frames[i]);
                            Frames.RemoveAt(i);
                        }
                    }
                    if (configures.Any())
                    {
                        _frames.InsertRange(0, configures);
                    }
                }
            }
            catch { }
        }
        public static WallAndFrames GetMainFrame(FramingHost hostObject)
        {

            try
            {
                if (hostObject != null)
                {
                    TotalFrame frame = TotalFrameUtils.GetMainFrame(hostObject);
                    if (frame != null)
                    {
                        var result = new WallAndFrames(hostObject);
                        // Adds straight to the list and skips AddFrame's duplicate check and
                        // sorting, which a single frame does not need.
                        result.Frames.Add(frame);
                        return result;
                    }
                }
            }
            catch { }
            return null;
        }

        public static WallAndFrames GetWoodLogFrame(FramingHost hostObject)
        {
            try
            {
                if (hostObject != null)
                {
                    TotalFrame frame = TotalFrameUtils.GetWoodLogFrame(hostObject);
                    if (frame != null)
                    {
                        var result = new WallAndFrames(hostObject);
                        result.Frames.Add(frame);
                        return result;
                    }
                }
            }
            catch { }

            return null;
        }
        public bool ContainsElement(string uid)
        {
            // Gives false for a null or empty frame list; null frames are skipped, and the first
            // frame that holds the unique id ends the search.
            return _frames != null && _frames.Count > 0 && _frames.Any(f => f != null && f.ContainsElement(uid));
        }

    }
}
