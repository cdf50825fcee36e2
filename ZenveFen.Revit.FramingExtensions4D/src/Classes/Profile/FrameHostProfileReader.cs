/*
 * Reads a framing host's outline profile as a Revit CurveArray, either with or without openings.
 * Both entry points dispatch the same way. Curtain walls go to the curtain-wall calculator, hosts
 * whose direct frame host is a HostObject go to BaseProfileManager, and other hosts are read from
 * the face given by GetFaceForOpeningAnalysis. To get the plain profile of that last kind, the
 * code removes doors and wall sweeps or reveals inside a SubTransaction that is rolled back, so
 * the face is read without them and the document returns to its prior state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using ZenveFen.Revit.FramingExtensions4D.Classes.CurtainWall;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.WallUtils;
using Autodesk.Revit.DB;
using static ZenveFen.ElementUtils.DocumentUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile
{
    public static class FrameHostProfileReader
    {
        public static CurveArray CalculateProfile(FramingHost hostObject, Plane currentLayerPlane = null)
        {
            if (CurtainWallAnalyzer.IsCurtainWall(hostObject))
                return CurtainWallProfileCurveModelCalculator.CalculateProfile(hostObject.ParentHost);
            
            if (hostObject.DirectFrameHost is HostObject)
            {
                // BaseProfileManager gets a test for shadow inserts, and a callback that caches
                // the opening outlines of a face under the parent's UniqueId plus
                // "OpeningsOutlines".
                Predicate<HostObject> hasInserts = x => HostUtils.GetShadowInserts(x).Any();
                Action<GeometryObject> failAction = x =>
                {
                    CacheManager.Set(hostObject.ParentHost.UniqueId + "OpeningsOutlines",
                        OpeningProfilesUtilities.GetWallOpeningsOutlines(x as Face, hostObject.ParentHost));
                };

                return BaseProfileManager.CalculateProfile(hostObject.ParentHost, hasInserts, failAction, currentLayerPlane);
            }
            // If anything fails before or around the SubTransaction, this empty array is returned.
            var resultHostProfile = new CurveArray();
            try
            {
                // The ids include inserts and merged parent hosts, but only elements in the Doors
                // category are deleted below.
                var idsToDelete = BaseProfileManager.GetHostObjectInserts(hostObject.ParentHost, true).ToList();
                idsToDelete.AddRange(hostObject.GetMergedParentHostsWithoutMainInserts());

                var subTransaction = new SubTransaction(hostObject.Document);
                // Revit allows a SubTransaction only inside an open transaction; if Start throws,
                // the outer catch returns the empty profile.
                subTransaction.Start();
                
                try
                {
                    foreach (var id in idsToDelete)
                    {
                        var elem = CollectorUtils.GetElement(hostObject.Document, id);
                        if (elem?.Category != null && elem.Category.Id.IntegerValue == ((int) BuiltInCategory.OST_Doors))
                            elem.DeleteElement();
                    }

                    WallSweepUtils.RemoveSweepsAndReveals(hostObject.ParentHost as Wall);
                    // Regenerating after the deletions makes the face reflect the removed doors
                    // and sweeps before it is read.
                    DocumentRefreshUtils.RegenerateDocument(hostObject.Document);
                    var hostFace = hostObject.GetFaceForOpeningAnalysis();
                    
                    resultHostProfile = BaseProfileManager.CalculateProfile(hostFace);
                    if (subTransaction.GetStatus() == TransactionStatus.Started)
                        subTransaction.RollBack();
                    // Regenerating again after the rollback restores geometry for later reads.
                    DocumentRefreshUtils.RegenerateDocument(hostObject.Document);
                }
                catch (Exception)
                {
                    subTransaction.RollBack();
                    DocumentRefreshUtils.RegenerateDocument(hostObject.Document);
                }
            }
            catch
            {
                // ignored
            }
            return resultHostProfile;
        }

        public static CurveArray CalculateProfileWithOpenings(FramingHost hostObject, Plane currentLayerPlane = null)
        {
            if (CurtainWallAnalyzer.IsCurtainWall(hostObject))
                return CurtainWallProfileCurveModelCalculator.CalculateProfile(hostObject.ParentHost);
            if (hostObject.DirectFrameHost is HostObject)
                return BaseProfileManager.CalculateProfileWithOpenings(hostObject.ParentHost, currentLayerPlane);
            // Unlike CalculateProfile, this path makes no temporary deletions, so the face keeps
            // its openings.
            return BaseProfileManager.CalculateProfile(hostObject.GetFaceForOpeningAnalysis());
        }
    }
}
