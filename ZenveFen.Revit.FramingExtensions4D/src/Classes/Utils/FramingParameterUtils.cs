/*
 * Reads and writes Revit element parameters through a swappable per-element cache, and gathers
 * parameter lists for framing members. Each setter first calls IsParameterValueNew, which fills
 * the cache from the element on a miss and compares the requested value with the cached one. Only
 * a differing value updates the cache and is then written to the element. Each getter goes through
 * GetCachedParameterValue<T>, which runs the ParameterUtils read only on a cache miss, stores the
 * result and converts it to the requested type. The cache provider is static state shared by every
 * caller; it is created on first use unless one is supplied through SetCachedParametersProvider or
 * the property.
 */
using System;
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Classes.Cache;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Utils
{
    public static class FramingParameterUtils
    {


        private static ZenveFen.Revit.FramingExtensions4D.Classes.Utils.IElementCachedParameters _elementParametersCacheImpl;

        /// <summary>
        /// Created lazily on the first read as a FramingParameterUtilsParameterCacheProvider;
        /// assigning null makes the next read create a fresh default provider instead of leaving
        /// the facade without a cache.
        /// </summary>
        public static IElementCachedParameters ElementParametersCacheImpl
        {
            get
            {
                if (_elementParametersCacheImpl == null)
                {
                    _elementParametersCacheImpl = new FramingParameterUtilsParameterCacheProvider();
                }

                return _elementParametersCacheImpl;
            }
            set { _elementParametersCacheImpl = value; }
        }

        /// <summary>
        /// Replaces the provider for all later calls, since every read and write below goes through
        /// ElementParametersCacheImpl; entries held by the previous provider are no longer
        /// consulted.
        /// </summary>
        public static void SetCachedParametersProvider(IElementCachedParameters provider)
        {
            ElementParametersCacheImpl = provider;
        }

        //SetParameterValue
        public static bool SetParameterValue(Element element, string parameterName, object value)
        {
            bool foundParameterValue;
            // A changed value returns the result of the write. An unchanged value skips the write
            // and returns the existence flag reported by the cache, so it counts as success only
            // when the parameter exists. The cache is updated before the element is written, so
            // later cached reads return the requested value whatever the write returned.
            if (IsParameterValueNew(element, parameterName, value, out foundParameterValue))
            {
                SetCachedParameterValue(element, parameterName, value, foundParameterValue);
                Parameter p = ParameterUtils.GetParameter(element, parameterName);
                // This overload resolves the Parameter by name and writes through the private type
                // dispatcher below, so it also accepts ElementId, Element, bool, decimal and null.
                return p != null && SetParameterValue(p, value);
            }
            else
            {
                return foundParameterValue;
            }
        }

        /// <summary>
        /// Uses the enum's ToString() as the cache key and reads the current value by
        /// BuiltInParameter rather than by name, so this entry is separate from any entry stored
        /// under the parameter's display name.
        /// </summary>
        public static bool SetParameterValue(Element element, BuiltInParameter builtInParameter, object value)
        {
            bool foundParameterValue;
            if (IsParameterValueNew(element, builtInParameter.ToString(), value, out foundParameterValue, builtInParameter))
            {
                SetCachedParameterValue(element, builtInParameter.ToString(), value, foundParameterValue);
                Parameter p = element.get_Parameter(builtInParameter);
                return p != null && SetParameterValue(p, value);
            }
            else
            {
                return foundParameterValue;
            }

        }

        /// <summary>
        /// The compiler picks the typed overloads for string, double and int arguments. They write
        /// through ParameterUtils instead of the dispatcher below, while the change check and the
        /// return value work as in the object overload.
        /// </summary>
        public static bool SetParameterValue(Element element, string parameterName, string value)
        {
            bool foundParameterValue;

            if (IsParameterValueNew(element, parameterName, value, out foundParameterValue))
            {
                SetCachedParameterValue(element, parameterName, value, foundParameterValue);
                return ParameterUtils.SetParameterValue(element, parameterName, value);
            }
            else
            {
                return foundParameterValue;
            }


        }

        public static bool SetParameterValue(Element element, string parameterName, double value)
        {
            bool foundParameterValue;
            if (IsParameterValueNew(element, parameterName, value, out foundParameterValue))
            {
                SetCachedParameterValue(element, parameterName, value, foundParameterValue);
                return ParameterUtils.SetParameterValue(element, parameterName, value);
            }
            else
            {
                return foundParameterValue;
            }
        }

        public static bool SetParameterValue(Element element, string parameterName, int value)
        {
            bool foundParameterValue;
            if (IsParameterValueNew(element, parameterName, value, out foundParameterValue))
            {
                SetCachedParameterValue(element, parameterName, value, foundParameterValue);
                return ParameterUtils.SetParameterValue(element, parameterName, value);
            }
            else
            {
                return foundParameterValue;
            }
        }

        /// <summary>
        /// Writes the value by its runtime type: string, double, int and ElementId go straight to
        /// Parameter.Set, decimal becomes a double, an Element becomes its Id and a bool becomes 1
        /// or 0. A read-only parameter or any other type falls through to false, and an exception
        /// thrown by Set is swallowed and also yields false.
        /// </summary>
        private static bool SetParameterValue(Parameter p, object value)
        {
            try
            {
                if ( !(value is DBNull) && value != null )
        {
                    if (!p.IsReadOnly)
                    {
                        if (value is string)
                        {
                            string s = value.ToString();
                            return p.Set(s);
                        }
                        else if (value is double)
                        {
                            double d = (double)value;
                            return p.Set(d);
                        }
                        else if (value is decimal)
                        {
                            double d = Convert.ToDouble(value);
                            return p.Set(d);
                        }
                        else if (value is Element)
                        {
                            ElementId id = (value as Element).Id;
                            return p.Set(id);
                        }
                        else if (value is ElementId)
                        {
                            ElementId id = value as ElementId;

                            return p.Set(id);
                        }
                        else if (value is int)
                        {
                            int val = (int)value;
                            return p.Set(val);
                        }
                        else if (value is bool)
                        {
                            bool val = (bool)value;
                            int val1 = 0;

                            // Revit stores yes/no parameters as integers, so true becomes 1 and
                            // false becomes 0.
                            if (val)
                            {
                                val1 = 1;
                            }

                            return p.Set(val1);
                        }
                    }
                }
                else if (value is DBNull || value == null)
                {
                    // Null or DBNull clears the parameter to the empty value of its storage type
                    // (0.0, InvalidElementId, an empty string or 0); StorageType.None has no empty
                    // value and returns false.
                    switch (p.StorageType)
                    {

                        case StorageType.Double:
                            return p.Set(0d);
                        case StorageType.ElementId:
                            return p.Set(ElementId.InvalidElementId);
                        case StorageType.String:
                            return p.Set(String.Empty);
                        case StorageType.Integer:
                            return p.Set(0);
                        default:
                            break;
                    }
                }

            }
            catch (Exception e)
            {

            }

            return false;
        }
        //SetParameterValue

        //GetParameterValue
        public static bool GetParameterValueAsBooleanNotNullable(Element element, string parameterName)
        {
            // Getters cache by parameterName alone, so the plain, instance-or-type, string and
            // numeric variants for one name share a single entry. Whichever variant runs first
            // stores its raw result, and later calls of other variants get that value converted by
            // GetCachedParameterValue<T> rather than a fresh read.
            return GetCachedParameterValue<bool>(element, parameterName, () =>
            {
                return ParameterUtils.GetParameterValueAsBooleanNotNullable(element, parameterName);
            });
        }

        internal static bool GetParameterValueInstaceOrTypeBooleanNotNulable(Element element, string parameterName)
        {
            return GetCachedParameterValue<bool>(element, parameterName, () =>
            {
                return ParameterUtils.GetParameterValueInstaceOrTypeBooleanNotNulable(element, parameterName);
            });
        }

        public static double GetParameterValueAsDoubleNotNullable(Element element, string parameterName)
        {
            return GetCachedParameterValue<double>(element, parameterName, () =>
            {
                return ParameterUtils.GetParameterValueAsDoubleNotNullable(element, parameterName);
            });
        }

        internal static string GetParameterValueAsString(Element element, string parameterName)
        {
            return GetCachedParameterValue<string>(element, parameterName, () =>
            {
                return ParameterUtils.GetParameterValueString(element, parameterName);
            });
        }

        internal static double GetParameterValueInstaceOrTypeDoubleNotNulable(Element element, string parameterName)
        {
            return GetCachedParameterValue<double>(element, parameterName, () =>
            {
                return ParameterUtils.GetParameterValueInstaceOrTypeDoubleNotNulable(element, parameterName);
            });
        }

        internal static int GetParameterValueInstaceOrTypeIntNotNulable(Element element, string parameterName)
        {
            return GetCachedParameterValue<int>(element, parameterName, () =>
            {
                return ParameterUtils.GetParameterValueInstaceOrTypeIntegerNotNulable(element, parameterName);
            });
        }

        /// <summary>
        /// Falls back to START_FLANGE only when the bottom flange is zero within DoubleUtilities
        /// tolerance. Example: bottom 0 and start 0.125 gives 0.125, while a bottom of 0.1 is
        /// returned without reading the start flange.
        /// </summary>
        public static double GetStartFlange(Element element)
        {
            double bottomFlange = GetParameterValueInstaceOrTypeDoubleNotNulable(element, GLOBAL_PARAMETERS.BOTTOM_FLANGE);
            if (DoubleUtilities.IsDoublesEqual(bottomFlange, 0))
            {
                bottomFlange = GetParameterValueInstaceOrTypeDoubleNotNulable(element, GLOBAL_PARAMETERS.START_FLANGE);
            }

            return bottomFlange;
        }

        /// <summary>
        /// Same pattern as GetStartFlange, with TOP_FLANGE checked first and END_FLANGE as the
        /// fallback.
        /// </summary>
        public static double GetEndFlange(Element element)
        {
            double topFlange = GetParameterValueInstaceOrTypeDoubleNotNulable(element, GLOBAL_PARAMETERS.TOP_FLANGE);
            if (DoubleUtilities.IsDoublesEqual(topFlange, 0))
            {
                topFlange = GetParameterValueInstaceOrTypeDoubleNotNulable(element, GLOBAL_PARAMETERS.END_FLANGE);
            }

            return topFlange;
        }
        #region Cache

        private static bool IsParameterValueNew(Element element, string parameterName, object value, BuiltInParameter bic = BuiltInParameter.INVALID)
        {
            bool parameterExists = false;
            return IsParameterValueNew(element, parameterName, value, out parameterExists, bic);
        }

        private static bool IsParameterValueNew(Element element, string parameterName, object value, out bool parameterExists, BuiltInParameter bic = BuiltInParameter.INVALID)
        {
            // A null from the provider counts as a miss. The element's current value is then read,
            // by name or by BuiltInParameter when bic is given, and stored before the comparison.
            object cachedValue = GetCachedParameterValue(element, parameterName, null, out parameterExists);
            if (cachedValue == null)
            {
                object value2 = null;
                if (bic == BuiltInParameter.INVALID)
                {
                    value2 = ParameterUtils.GetParameterValue(element, parameterName, ref parameterExists);
                }
                else
                {
                    value2 = ParameterUtils.GetParameterValue(element, bic, ref parameterExists);
                }

                // When the parameter is missing, the requested value itself is cached and marked
                // as absent. If the provider hands it back, IsEqual sees no change and the setter
                // returns false without writing.
                if (!parameterExists)
                {
                    SetCachedParameterValue(element, parameterName, value, parameterExists);
                }
                else
                {
                    SetCachedParameterValue(element, parameterName, value2, parameterExists);
                }

                // Re-read so that both cachedValue and parameterExists reflect what the provider
                // actually holds, not the raw element read.
                cachedValue = GetCachedParameterValue(element, parameterName, null, out parameterExists);
            }

            bool result = IsEqual(value, cachedValue);
            return !(result);
        }

        /// <summary>
        /// Null equals only null. Non-null values use Equals first; a boxed int never equals a
        /// boxed double, so int/double pairs in either order are compared again as doubles within
        /// DoubleUtilities tolerance. Example: value 3 against cached 3.0 is equal. Other
        /// mismatched types stay unequal, such as string "3" against int 3.
        /// </summary>
        private static bool IsEqual(object value, object cachedValue)
        {
            if (cachedValue == null && value == null)
            {
                return true;
            }

            if (cachedValue != null && value != null)
            {
                bool isEqual = cachedValue.Equals(value);
                if (!isEqual)
                {
                    if (value is double)
                    {
                        if (cachedValue is double)
                        {
                            return DoubleUtilities.IsDoublesEqual((double) value, (double) cachedValue);
                        }
                        else if (cachedValue is int)
                        {
                            return DoubleUtilities.IsDoublesEqual((double)value, (double)(int)cachedValue);
                        }
                    }
                    else if (value is int)
                    {
                        if (cachedValue is double)
                        {
                            return DoubleUtilities.IsDoublesEqual((double)(int)value, (double) cachedValue);
                        }
                        else if (cachedValue is int)
                        {
                            return DoubleUtilities.IsDoublesEqual((double)(int)value, (double)(int)cachedValue);
                        }
                    }
                }

                return isEqual;
            }

            return false;
        }

       
       

        /// <summary>
        /// Overload for callers that do not need to know whether the parameter exists.
        /// </summary>
        public static T GetCachedParameterValue<T>(Element element, string parameterName, Func<object> factory)
        {
            bool dummy = false;
            return GetCachedParameterValue<T>(element, parameterName, factory, out dummy);
        }


        public static T GetCachedParameterValue<T>(Element element, string parameterName, Func<object> factory, out bool parameterExists)
        {
            // The factory is passed to the provider as well. If the provider still returns null,
            // the factory is called here, its result is stored and parameterExists is forced to
            // true, even when the factory itself returned null.
            object result = GetCachedParameterValue(element, parameterName, factory, out parameterExists);
            if (result == null)
            {
                result = factory();
                parameterExists = true;
                SetCachedParameterValue(element, parameterName, result, parameterExists);
            }

            T ret = default(T);

            try
            {
                // A wrong boxed type throws here; only a double or bool request from an integer-like
                // value is recovered, and every other failure returns default(T).
                ret = (T) result;
            }
            catch (Exception)
            {
                //In case of invalid type conversion cast 
                try
                {
                    int i;
                    // Example: a cached string "12" requested as double becomes 12.0, and an int 0
                    // requested as bool becomes false; "12.5" fails Int32.TryParse, and a null
                    // result throws on ToString.
                    if (typeof (T) == typeof (double) && Int32.TryParse(result.ToString(), out i))
                    {
                        result = Convert.ToDouble(i);
                        ret = (T) result;
                    }
                    else if (typeof (T) == typeof (bool) && Int32.TryParse(result.ToString(), out i))
                    {
                        result = i != 0;
                        ret = (T) result;
                    }
                }
                catch (Exception)
                {
                }
            }

            return ret;
        }

        //GetParameterValue


        public class ParameterNameAndvalue
        {
            /// <summary>
            /// Definition name of the parameter, paired with its value as returned by
            /// ParameterUtils.GetParameterValue(Parameter).
            /// </summary>
            public string Name { get; set; }
            public object Value { get; set; }
        }

        public static List<Tuple<string, string>> GetParametersToCopy(Element beam)
        {
            List<Tuple<string, string>> ret = new List<Tuple<string, string>>();

            if (beam != null)
            {
                // Kept in the global CacheManager under the element's UniqueId plus a fixed
                // suffix, with the uncached scan supplied as the factory for a miss. A null beam
                // returns an empty list and touches no cache.
                ret = Cache.GlobalCache.CacheManager.Get(beam.UniqueId + "ParametersToCopy_PG_CONSTRUCTION_#",
                () => { return GetParametersToCopyUncached(beam); });
            }

            return ret;
        }

        private static List<Tuple<string, string>> GetParametersToCopyUncached(Element beam)
        {
            List<Tuple<string, string>> parametersToCopyFromTrimmerOrKingType = new List<Tuple<string, string>>();
            try
            {
                // Only Construction-group parameters whose names start with "##" are taken. Each
                // is paired with its name stripped of every '#', so "##Plate Width" maps to "Plate
                // Width" and "##A#B" to "AB".
                List<string> parameterNamesWithHashmarks = GetParameterNamesInGroup(beam,
                    BuiltInParameterGroup.PG_CONSTRUCTION).FindAll(x => x.StartsWith("##"));

                if (parameterNamesWithHashmarks.Count > 0)
                {
                    parametersToCopyFromTrimmerOrKingType = new List<Tuple<string, string>>();

                    parameterNamesWithHashmarks.ForEach(x =>
                    {
                        parametersToCopyFromTrimmerOrKingType.Add(new Tuple<string, string>(x, x.Replace("#", "")));
                    });
                }
            }
            catch (Exception e)
            {
            }

            return parametersToCopyFromTrimmerOrKingType;
        }

        /// <summary>
        /// Collects the definition names of the element's parameters in the given group, in the
        /// order Revit enumerates them. Names are not de-duplicated, a null element gives an empty
        /// list, and an exception returns the names gathered so far.
        /// </summary>
        public static List<string> GetParameterNamesInGroup(Element element, BuiltInParameterGroup parameterGroup)
        {
            List<string> ret = new List<string>();

            try
            {
                if (element != null)
                {
                    foreach (Parameter parameter in element.Parameters)
                    {
                        if (parameter.Definition.ParameterGroup == parameterGroup)
                        {
                            ret.Add(parameter.Definition.Name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }

            return ret;
        }

        public static List<ParameterNameAndvalue> GetParameterNamesAndValuesInGroup(Element element,
            BuiltInParameterGroup parameterGroup)
        {
            // Keyed by UniqueId, the group's enum name and a fixed suffix, so each element/group
            // pair has its own entry in the global CacheManager.
            var ret = Cache.GlobalCache.CacheManager.Get(element.UniqueId + parameterGroup.ToString() + "ParametersGroup",
                () => { return GetParameterNamesAndValuesInGroupInner(element, parameterGroup); });

            return ret;
        }

        private static List<ParameterNameAndvalue> GetParameterNamesAndValuesInGroupInner(Element element,
            BuiltInParameterGroup parameterGroup)
        {
            // Same scan as GetParameterNamesInGroup, but it also captures each value; an exception
            // leaves the list with the pairs gathered so far.
            List<ParameterNameAndvalue> ret = new List<ParameterNameAndvalue>();

            try
            {
                if (element != null)
                {
                    foreach (Parameter parameter in element.Parameters)
                    {
                        if (parameter.Definition.ParameterGroup == parameterGroup)
                        {
                            ret.Add(new ParameterNameAndvalue()
                            {
                                Name = parameter.Definition.Name,
                                Value = ParameterUtils.GetParameterValue(parameter)
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
            }

            return ret;
        }





        /// <summary>
        /// Hands the value and the existence flag to the provider. Setters call it before writing
        /// to the element, IsParameterValueNew calls it to fill a miss, and the generic getter
        /// calls it after running a factory.
        /// </summary>
        public static void SetCachedParameterValue(Element element, string parameterName, object value, bool parameterExistsOnElement)
        {
            ElementParametersCacheImpl?.SetCachedParameterValue(element, parameterName, value, parameterExistsOnElement);
        }

        /// <summary>
        /// Callers treat a null result as "not cached", so a cached null cannot be told apart from
        /// a missing entry and triggers a fresh read.
        /// </summary>
        private static object GetCachedParameterValue(Element element, string parameterName, Func<object> factory,
            out bool parameterExists)
        {
            return ElementParametersCacheImpl.GetCachedParameterValue(element, parameterName, factory, out parameterExists);
        }
        #endregion
    }
}
