/*
 * Adds tags and then dimensions to assembly views of framing members. When the app-domain setting
 * marks the truss tool, beams and members with zero volume are dropped first. Tags are created
 * only in section views, with one tagger per view and an optional progress message for each. A
 * single dimension manager then handles all views. Any exception stops the rest of the work
 * without being reported.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Tag;
using ZenveFen.Revit.FramingExtensions4D.Classes.Dimensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Utilities.AppDomainUtils;
using System;
using System.Linq;
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Views.Dimensions
{
    public static class ViewDimensionsUpdater
    {
        public static void CreateViewDimensions<T,Y>(List<Y> allBeams, List<Element> assemblyMembers,
            DefaultWorkShopmanager conf, List<T> allViews, Document doc, List<WallAndFrames> hostWithFrames)
            where T : View
            where Y : Element
        {
            try
            {
                // The setting defaults to "false", and only the exact string "true" turns the
                // volume filtering on.
                if (ConfigAppDomain.GetValue("IsTrussTool","false")=="true")
                {
                    //Filter out wrong elements
                    allBeams = allBeams.Where(VolumeUtils.IsNonZeroVolume).ToList();
                    assemblyMembers = assemblyMembers.Where(VolumeUtils.IsNonZeroVolume).ToList();
                }

                AssemblyViewConfig assViewConfig = conf.AssemblyViewsConfig;


                // Only section-type views are tagged, but the dimension step below still receives
                // the full allViews list.
                var viewSections = allViews.FindAll(x => AssemblyViewTypeUtiltes.IsSectionView(
                    AssemblyViewConfigItem.GetViewType(x)));

                int i = 1;
                foreach (var v in viewSections)
                {
                    // The counter advances only while the progress bar is shown. With three
                    // section views, the message receives 1, 2 and 3, each with a count of 3.
                    if (Ac.ProgressBar.Progress.IsShown)
                        Ac.ProgressBar.Progress.SetComment(
                            string.Format(Ac.Mui.Localization.GetString("globalMessageCreatingOneOfManyTags"), i++,
                                viewSections.Count));

                    //Create tags
                    TagOnlyCurrentLayerElements tagger = new TagOnlyCurrentLayerElements(hostWithFrames, assViewConfig, v);
                    tagger.CreateTagsByViewConfig(v, allBeams, assemblyMembers);

                }
                //Create dimensions
                FramingAssemblyDimensionManager<T> dimmanager = new FramingAssemblyDimensionManager<T>(
                    new UIDocument(doc), allViews, assemblyMembers, conf.AssemblyViewsConfig);

                // Dimensions are created only after every view has been tagged. They use the
                // possibly filtered assemblyMembers, but not allBeams.
                dimmanager.CreateDimensions();
            }
            catch
            {
            }
        }
    }
}
