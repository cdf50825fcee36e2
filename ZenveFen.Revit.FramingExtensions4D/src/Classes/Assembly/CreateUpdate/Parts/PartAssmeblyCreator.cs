/*
 * Creates framed-part assemblies from framed parts that are either selected or picked at a prompt,
 * sorted by level and id. The base FrameAssemblyCreator drives the creation, and the overrides
 * here change its hooks: any non-null host is valid, and the host element itself becomes a member.
 * Views are created only when the host has frames, and the part-creation hooks do nothing. The
 * static GetPartAssemblyPartsFromPartHost is shared with PartAssemblyUpdater, so creation and
 * update pick the same extra parts: parts of other split-enabled layers whose solid overlaps the
 * host part enough.
 */
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Forms;
using Ac.ProgressBar;
using ZenveFen.GeometryAnalyzer;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;

using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts
{
    public class PartAssmeblyCreator:FrameAssemblyCreator
    {
        private readonly UIApplication _uiApp;
        private FrameAssemblyConfigurationSystem _assemblyConfigurationSystem; 

        public PartAssmeblyCreator(UIApplication uiApp):base(uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// The work is delegated to a new creator instance and its result is returned. If anything
        /// throws, the result is Succeeded; the finally block always hides the progress window and
        /// shows any logged errors.
        /// </summary>
        public Result CreatePartAssembly()
        {
            var ret = Result.Succeeded;
            try
            {
                var framedParts = FramedHostObjectSelectionManager.GetSelectedOrPromptForFamedParts(_uiApp.ActiveUIDocument, FramingLocalizationUtils.GetString("messageSelectPartFrameForAssembly"));
                framedParts = SortUtilities.SortByLevelAndId(framedParts);
                SelectionUtils.ClearSelection(_uiApp.ActiveUIDocument);

                return (new PartAssmeblyCreator(_uiApp).CreateAssembly(framedParts));
            }
            catch
            {
                 // ignore
            }
            finally
            {
                if(Progress.IsShown)
                    Progress.Hide();
                Forms.AssemblyErrorReport.AssemblyErrorLoger.ShowReportIfHasAnyItems();
            }

            return (ret);
        }

        protected override bool CreateViewsOnlyIfLayerFramesExists(WallAndFrames frameHost)
        {
           // Views are created only when the host carries at least one frame.
           return frameHost.Frames.Count > 0 ;
        }

        protected override List<Element> GetMembersForCreateAssembly(WallAndFrames frameHost)
        {
            var ret = base.GetMembersForCreateAssembly(frameHost);
            // Adds the framed part itself to the members gathered by the base class.
            ret.Add(frameHost.FrameHost.DirectFrameHost);
            return ret;
        }
       

        protected override bool IsValidForAssemblyCreation(WallAndFrames frameHost)
        {
            return frameHost != null;
        }
        protected override void PostAssemblyCreationCreateAddParts(WallAndFrames frameHost, AssemblyInstance assembly, AssemblyViewConfig assemblyConfig)
        {
            

           //updated in assembly updater
            
        }
        protected override void CreateAddParts(WallAndFrames layerFrames, List<Element> subComponents)
        {
        }


        protected override List<Element> GetAdditionalElementsForAssembly(FramingHost frameHost)
        {
            return PartAssmeblyCreator.GetPartAssemblyPartsFromPartHost(frameHost);
        }


        /// <summary>
        /// Tags the new assembly as FramedPart, matching the data PartAssemblyUpdater writes on
        /// every update.
        /// </summary>
        protected override void SetAssemblyExtendedData(AssemblyInstance instance, DefaultWorkShopmanager conf)
        {
            
            var assemblyFrameAssemblyInfo = new FrameAssemblyInfo(conf.GetConfigurationData()) { FrameAssemblyType = FrameAssemblyType.FramedPart };
            assemblyFrameAssemblyInfo.Perist(instance); // store even if created from scratch
        }

        #region Public methods
        /// <summary>
        /// A null list gives an empty result; results from each host are joined without removing
        /// duplicates.
        /// </summary>
        public static List<Element> GetPartAssemblyPartsFromPartHost(List<FramingHost> frameHosts)
        {
            var ret = new List<Element>();
            if (frameHosts != null)
            {
               foreach (var frameHost in frameHosts)
                {
                    ret.AddRange(GetPartAssemblyPartsFromPartHost(frameHost));
                }
            }

            return ret;
        }


        /// <summary>
        /// To be applied only on part FramedPartFramingHost.
        /// </summary>
        /// <param name="frameHost"></param>
        /// <returns></returns>
        public static List<Element> GetPartAssemblyPartsFromPartHost(FramingHost frameHost)
        {          

            var ret = new List<Element>();
            var allPfLayers =AssemblyPartsByConfigUtilities.GetAllPartsWithLinkInfo(frameHost);
            // Keeps layers that allow splitting parts, and drops any layer whose parts include the
            // host part itself, since that part already belongs to this assembly.
            var partsFromOtherBuiltUpsh =allPfLayers
                                            .Where(x => x.LayerWithLinkInfo.LayerWithLinkInfo.AllowToSplitParts.Value)
                                            .Where(x => x.Parts.All(part => part.Id != frameHost.DirectFrameHost.Id))
                                            .ToList();//not in same assembly..
            var parts = partsFromOtherBuiltUpsh.SelectMany(x => x.Parts);

       

            if (parts.Any())
            {
                // Turns the host part's profile into a solid inflated to both sides of the framing
                // normal, and uses it as the search volume.
                var partProfile = PartAnalyzer.GetPartProfile(frameHost.DirectFrameHost as Part, frameHost.Fv);
                Solid partSolid = SolidUtilities.GetInflatedSolidBothSidesOfExtrusionDir(partProfile, frameHost.Fv.Normal);

                try
                {
                    // For a sloped, non-vertical normal, the solid is joined with the same profile
                    // inflated along world Z, which widens the search volume. If the union yields
                    // null or throws, the plain solid stays.
                    if (frameHost.Fv.Normal.IsSlopedButNotVertical())
                    { // also adjust normal to world Z
                        Solid frameSolidExpandBuiltUp2 = SolidUtilities.GetInflatedSolidBothSidesOfExtrusionDir(partProfile, XYZ.BasisZ);
                        var res = BooleanOperationsUtils.ExecuteBooleanOperation(partSolid, frameSolidExpandBuiltUp2, BooleanOperationsType.Union);

                        if (res != null)
                            partSolid = res;
                    }
                }
                catch
                {
                    // ignore 
                }

                foreach (var buildUp in parts)
                {
                    // Only the first solid of each candidate part is tested.
                    var ns = buildUp.GetSolids().FirstOrDefault(); 

                    try
                    {


                        var v1 = BooleanOperationsUtils.ExecuteBooleanOperation(partSolid, ns, BooleanOperationsType.Intersect);
                        // A part qualifies when its overlap lies between the configured fraction
                        // of its own volume and its full volume, and it is not built in place. For
                        // example, if the setting were 0.5, a part of 10 cubic units overlapping
                        // by 6 is included, while one overlapping by 4 is not.
                        if (v1 != null && v1.Volume.IsBetween(ns.Volume * GLOBAL_SETTINGS.PartAssemblyIncludePartFromOtherLayerIfOverlapByPercentage , ns.Volume) && !BeamCreator.IsBuildInPlace(buildUp))
                        {
                            ret.Add(buildUp);
                        }
                    }
                    catch
                    {
                        // ignore
                        // Boolean operation fails if buildups have 0 volume etc
                    }
                }
            }

            return ret;

        }
        #endregion
    }
}
