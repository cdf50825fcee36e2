/*
 * Repairs a host's framing data after the host and its framing have been copied, so that stored
 * UIDs and curve positions name the copies rather than the originals. The entry points build a
 * list of candidate elements in one of three ways: an expanded bounding-box search, a list from
 * the caller, or that list plus openings matched by shape. Each candidate is wrapped once with the
 * stud and opening data persisted on it. Then, for each frame stored on the host, segment, opening
 * and beam UIDs are rewritten, profile curves are moved by one transform from the original host to
 * the new one, and the frame is persisted back on the host. Exceptions are swallowed at each
 * level, so a failing step keeps whatever was already written.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Serialization;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.UI;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame
{
    /// <summary>
    /// Only PromptToSelectAndFix is an instance member; the static helpers hold no state between
    /// calls.
    /// </summary>
    public class FrameCopyMapper
    {
        public FrameCopyMapper()
        {
        }

        /// <summary>
        /// Collects everything inside the host's bounding box after Expand3(5) enlarges it, so
        /// framing lying on or just past the host's faces is included, then hands the list to the
        /// list overload. A null host does nothing.
        /// </summary>
        private static void FixFramesInSelectedFrameHost(FramingHost frameHost)
        {
            try
            {
                if (frameHost != null)
                {
                    // Passing null asks for the model bounding box instead of one tied to a view.
                    BoundingBoxXYZ bbox = frameHost.DirectFrameHost.GetBoundingBox(null);
                    bbox.Expand3(5);

                    List<Element> beamsNear = frameHost.Document.GetElementsByBoundingBoxXYZ(bbox);
                    FixFramesInSelectedFrameHost(frameHost, beamsNear);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The wrapped data is built once and shared by every frame on the host, so a change made
        /// while fixing one frame, such as a rewritten StudUid, is what the next frame sees.
        /// </summary>
        public static void FixFramesInSelectedFrameHost(FramingHost frameHost, List<Element> beamsNear)
        {
            //get beams info with framing structure info
            List<BeamAndStudInfo> beamsStudInfo = beamsNear.Select(x => new BeamAndStudInfo()
                    {
                        Beam = x,
                        PersistedStudInfo = StudInfo.GetStudInfoFromElement(x),
                        PersisteOpeningInfo = FrameOpeningidentityInfo.GetStudInfoFromElement(x)
                    }).ToList();

            // last found transform used for remapping, 
            // it would be same for all frames but we have to find first correct one
            Transform transformFromOriginalWall = null;

            //get frame informations
            List<TotalFrame> totalFrames = TotalFrameUtils.GetTotalFramesFromElement(frameHost);
            foreach (TotalFrame frame in totalFrames)
            {
                // The transform is looked up per frame until one is found, then reused. For frames
                // A, B, C where A's original host cannot be resolved but B's can, A is fixed with
                // null (its curves stay as they are) and B and C use B's transform.
                if (transformFromOriginalWall == null)
                {
                    transformFromOriginalWall = GetTransformFormOriginalToNewHost(frameHost, frame);
                }
                FixFramesInSelectedFrameHost(frameHost, frame, beamsStudInfo, transformFromOriginalWall);
            }
        }

        /// <summary>
        /// Resolves the host the frame was stored on through its CommonWallFrameInfo and asks
        /// ProfileComparer for the transform from that host's profile to the new host's. It returns
        /// null if the original host is gone or any step throws.
        /// </summary>
        private static Transform GetTransformFormOriginalToNewHost(FramingHost newHost, TotalFrame frame)
        {
            Transform transformFromOriginalWall = null;
            try
            {
                FramingHost originalHost = frame.CommonWallFrameInfo.GetFrameHost(newHost.Document);

                if (originalHost != null)
                {
                    transformFromOriginalWall = ProfileComparer.GetFromToTransform(
                            new ProfileComparerData(originalHost),
                            new ProfileComparerData(newHost));
                }
            }
            catch
            {
            }
            return transformFromOriginalWall;
        }

        /// <summary>
        /// Used when openings are paired by shape. Destination openings that match a source opening
        /// receive its identity data and join the candidates before the persisted data is read, so
        /// they take part in the UID rewrite. After the frame fix, RemapOpeningElements runs once
        /// more over the same list.
        /// </summary>
        public static void FixFramesInSelectedFrameHost(FramingHost frameHost, TotalFrame frame, List<Element> beamsNear, Transform transformFromOriginalWall, ProfileComparerData sourceData, ProfileComparerData destinationData)
        {
            List<Element> remappedOpenings = RemapOpeningElements(sourceData, destinationData);
            
            List<Element> allBeams = new List<Element>();
            allBeams.AddRange(beamsNear);
            allBeams.AddRange(remappedOpenings);

            //get beams info with framing structure info
            List<BeamAndStudInfo> beamsStudInfo = allBeams.Select(x => new BeamAndStudInfo()
            {
                Beam = x,
                PersistedStudInfo = StudInfo.GetStudInfoFromElement(x),
                PersisteOpeningInfo =  FrameOpeningidentityInfo.GetStudInfoFromElement(x)
            }).ToList();

            FixFramesInSelectedFrameHost(frameHost, frame, beamsStudInfo, transformFromOriginalWall);

            RemapOpeningElements(beamsStudInfo);
        }

        /// <summary>
        /// Order matters here. Segment and opening UIDs are matched while the copies' persisted
        /// StudUid still holds the original's id. RemapFramingBeams then overwrites those StudUids
        /// with the copies' own ids, after which the copies no longer match the original UID.
        /// </summary>
        private static void FixFramesInSelectedFrameHost(FramingHost frameHost, TotalFrame frame, List<BeamAndStudInfo> beamsAndStudInfo, Transform transformFromOriginalWall)
        {
            try
            {
                // Points the frame at the new host before PersistOn at the end writes it there.
                frame.CommonWallFrameInfo.WallUID = frameHost.UniqueId;

                foreach (LineBeamAndSegmentUID seg in frame.FindPropertiesOfType<LineBeamAndSegmentUID>())
                {
                    // An element counts as a copy when its persisted StudUid equals the segment's
                    // beam UID but its own UniqueId differs. If beam A is copied to B, B's StudUid
                    // is 'A', so a segment holding 'A' becomes 'B'. The original is skipped, blank
                    // StudUids never match, and with several matches the last one wins.
                    List<BeamAndStudInfo> nearestBeams = beamsAndStudInfo.FindAll(x => x.PersistedStudInfo != null && !string.IsNullOrWhiteSpace(x.PersistedStudInfo.StudUid) && x.PersistedStudInfo.StudUid == seg.SegmentBeamUID && x.Beam.UniqueId != seg.SegmentBeamUID);
                    foreach (BeamAndStudInfo beamFit in nearestBeams)
                    {
                        seg.SegmentBeamUID = beamFit.Beam.UniqueId;
                    }
                }
                
                foreach (FrameOpeningInfo seg in frame.FindPropertiesOfType<FrameOpeningInfo>())
                {
                    // Matches on the persisted OpeningUID and, unlike the segment match, does not
                    // skip an element whose own id already equals the UID; with several matches
                    // the last one in list order is kept.
                    List<BeamAndStudInfo> nearestBeams = beamsAndStudInfo.FindAll(x => x.PersisteOpeningInfo != null && !string.IsNullOrWhiteSpace(x.PersisteOpeningInfo.OpeningUID) && x.PersisteOpeningInfo.OpeningUID == seg.OpeningUID);
                    foreach (BeamAndStudInfo beamFit in nearestBeams)
                    {
                        seg.OpeningUID = beamFit.Beam.UniqueId;
                    }
                }

                // Studs and openings get element-based opening UIDs, persisted on their elements,
                // before the beam remap runs.
                RemapOpeningElements(beamsAndStudInfo);
                RemapFramingBeams(frame, frameHost, beamsAndStudInfo);

                RemapProfileCurves(frameHost.Document, frame, transformFromOriginalWall);
                // A separate catch ensures a failure here still lets the frame be persisted below,
                // though openings after the failing one keep their old location.
                try
                {
                    foreach (FrameOpening opening in frame.FrameOpenings)
                    {
                        Autodesk.Revit.DB.XYZ locationPointActual = opening.OpeningInfo.GetOpening(frameHost.Document).GetLocationPointPoint();
                        if (locationPointActual != null)
                        {
                            opening.OpeningInfo.LocationPoint = new ZenveFen.Revit.Extentions.Serialization.XYZ(locationPointActual);
                        }
                    }                 
                }
                catch
                {
                }
                // Writes the modified frame onto the host in its main layer; the UID and curve
                // changes above were made only on the in-memory frame.
                frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Remaps opening uid after copy/paste on openings.
        /// </summary>
        /// <param name="beamsAndStudInfo"></param>
        private static void RemapOpeningElements(List<BeamAndStudInfo> beamsAndStudInfo)
        {
            // we have to do by Opening because hybrid copy duplicites openings
            List<BeamAndStudInfo> allOriginalOpennings = beamsAndStudInfo.FindAll(x => x.PersisteOpeningInfo != null && !string.IsNullOrWhiteSpace(x.PersisteOpeningInfo.OpeningUID));
            // Suppose an original opening O and its copy P both persist OpeningUID 'O'. Processing
            // P moves studs holding 'O' to 'P' and then sets P's own data to 'P'. The opening's
            // own UID is changed only after its studs, because the stud match reads it.
            foreach (BeamAndStudInfo op in allOriginalOpennings)
            {
                List<BeamAndStudInfo> relatedToOpening = beamsAndStudInfo.FindAll(x => x.PersistedStudInfo != null && x.PersistedStudInfo.OpeningUID == op.PersisteOpeningInfo.OpeningUID);
                relatedToOpening.ForEach(x =>
                {
                    x.PersistedStudInfo.OpeningUID = op.Beam.UniqueId;
                    x.PersistedStudInfo.PersistOn(x.Beam);
                }
                );
                
                op.PersisteOpeningInfo.OpeningUID = op.Beam.UniqueId;
                op.PersisteOpeningInfo.PersistOn(op.Beam);
            }
        }

        /// <summary>
        /// Pairs each destination opening that still exists with the first source opening that
        /// IsEqual reports as matching, once both are brought to zero by their TransformToZero. It
        /// copies the source's persisted opening data onto the destination element and returns the
        /// paired destinations. Unpaired openings are left out, and an exception stops the loop but
        /// keeps the pairs found so far.
        /// </summary>
        private static List<Element> RemapOpeningElements(ProfileComparerData sourceData, ProfileComparerData destinationData)
        {
            List<Element> matchedOpenings = new List<Element>();
            try
            {
                foreach (OpeningComparerData destOpeningData in destinationData.OpeningsData)
                {
                    Element destOpeningInHost = CollectorUtils.GetElement(destinationData.Host.Document, destOpeningData.OpeningId);
                    if (destOpeningInHost != null)
                    {
                        OpeningComparerData sourceOpeningData = sourceData.OpeningsData.Find((x) => x.IsEqual(destOpeningData, sourceData.TransformToZero, destinationData.TransformToZero));
                        if (sourceOpeningData != null)
                        { 
                            Element sourceOpeningInOriginalHost = CollectorUtils.GetElement(destinationData.Host.Document, sourceOpeningData.OpeningId);
                            if (sourceOpeningInOriginalHost != null)
                            {
                                //FrameOpeningidentityInfo.GetStudInfoFromElement - data with UID in original host.
                                FrameOpeningidentityInfo.GetStudInfoFromElement(sourceOpeningInOriginalHost).PersistOn(destOpeningInHost);
                                matchedOpenings.Add(destOpeningInHost);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return matchedOpenings;
        }

        /// <summary>
        /// Fixes positions of profile curve. Profile curve (eg. Frame.StuddingLayout.Profiles.MainWall) is stored in frame entity as coordinate system relative 
        /// to coordinate system of host wall. Therefore if the frame is copied to other wall there is problem with original profile curves.
        /// This method remap original coordinate system (profile curve) to new host wall position (using transform created in ProfileComparer).
        /// </summary>
        /// <param name="doc">current document</param>
        /// <param name="frame">frame</param>
        /// <param name="transformFromOriginalWall">transform from original host wall to new host wall</param>
        private static void RemapProfileCurves(Document doc, TotalFrame frame, Transform transformFromOriginalWall)
        {
            try
            {
                if (transformFromOriginalWall != null)
                {
                    List<ProfileCurve> allCurvesInFrame = frame.FindPropertiesOfType<ProfileCurve>();
                    foreach (ProfileCurve profCurve in allCurvesInFrame)
                    {
                        Curve curveInFrame = profCurve.GetCurve();
                        // CopyFrameFixedThis marks a curve as already moved, so fixing the same
                        // frame again does not transform it twice; the flag is set only after the
                        // new curve is stored.
                        if (curveInFrame != null && profCurve.CopyFrameFixedThis == false)
                        {
                            Curve newTransformedCurve = curveInFrame.CreateTransformed(transformFromOriginalWall);
                            profCurve.SetCurve(newTransformedCurve);
                            profCurve.CopyFrameFixedThis = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Remaps framing beam data duplicated Uids and framed host in framing beam data.
        /// </summary>
        /// <param name="frame">frame</param>
        /// <param name="frameHost">frame.FramingHost which was changed</param>
        /// <param name="beamsAndStudInfo">all beams with loaded framing stud data</param>
        private static void RemapFramingBeams(TotalFrame frame, FramingHost frameHost, List<BeamAndStudInfo> beamsAndStudInfo)
        {
            // Uses the same copy test as the segment match but rewrites both sides: the copy's
            // StudUid becomes its own UniqueId, its FrameUID becomes the new host, the frame's
            // FramingBeam takes the copy's id, and the stud data is persisted on the beam straight
            // away.
            foreach (FramingBeam fb in frame.FindPropertiesOfType<FramingBeam>())
            {
                List<BeamAndStudInfo> nearestBeams = beamsAndStudInfo.FindAll(x => x.PersistedStudInfo != null && !string.IsNullOrWhiteSpace(x.PersistedStudInfo.StudUid) && x.PersistedStudInfo.StudUid == fb.UID && x.Beam.UniqueId != fb.UID);
                foreach (BeamAndStudInfo beamFit in nearestBeams)
                {
                    beamFit.PersistedStudInfo.StudUid = beamFit.Beam.UniqueId;
                    beamFit.PersistedStudInfo.FrameUID = frameHost.UniqueId;
                    fb.UID = beamFit.Beam.UniqueId;
                    beamFit.PersistedStudInfo.PersistOn(beamFit.Beam);
                }
            }
        }

        /// <summary>
        /// Uses the current selection or prompts with the host filter, then fixes each chosen host
        /// with its own bounding-box search; errors raised while fixing a host are caught per host.
        /// </summary>
        public void PromptToSelectAndFix(UIDocument uiDoc)
        {
            try
            {
                FramedHostObjectSelectionFilter filter = new FramedHostObjectSelectionFilter(false, null, false);
                List<Element> selected = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, filter, FramingLocalizationUtils.GetString("messageSelectFrameHostToFixCopy", ""));
                foreach (Element selectedFrameHostElement in selected)
                {
                    FixFramesInSelectedFrameHost(new FramingHost(selectedFrameHostElement));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pass-through to TotalFrameUtils; whether anything is copied is decided there.
        /// </summary>
        internal static void CopyFrameExtendedDataIfNull(FramingHost copiedFrameHost, FramingHost mainFrameHost)
        {
            TotalFrameUtils.CopyFrameExtendedDataIfNull(copiedFrameHost, mainFrameHost);
        }

        /// <summary>
        /// Pairs an element with the stud and opening data read from it once; the remap steps edit
        /// these objects and persist them explicitly. Either data field may be null when the
        /// element carries none.
        /// </summary>
        class BeamAndStudInfo
        {
            public Element Beam;
            public StudInfo PersistedStudInfo;
            public FrameOpeningidentityInfo PersisteOpeningInfo;
        }
    }
}
