/*
 * Copies the framing of one host's layer onto the matching layer of another host of the same type.
 * The source frame's beams are put into a temporary group. The group is copied with a from-to
 * transform built from the two profiles. The frame data is saved on the destination, and the
 * copied beams are adjusted there. Both groups are then ungrouped, the group type is deleted,
 * parts are split and sort marks are set. A return of true means the copy was done or was
 * deliberately skipped, and false means it failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.CompoundStructureExtensions.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.IdenticalHosts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.Creation;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using View = Autodesk.Revit.DB.View;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame {
    /// <summary>
    /// Copies framing from one host to another
    /// </summary>
    public class FrameCopier {

        public FrameCopier() {
        }

        /// <summary>
        /// The source comes from a selected stud and the destination from a second host selection.
        /// The default options are used, and messages stay on.
        /// </summary>
        public Result PromptToCopyFrame(UIDocument uiDoc) {
            Result retVal = Result.Failed;

            WallAndFrames sourceWallAndFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, false);
            if (sourceWallAndFrame != null) {
                HostObject host = FramedHostObjectSelectionManager.PrompToSelectHostObject(uiDoc);
                if (CopyFrame(uiDoc, sourceWallAndFrame, CopyFrameOptions.GetDefaultOptions(uiDoc), new ProfileComparerData(sourceWallAndFrame.FrameHost), new ProfileComparerData(new FramingHost(host)))) {
                    retVal = Result.Succeeded;
                }
            }


            return retVal;
        }

        public static bool CopyFrame(UIDocument uiDoc, WallAndFrames sourceHostAndFrame, CopyFrameOptions copyOptions, ProfileComparerData sourceData, ProfileComparerData destinationData, bool showMessages = true) {
            // The source and destination hosts must share the same host object type. A missing
            // destination also returns false.
            if (destinationData == null || destinationData.Host == null || sourceHostAndFrame.FrameHost.ParentHost.GetHostObjectType().Id != destinationData.Host.ParentHost.GetHostObjectType().Id) {
                return false;
            }

            //  Check if we will use this type if can only be used by unique frame type only filtered by layers
            bool useThisTypeFilteredByLayersOnly = copyOptions.DontCopyIfIsUniqueFrame && UniqueFrameFilter.IsUniqueFrame(destinationData.Host);
            // A unique destination is skipped but still counts as success, so batch loops keep
            // going.
            if (useThisTypeFilteredByLayersOnly) {
                return true;
            }

            // Only the first frame of the source host is copied.
            TotalFrame sourceFrame = sourceHostAndFrame.Frames[0];

            //  lets get matching wall layers
            List<CompoundStructureLayerInfo> sourceLayersFromDescription = sourceHostAndFrame.FrameHost.ParentHost.GetAllLayers();
            List<CompoundStructureLayerInfo> desinationLayersFromDescription = destinationData.Host.ParentHost.GetAllLayers();

            // The source layer is the host layer that matches the frame's layer info. The
            // destination layer is then matched against that source layer, so both must be found.
            CompoundStructureLayerInfo sourceLayer = sourceLayersFromDescription.Find(x => LayerComparer.IsEqual(uiDoc.Document, sourceFrame.LayerInfo, x));
            CompoundStructureLayerInfo destinationLayer = desinationLayersFromDescription.Find(x => LayerComparer.IsEqual(uiDoc.Document, sourceLayer, x));
            if (sourceLayer == null || destinationLayer == null) {
                return false;
            }

            Curve sourceLayerCurveLTR = sourceLayer.CenterCurve.MakeCurveGoDirection(sourceFrame.CommonWallFrameInfo.FrameV.LeftToRight);
            Curve destinationLayerCurveLTR = destinationLayer.CenterCurve.MakeCurveGoDirection(destinationData.Host.Fv.LeftToRight);

            //  Lets remove the existing frame in destination layer
            bool hasExistingFrameInLayer = false;
            // With replacement on, any frame already in the destination layer is deleted, so the
            // copy always goes ahead. With replacement off, an existing frame blocks the copy.
            if (copyOptions.ReplaceExistingFrames) {
                TotalFrame existingFrame = TotalFrameUtils.GetTotalFrameFromElementSingular(destinationData.Host, destinationLayer);
                if (existingFrame != null) existingFrame.DeleteFrameFrom(destinationData.Host);
                hasExistingFrameInLayer = false;
            } else {
                hasExistingFrameInLayer = destinationData.Host.HasFrameInLayer(destinationLayer);
            }

            if (!hasExistingFrameInLayer) {
                {
                    //  gather beams from source frame
                    List<Element> newBeams = sourceFrame.GetAllFrameBeams(uiDoc.Document, true).Cast<Element>().ToList();

                    //  Gather copy tramsform
                    Transform trans = ProfileComparer.GetFromToTransform(sourceData, destinationData);

                    //  Copy to host and store it in new group

                    //  Get Ids
                    List<ElementId> ids = newBeams.Select(x => x.Id).ToList();

                    //  create a group
                    //  Regenerate
                    DocumentRefreshUtils.RegenerateDocument(uiDoc.Document);
                    // The beams are grouped so one CopyElements call moves them all with the same
                    // transform, and the copies can be found again through the copied group's
                    // members.
                    Group group = uiDoc.Document.Create.NewGroup(ids);

                    //  Copy group
                    ICollection<ElementId> copiedElements = ElementTransformUtils.CopyElements(uiDoc.Document, new List<ElementId>() { group.Id }, uiDoc.Document, trans, null);

                    //  Getgroup
                    Group copiedGroup = copiedElements.Select(x => CollectorUtils.GetElement(uiDoc.Document, x)).FirstOrDefault(x => x is Group) as Group;
                    if (copiedGroup != null) {
                        //  Regenerate
                        DocumentRefreshUtils.RegenerateWithRefreshActiveView(uiDoc);

                        // The source frame's data is saved on the destination layer first, so the
                        // frame read back on the next line describes the copied beams.
                        sourceFrame.PersistOn(destinationData.Host, destinationLayer);

                        TotalFrame createdFrame = TotalFrameUtils.GetTotalFrameFromElement(destinationData.Host, destinationLayer);

                        var frameBeams = copiedGroup.GetMemberIds();

                        //  Lets fix pierce for tophats and so on
                        FrameCopyMapper.FixFramesInSelectedFrameHost(destinationData.Host, createdFrame, frameBeams.Select(x => CollectorUtils.GetElement(uiDoc.Document, x)).ToList(), Classes.Analysis.Frame.ProfileComparison.ProfileComparer.GetFromToTransform(sourceData, destinationData), sourceData, destinationData);

                        // Both groups are ungrouped so the original and copied beams become
                        // standalone elements again. The group type is then deleted, and a failure
                        // there is ignored.
                        group.UngroupMembers();
                        copiedGroup.UngroupMembers();
                        try {
                            DocumentUtils.DeleteElement(group.GroupType);
                        } catch { }

                        PostSingleFrameSuccesfullyCopied(destinationData.Host, createdFrame);
                        // Success also needs the controller's AfterCopy hook to succeed.
                        // CopyFrameController's hook always returns Succeeded.
                        if (copyOptions.CopyController.AfterCopy(destinationData, createdFrame) == Result.Succeeded) {

                            return true;
                        }


                    }
                }
            } else {
                // When messages are shown, an occupied layer triggers a warning and false. Without
                // messages it returns true, so a batch treats the host as skipped.
                if (showMessages) MessageBoxUtilities.ShowMessage(Ac.Mui.Localization.GetString("globalMessageHostAlreadyContainsFrameInLayer"), System.Windows.Forms.MessageBoxIcon.Warning);
                else {
                    return true;
                }
            }


            return false;
        }

        //  Transform copy from source to destination
        static Transform GetCopyingTransform(Curve sourceLayerCurve, Curve destinationLayerCurve, FrameVectors sourceFrameVecctors, FrameVectors destinationFrameVectors) {
            Transform retVal = null;

            if (sourceLayerCurve != null && destinationLayerCurve != null && sourceFrameVecctors != null && destinationFrameVectors != null) {
                //  We need move transform first
                XYZ moveTransform = (destinationLayerCurve.GetEndPoint(0) - sourceLayerCurve.GetEndPoint(0));

                //  lets get rotation
                double angle = sourceFrameVecctors.Normal.AngleOnPlaneTo(destinationFrameVectors.Normal, XYZ.BasisZ);

                //  rotate around point
                Transform rot = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, sourceLayerCurve.GetEndPoint(0));

                //  this is correct transform
                retVal = Transform.CreateTranslation(moveTransform).Multiply(rot);
            }


            return retVal;
        }

        /// <summary>
        /// Each copied beam gets the host's mark as its sort mark when assemblies of the same frame
        /// type are created. Exceptions in this step are ignored, so the copy still counts as done.
        /// </summary>
        static void PostSingleFrameSuccesfullyCopied(FramingHost host, TotalFrame frame) {
            try {
                WallFramingManager.SplitPartsAndCutIfNeeded(host, frame);

                //  Fix mark if Frame Type Sort Marks are created in same assembly
                string hostMark = host.ParentHost.GetMark();
                frame?.GetAllFrameBeams(host?.Document, true).ForEach(e => e.SetFmHostSortMarkIfCreateSameAssemblies(hostMark));
            } catch { }
        }
    }
}
