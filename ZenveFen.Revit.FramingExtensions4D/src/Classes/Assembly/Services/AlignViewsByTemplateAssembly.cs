/*
 * Moves each view of an assembly along its view direction. The aim is that its offset from the
 * assembly's location point matches the matching view of a template assembly. The template is
 * reached through the first sheet-type config item whose template sheet resolves and belongs to an
 * assembly. Views are processed as section B, then section A, then plan. For each one the plane
 * separation and side are compared, and the view's first viewer element is moved by a signed
 * correction. Every exception is swallowed, so a failure can leave some views moved and others
 * not.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Utils;
using ZenveFen.Utilities;
using Ac.Mui;
using ZenveFen.Revit.FramingExtensions4D.Classes.XmlConfigurations;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services
{
    public class AlignViewsByTemplateAssembly
    {
        /// <summary>
        /// Returns quietly, with nothing moved, when no template sheet or template assembly is
        /// found.
        /// </summary>
        public void Align(List<View> assViews, DefaultWorkShopmanager dConfig, AssemblyInstance currentAssembly)
        {
            var doc = currentAssembly.Document;
            try
            {
                AssemblyInstanceViews currentAssemblyViews = new AssemblyInstanceViews(assViews);
                var orderedViews = currentAssemblyViews.ViewSectionB // elev b
                                 .Concat(currentAssemblyViews.ViewSectionA)   // elev a
                                 .Concat(currentAssemblyViews.ElevationPlan); // plan


                //get from template
                ViewSheet vs = null;

                // The first sheet config item with a view template whose GetSheetTemplate returns
                // a sheet wins; later items are not checked.
                foreach (AssemblyViewConfigItem singleConfig in dConfig.AssemblyViewsConfig.AssemblyViewConfigItems.Where(x => x is AssemblyViewSheetConfigItem))
                {
                    if (singleConfig.ViewTemplate != null)
                    {
                        vs = SheetTemplateDecorator.GetSheetTemplate(singleConfig, doc);
                        if (vs != null)
                        {
                            break;
                        }
                    }
                }





                if (vs != null)
                {
                    var tempalteAssembly = vs.GetAssemblyFromElement();
                    if (tempalteAssembly != null)
                    {

                        //get xyz
                        XYZ templateAssPoint = tempalteAssembly.GetLocationPointPoint();
                        XYZ currentAssPoint = currentAssembly.GetLocationPointPoint();
                        var tempasemblyViews = tempalteAssembly.GetAllAssemblyViews();


                        foreach (var view in orderedViews)
                        { //match both views and move them


                            // Views are matched through UniqueComparer.IsEqual; a view with no
                            // template counterpart is left where it is.
                            View viewToSearch = tempasemblyViews.Find(x => UniqueComparer.IsEqual(x, view));
                            if (viewToSearch != null)
                            {
                                //plane
                                Plane tempPlane = viewToSearch.ViewDirection.NewPlane(templateAssPoint);//t=v
                                // Both planes are normal to the view direction. One passes through
                                // the assembly point and the other through the view origin, and
                                // their separation is used as a magnitude.
                                Plane tempPlane2 = viewToSearch.ViewDirection.NewPlane(viewToSearch.Origin);//t=v
                                double centerDistanceV = tempPlane.GetDistanceBetweenPlanes(tempPlane2);

                                Plane currentPlane = view.ViewDirection.NewPlane(currentAssPoint);//currentt=currentv

                                Plane currentPlane2 = view.ViewDirection.NewPlane(view.Origin);//currentt=currentv
                                // The same separation is measured for the current view against the
                                // current assembly's location point.
                                double centerDistanceV2 = currentPlane.GetDistanceBetweenPlanes(currentPlane2);

                                // The side is tracked separately: true when the vector from the
                                // assembly plane to the view plane points along the view
                                // direction.
                                bool plane1Same = viewToSearch.ViewDirection.IsVectorsEqual(tempPlane.GetVectorBetweenPlanes(tempPlane2));//t=v
                                // The OrZero variant counts a current view whose plane passes
                                // through the assembly point as lying on the direction side.
                                bool plane2Same = view.ViewDirection.IsVectorsEqualOrZero(currentPlane.GetVectorBetweenPlanes(currentPlane2));//cur

                                // A view moves only when its side or its distance differs from the
                                // template's.
                                if (plane1Same != plane2Same || !DoubleUtilities.IsDoublesEqual(centerDistanceV, centerDistanceV2))
                                {
                                    double correction = 0.0;
                                    XYZ viewdirection = view.ViewDirection;
                                    // Example: template on the direction side at 5, current on the
                                    // direction side at 3, so correction = 2 and 3 + 2 = 5. If the
                                    // template were on the other side instead, correction = -(5 +
                                    // 3) = -8 and the view ends at -5.
                                    if (plane2Same)
                                    {
                                        if (plane1Same)
                                        {
                                            correction = centerDistanceV - centerDistanceV2;
                                        }
                                        else
                                        {
                                            correction = -(centerDistanceV + centerDistanceV2);
                                        }
                                    }
                                    else
                                    {
                                        // The current view is on the opposite side, so the move
                                        // runs along the negated direction. Example: current at -3
                                        // with the template at +5 gives correction = -8, and
                                        // moving -8 along the negated direction yields -3 + 8 = 5.
                                        viewdirection = view.ViewDirection.Negate();
                                        if (plane1Same)
                                        {
                                            correction = -(centerDistanceV + centerDistanceV2);
                                        }
                                        else
                                        {
                                            correction = centerDistanceV - centerDistanceV2;
                                        }
                                    }

                                    List<Element> viewersToMove = view.GetAllViewersFromView();
                                    // Only the first viewer element returned is moved; a view with
                                    // no viewer element is not moved.
                                    if (viewersToMove.Count > 0)
                                    {
                                        
                                        ElementTransformUtils.MoveElement(doc, viewersToMove[0].Id, viewdirection * correction);
                                    }


                                }

                            }
                        }

                    }
                }
            }
            catch
            {

            }
        }
    }
}
