/*
 * Reads beam section sizes (B, H, TF) and a few named parameters, with layered caches so that
 * repeated lookups avoid reading Revit parameters. Family symbols are answered first from
 * MaterialClassAndTypesCahce by UniqueId. For other elements, B and H go through a per-type value
 * in GlobalCache, keyed by type id plus a fixed GUID. Next comes FramingParameterUtils'
 * element-level cache, whose factory finally reads the parameter through BeamUtils. The unit-type
 * readers follow the same cache-then-read order, and the GUI setters write the model before
 * refreshing the element-level cache.
 */
using ZenveFen.Revit.FramingExtensions4D.Classes.Cache;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using System.ComponentModel.DataAnnotations;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils {
    public static class FramingBeamUtils {
        /// <summary>
        /// Fixed cache keys, one per size. For B and H the same string, prefixed with a type id,
        /// also forms the per-type key.
        /// </summary>
        private static string _TfParameterCahcheGuid = "C3E1725B-9D1E-4F34-916B-10DA4848A365";
        private static string _BParameterCahcheGuid = "85A24766-CE4F-40C8-8403-2113754EB0D8";
        private static string _HParameterCahcheGuid = "55A7D9FC-ADEC-4F56-A281-12F65B048B10";
        public static double GetB(Element beam) {
            if (beam != null) {
                if (beam is FamilySymbol fs) {
                    var materialData = GlobalCache.CacheManager.Get<MaterialClassAndTypesCahce>();
                    if(materialData != null && materialData.TryGetB(beam.UniqueId, out var b)) {
                        return b;

                    }

                    return FramingParameterUtils.GetCachedParameterValue<double>(beam, _BParameterCahcheGuid, () => ZenveFen.ElementUtils.BeamUtils.GetB(beam));
                }

                // Every instance of one type shares this key. For example, type id 4021 gives
                // "4021" followed by the B GUID, so a size read once is reused for the whole type.
                string bTypeParameterCacheGuid = beam.GetTypeId()?.ToString() + _BParameterCahcheGuid;

                var cachedB = GlobalCache.CacheManager.GetBuiltInType<double>(bTypeParameterCacheGuid);
                // A cached zero counts as a miss, so a type whose B really is zero is read again
                // on every call.
                if(!cachedB.IsZero())
                    return cachedB;

                return FramingParameterUtils.GetCachedParameterValue<double>(beam, _BParameterCahcheGuid, () => {
                    var b = ZenveFen.ElementUtils.BeamUtils.GetB(beam, out var succes);
                    // Only a successful read is stored per type, so a failed read cannot fix a
                    // wrong value for all instances of the type.
                    if (succes) GlobalCache.CacheManager.Set(bTypeParameterCacheGuid, b);
                    return b;
                });
            }



            // A null beam yields 0 rather than throwing.
            return 0;
        }
        public static double GetH(Element beam) {
            if (beam != null) {

                // As in GetB, a family symbol missing from the material cache skips the per-type
                // path.
                if (beam is FamilySymbol fs) {
                    
                    var materialData = GlobalCache.CacheManager.Get<MaterialClassAndTypesCahce>();
                    if (materialData != null && materialData.TryGetH(beam.UniqueId, out var h)) {
                        return h;
                    }

                    return FramingParameterUtils.GetCachedParameterValue<double>(beam, _HParameterCahcheGuid, () => ZenveFen.ElementUtils.BeamUtils.GetH(beam));
                }
                // Uses the same per-type key scheme as B, with the H GUID as suffix; a zero value
                // is again treated as not cached.
                string hTypeParameterCacheGuid = beam.GetTypeId()?.ToString() + _HParameterCahcheGuid;

                var cachedH = GlobalCache.CacheManager.GetBuiltInType<double>(hTypeParameterCacheGuid);
                if(!cachedH.IsZero())
                    return cachedH;


                return FramingParameterUtils.GetCachedParameterValue<double>(beam, _HParameterCahcheGuid, () => {
                    var h = ZenveFen.ElementUtils.BeamUtils.GetH(beam, out var succes);
                    if (succes) GlobalCache.CacheManager.Set(hTypeParameterCacheGuid ,h);
                    return h;
                });
            }

            

            return 0;
        }
        /// <summary>
        /// Unlike B and H there is no per-type cache. A family symbol missing from the material
        /// cache falls through to the same element-level cache as any other element.
        /// </summary>
        public static double GetTF(Element beam) {
            if(beam != null) {
                if(beam is FamilySymbol fs) {

                    var materialData = GlobalCache.CacheManager.Get<MaterialClassAndTypesCahce>();
                    if (materialData != null && materialData.TryGetTf(beam.UniqueId, out var tf)) {
                        return tf;
                    }
                }

                return FramingParameterUtils.GetCachedParameterValue<double>(beam, _TfParameterCahcheGuid, () => ZenveFen.ElementUtils.BeamUtils.GetTF(beam));
            }

            

            return 0;
        }

        /// <summary>
        /// Reads the "bf" parameter from the instance or its type through FramingParameterUtils,
        /// without using the B/H caches.
        /// </summary>
        public static double GetBf(this Element element) {
            return FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(element, "bf");
        }

        /// <summary>
        /// Returns the "FM Mils" parameter as text, not as a number.
        /// </summary>
        public static string GetFmMis(this Element element) {
            return ZenveFen.ElementUtils.ParameterUtils.GetParameterValueString(element, "FM Mils");
        }

        public static double GetLip(Element element) {
            return FramingParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(element, "Lip");
        }

        /// <summary>
        /// Tries the material cache first, then the parameter definition. A null symbol or any
        /// exception gives UT_Undefined.
        /// </summary>
        public static UnitType GetBParameterUnitType(FamilySymbol fs) {
            if(fs != null) {
                try {

                    var materialData = GlobalCache.CacheManager.Get<MaterialClassAndTypesCahce>();
                    if (materialData != null && materialData.TryGetBUnitType(fs.UniqueId, out var value)) {
                        return value;
                    }

                    return GetBParameterUnitTypeNonCached(fs);
                } catch {
                    //ignore
                }
            }

            return UnitType.UT_Undefined;
        }


        public static UnitType GetHParameterUnitType(FamilySymbol fs) {
            if (fs != null) {
                try {
                    var materialData = GlobalCache.CacheManager.Get<MaterialClassAndTypesCahce>();
                    if (materialData != null && materialData.TryGetHUnitType(fs.UniqueId, out var value)) {
                        return value;
                    }

                    return GetHParameterUnitTypeNonCached(fs);
                } catch {
                    //ignore
                }
            }

            return UnitType.UT_Undefined;
        }

        /// <summary>
        /// Only a B parameter whose definition is ProjectLength maps to UT_Length. A missing
        /// parameter or any other parameter type gives UT_Undefined.
        /// </summary>
        public static UnitType GetBParameterUnitTypeNonCached(FamilySymbol fs) {
            try {
                var par = ZenveFen.ElementUtils.BeamUtils.GetBParameter(fs);
                if (par != null) {
                    if (par.Definition.ParameterType == ParameterType.ProjectLength) {
                        return UnitType.UT_Length;
                    }
                }


            } catch {
                //ignore
            }
            return UnitType.UT_Undefined;
        }
       
        /// <summary>
        /// Applies the same mapping as for B to the H parameter.
        /// </summary>
        public static UnitType GetHParameterUnitTypeNonCached(FamilySymbol fs) {
            try {
                var par = ZenveFen.ElementUtils.BeamUtils.GetHParameter(fs);
                if (par != null) {
                    if (par.Definition.ParameterType == ParameterType.ProjectLength) {
                        return UnitType.UT_Length;
                    }
                }


            } catch {
                //ignore
            }
            return UnitType.UT_Undefined;
        }





        #region GUI
        /// <summary>
        /// Writes the model first, so the element-level cache is refreshed only after SetBeamB has
        /// returned without throwing.
        /// </summary>
        internal static void SetB(this FamilySymbol fs, double b) {

            ZenveFen.ElementUtils.BeamUtils.SetBeamB(fs, b);
            FramingParameterUtils.SetCachedParameterValue(fs, _BParameterCahcheGuid, b, true);
        }

        internal static void SetH(this FamilySymbol fs, double h) {
            ZenveFen.ElementUtils.BeamUtils.SetBeamH(fs, h);
            FramingParameterUtils.SetCachedParameterValue(fs, _HParameterCahcheGuid, h, true);
        }

        /// <summary>
        /// Skips every cache layer and reads straight through BeamUtils, so it reflects the model
        /// even when cached values differ.
        /// </summary>
        public static double GetBUncached(Element beam) {
            return ZenveFen.ElementUtils.BeamUtils.GetB(beam);
        }
        public static double GetHUncached(Element beam) {
            return ZenveFen.ElementUtils.BeamUtils.GetH(beam);
        }


        #endregion

    }
}
