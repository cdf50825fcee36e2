using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Geometry;
using ZenveFen.CompoundStructureExtensions;
using ZenveFen.CompoundStructureExtensions.Classes;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// Class contains all host utily class methodds related to frame profile
    /// </summary>
    public static  class HostObjectProfileInLayerUtils
    {
        /// <summary>
        /// Gets profile of a particular layer of the host frame
        /// </summary>
        /// <param name="frameHost"></param>
        /// <param name="csl"></param>
        /// <returns></returns>
        public static HostObjectProfileInLayer GetFrameHostsProfileInLayer(HostObject frameHost,
            CompoundStructureLayerInfo csl, OffsetInfo offsetInfo = null)
        {
            // Always wraps the element in a new FramingHost and uses the default profile plane.
            return GetFrameHostsProfileInLayer(new FramingHost(frameHost), csl, false, offsetInfo);
        }


        public static HostObjectProfileInLayer GetFrameHostsProfileInLayer(FramingHost frameHost,
            CompoundStructureLayerInfo csl, bool useCurrentLayerAsProfileface = false, OffsetInfo offsetInfo = null)
        {
            return new HostObjectProfileInLayer(frameHost, csl, useCurrentLayerAsProfileface, offsetInfo);
        }

        /// <summary>
        /// Thickness is taken from the stored layer configuration of the host type, not from the
        /// layer itself; 0 when no configuration or matching entry exists.
        /// </summary>
        public static double GetCurtainLayerWidth(HostObject frameHost, CompoundStructureLayerInfo layer)
        {
            try
            {
                HostObjectAttrbutesAndLayerInfo attrNLInfo =
                    HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(frameHost.GetHostObjectType(),
                    null);
                if (attrNLInfo != null)
                {
                    HostObjectLayerConfigVM configLayer = attrNLInfo.FindInConfig(frameHost.Document, layer);
                    if (configLayer != null)
                    {
                        return configLayer.LayerThicknes;
                    }
                }
            }
            catch { }

            return 0;
        }

        public static bool GetCurtainLayerIsCenterCurveInCore(HostObjAttributes hostType)
        {
            try
            {
                HostObjectAttrbutesAndLayerInfo attrNLInfo =
                    HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(hostType,
                    null);
                if (attrNLInfo != null)
                {
                    return attrNLInfo.FrameHostTypeInfo.CurtainWallCenterlineIsInCoreLayer;
                }
            }
            catch { }

            return false;
        }


        /// <summary>
        /// Gets disatnce from start of  this layer center curve to the closest passed layer beside (indide this layer)
        /// it in passed direction
        /// if notmal then towrds inside lsde that is towrnds direction of normals(worlds)
        /// if direction is -1 then towards outside
        /// 
        /// LIKE RETURN ( THISLAYERCENTERCURVE TO GYPSUM BOTTM (given gypsum is most next to this layer)
        /// </summary>
        /// <param name="thisLayer"></param>
        /// <param name="findDistanceToType"></param>
        /// <returns></returns>
        public static double GetDistanceFromThisLayerBottomToPassedLayerTopInExternalDirection(FramingHost frameHost,
            CompoundStructureLayerInfo thisLayer, FrameLayerType findDistanceToType)
        {
            try
            {

                // get this host frame type
                HostObjectAttrbutesAndLayerInfo attrNLInfo =
                    HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(frameHost.ParentHost.GetHostObjectType(),
                    null);




                // Index 0 counts as not found, same as -1, and the method returns this layer's
                // width alone.
                int indexOfThisLayer = attrNLInfo.LayerInfo.FindIndex(x => LayerComparer.IsEqual(frameHost.Document, x, thisLayer));
                if (indexOfThisLayer > 0)
                {


                    // indexing will include this layer width  only then move next
                    double rstVal = thisLayer.Layer.Width;

                    // now move towards next. this layer is now have index zero so now move the index not increment it
                    for (int i = indexOfThisLayer - 1; i >= 0; i--)
                    {
                        rstVal += attrNLInfo.LayerInfo[i].ThickensApi;
                        if (attrNLInfo.LayerInfo[i].FramingLayerType == findDistanceToType)
                        {
                            // we have found our gypsum. no need to get next
                            return rstVal;
                        }
                    }





                }


                // Also returned when no layer of the requested type lies before this one. A null
                // attrNLInfo throws and gives 0.
                return thisLayer.Layer.Width;
            }
            catch { }
            return 0;
        }




    }
}
