/*
 * Lets the user pick a framed host object and finds every element whose profile matches it. The
 * elements are selected in the UI and all get one shared sort mark. FindWithSameProfile calls
 * GetSimmilarHosts, which calls GetIdenticalHosts. That method gets its candidates from
 * GetSameCategoryElements, which narrows the category and group scope from
 * GetSameCategoryElementss down to the picked host's type. Exceptions during collection and
 * comparison are swallowed, so callers receive whatever matches were gathered before the failure.
 */
using Autodesk.Revit.UI;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using System;
using System.Collections.Generic;
using System.Linq;


namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Frame
{
    public class FrameHostSameProfileFinder
    {
        public static Result FindWithSameProfile(UIDocument uiDoc)
        {
            Autodesk.Revit.DB.HostObject hostObject = FramedHostObjectSelectionManager.PrompToSelectHostObject(uiDoc);

            // With no host picked, the command still reports success and selects nothing.
            if (hostObject == null)
            {
                return Result.Succeeded;
            }

            // Identical-match options are used, so only exact profile matches are returned.
            List<Autodesk.Revit.DB.Element> list = GetSimmilarHosts(uiDoc, new FramingHost(hostObject), FrameHostComaringOptions.GetFindIdenticalOptions());

            list.SelectElements(uiDoc, true);

            return Result.Succeeded;
        }



        public static List<Autodesk.Revit.DB.Element> GetSimmilarHosts(UIDocument uiDoc, FramingHost host, FrameHostComaringOptions options)
        {
            List<ProfileComparerData> list = GetIdenticalHosts(uiDoc, host, options);

            // Each match is reduced to its parent host element for selection.
            return list.Select(x => x.Host.ParentHost).Cast<Autodesk.Revit.DB.Element>().ToList();
        }


        public static List<ProfileComparerData> GetIdenticalHosts(UIDocument uiDoc, FramingHost host, FrameHostComaringOptions options)
        {
            List<ProfileComparerData> list = new List<ProfileComparerData>();

            try
            {
                ProfileComparerData hostData = new ProfileComparerData(host);
                
                // The finally block below hides this display even when comparison throws, before
                // the outer catch swallows the error.
                Ac.ProgressBar.Progress.Show("Comparing..", true);

                try
                {
                    int index = 1;
                    List<Autodesk.Revit.DB.Element> sameCattehoryElements = GetSameCategoryElements(uiDoc, hostData);

                    foreach (Autodesk.Revit.DB.HostObject elem in sameCattehoryElements)
                    {
                        // The index is read before it increments, so the first pass shows "1 / N"
                        // and the last shows "N / N".
                        Ac.ProgressBar.Progress.SetStatus($"{index++} / {sameCattehoryElements.Count}");
                        ProfileComparerData elemData = new ProfileComparerData(new FramingHost(elem));

                        if (ProfileComparer.IsProfilesEqual(hostData, elemData, options))
                        {
                            list.Add(elemData);
                        }
                    }



                    // The reference match is the one whose location curve starts lowest in Z, with
                    // ties going to the smaller element id. For example, start heights 0 and 3000
                    // pick the first, and equal heights with ids 120 and 95 pick 95.
                    ProfileComparerData dd = list.OrderBy(x => CurveUtils.GetEndPoint(x.Host.ParentHost.GetLocationCurveCurve(), 0).Z).ThenBy(x => x.Host.ParentHost.Id.IntegerValue).FirstOrDefault();
                    string minIdElementMark = dd.Host.DirectFrameHost.GetMark();

                    list.ForEach(x =>
                    {
                        // Every match, including the reference itself, receives the reference's
                        // mark, so identical profiles share one sort key.
                        FramingParameterUtils.SetParameterValue(x.Host.DirectFrameHost, "FMid SortMark", minIdElementMark);
                    });
                }
                finally
                {
                    if (Ac.ProgressBar.Progress.IsShown)
                    {
                        Ac.ProgressBar.Progress.Hide(true);
                    }
                }
            }
            catch { }

            // If anything above throws, only the matches found up to that point are returned.
            return list;
        }


        private static List<Autodesk.Revit.DB.Element> GetSameCategoryElements(UIDocument uiDoc, ProfileComparerData inputHostData)
        {
            List<Autodesk.Revit.DB.Element> list = new List<Autodesk.Revit.DB.Element>();

            try
            {
                list = GetSameCategoryElementss(uiDoc, inputHostData);

                Autodesk.Revit.DB.ElementId hostTypeId = inputHostData.Host.ParentHost.GetTypeId();

                // Candidates whose type id differs from the picked host's type are dropped, so the
                // profile comparison only sees elements of the same type.
                list.RemoveAll(x => x.GetTypeId() != hostTypeId);
            }
            catch { }

            return list;
        }

        /// <summary>
        /// The candidate scope depends on the group settings, checked in order. A grouped host with
        /// the unique flag yields only itself. With the instance flag, the scope is its own group's
        /// members. With the type flag, it is the members of every group of that group type.
        /// Otherwise the whole category in the document is used.
        /// </summary>
        private static List<Autodesk.Revit.DB.Element> GetSameCategoryElementss(UIDocument uiDoc, ProfileComparerData inputHostData)
        {
            List<Autodesk.Revit.DB.Element> list = new List<Autodesk.Revit.DB.Element>() { inputHostData.Host.ParentHost };
            try
            {
                if (inputHostData.IsInGroup())
                {
                    if (GLOBAL_SETTINGS.AllHostAreUniqueInGroup || GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity || GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity)
                    {
                        if (GLOBAL_SETTINGS.AllHostAreUniqueInGroup)
                        {
                            return list;
                        }

                        if (GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity)
                        {
                            Autodesk.Revit.DB.Group group = CollectorUtils.GetElement(inputHostData.Host.Document, inputHostData.Host.ParentHost.GroupId) as Autodesk.Revit.DB.Group;
                            // Members without a category are skipped before the category ids are
                            // compared.
                            list = group.GetGroupElements().Where(x => x.Category != null && x.Category.Id == inputHostData.Host.ParentHost.Category.Id).ToList();
                            return list;
                        }

                        if (GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity)
                        {
                            Autodesk.Revit.DB.Group group = CollectorUtils.GetElement(inputHostData.Host.Document, inputHostData.Host.ParentHost.GroupId) as Autodesk.Revit.DB.Group;
                            list = group.GroupType.Groups.GetGroupsElements().Where(x => x.Category != null && x.Category.Id == inputHostData.Host.ParentHost.Category.Id).ToList();
                            return list;
                        }
                    }
                }

                list = uiDoc.Document.GetElementsOfCategory(inputHostData.Host.ParentHost.Category, null);
                if (GLOBAL_SETTINGS.AllHostAreUniqueInGroup || GLOBAL_SETTINGS.ModelGroupInstanceAffectFrameHostIdentity || GLOBAL_SETTINGS.ModelGroupTypeAffectFrameHostIdentity)
                {
                    // When any group setting is on, grouped elements are excluded from the
                    // document-wide scope, so they are only compared within their group scope.
                    list.RemoveAll(x => x.GroupId != Autodesk.Revit.DB.ElementId.InvalidElementId);
                }
            }
            catch { }

            return list;
        }
    }
}
