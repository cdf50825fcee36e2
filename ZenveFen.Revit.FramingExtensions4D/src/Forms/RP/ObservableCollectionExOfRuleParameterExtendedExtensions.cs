/*
 * Extension methods that read and edit a tree of rule parameters held in an
 * ObservableCollectionEx. Lookups walk the collection depth first, going into RuleParameterGroup
 * members and both columns of RuleParametersTwoColumnsGroup items, so a caller can address a
 * parameter by name without knowing where it sits in the layout. The setters and the typed Update
 * readers are thin wrappers over FindParameter, and they quietly do nothing or return the caller's
 * default when no parameter matches. The prefix and substring searches gather every match, not
 * just the first.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.RP
{
    public static class ObservableCollectionExOfRuleParameterExtendedExtensions
    {
        /// <summary>
        /// Finds parameter with passed name in parameters collection and sets its Value
        /// </summary>
        public static void SetValueStringForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, string valueString)
        {
            RuleParameterExtended p = parameters.FindParameter(name);
            // When no parameter matches, the call does nothing and raises no error, so a misspelt
            // name goes unnoticed; the other single-name setters behave the same way.
            if (p != null) p.ValueString = valueString;
        }
        /// <summary>
        /// Finds parameter with passed name in parameters collection and sets its ReadOnly flag
        /// </summary>
        public static void SetReadOnlyForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool readOnly)
        {
            RuleParameterExtended p = parameters.FindParameter(name);
            if (p != null) p.ReadOnly = readOnly;
        }
        /// <summary>
        /// Finds parameter with passed name in parameters collection and sets its IsVisible flag
        /// </summary>
        public static void SetVisibilityForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool isVisible)
        {
            RuleParameterExtended p = parameters.FindParameter(name);
            if (p != null) p.IsVisible = isVisible;
        }
        /// <summary>
        /// Finds parameter with passed name in parameters collection and sets its Caption
        /// </summary>
        public static void SetCaptionForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, string caption)
        {
            RuleParameterExtended p = parameters.FindParameter(name);
            if (p != null) p.Caption = caption;
        }

        /// <summary>
        /// Every match is changed, including group items whose own name has the prefix as well as
        /// their matching members. For example, the prefix "Stud" affects both a group named
        /// "StudGroup" and a parameter "StudSpacing" inside any group.
        /// </summary>
        public static void SetVisibilityForParametersStartingWith(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool isVisible)
        {
            parameters.FindParameterStartingWith(name).ForEach(rp => rp.IsVisible = isVisible);
        }

        /// <summary>
        /// Same as the prefix form but matches anywhere in the name, so "Top" also hits "PlateTop".
        /// </summary>
        public static void SetVisibilityForParametersContaining(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool isVisible)
        {
            parameters.FindParameterContaining(name).ForEach(rp => rp.IsVisible = isVisible);
        }

        /// <summary>
        /// Finds parameter with passed name in parameters collection and returns its ValueString or empty string if not found
        /// </summary>
        public static string GetValueStringForParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            RuleParameterExtended p = parameters.FindParameter(name);
            return p != null ? p.ValueString : string.Empty;
        }
        /// <summary>
        /// Finds and returns RuleParameterExtended with passed name from parameters collection
        /// Returns null in not found
        /// </summary>
        public static RuleParameterExtended FindParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            // A null collection gives null instead of throwing, which also lets the recursive
            // calls below pass the parameters of a missing column.
            if (parameters != null)
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        // A match needs a name that is not blank and equals the search text
                        // exactly, case included, so searching for an empty or whitespace name
                        // never matches. An item's own name is checked before its children, so a
                        // group named like one of its members wins.
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name) && parameters[i].Name == name) return parameters[i];
                        // The search is depth first in collection order, so when names repeat, the
                        // first one met in that order is returned.
                        if (parameters[i] is RuleParameterGroup group)
                        {
                            var pFromGroup = FindParameter(group.GroupParameters, name);
                            if (pFromGroup != null) return pFromGroup;
                        }
                        if (parameters[i] is RuleParametersTwoColumnsGroup two)
                        {
                            // Column one is searched fully before column two. A missing column
                            // yields a null collection, which the recursive call treats as no
                            // match.
                            var pFromGroup = FindParameter(two.ColumnOne?.GroupParameters, name);
                            if (pFromGroup != null) return pFromGroup;
                            pFromGroup = FindParameter(two.ColumnTwo?.GroupParameters, name);
                            if (pFromGroup != null) return pFromGroup;
                        }
                        //this is a bit duble, but putting it here for being ultra close and safe, maybe
                        if (parameters[i].ValueObject is ObservableCollectionEx<RuleParameterExtended>)
                        {
                            var pFromGroup = FindParameter(parameters[i].ValueObject as ObservableCollectionEx<RuleParameterExtended>, name);
                            if (pFromGroup != null) return pFromGroup;
                        }


                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds and returns index of RuleParameterExtended with passed name from parameters collection
        /// Returns -1 if not found
        /// </summary>
        public static int GetIndexOfParameter(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            if (parameters != null)
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        // The result is the top-level position of the match itself or of the group
                        // holding it. If "Width" sits inside a group at index 2, the result is 2,
                        // not its position within the group.
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name) && parameters[i].Name == name) return i;
                        // Unlike FindParameter, the ValueObject collection of a top-level item is
                        // not searched here, though the FindParameter calls do search those inside
                        // groups.
                        if (parameters[i] is RuleParameterGroup group)
                        {
                            var pFromGroup = FindParameter(group.GroupParameters, name);
                            if (pFromGroup != null) return i;
                        }
                        if (parameters[i] is RuleParametersTwoColumnsGroup two)
                        {
                            var pFromGroup = FindParameter(two.ColumnOne?.GroupParameters, name);
                            if (pFromGroup != null) return i;
                            pFromGroup = FindParameter(two.ColumnTwo?.GroupParameters, name);
                            if (pFromGroup != null) return i;
                        }
                    }
                }
            }
            return -1;
        }
        public static List<RuleParameterExtended> FindParameterStartingWith(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            // The list is always created, so callers get an empty list rather than null when
            // nothing matches or the collection is null.
            List<RuleParameterExtended> returned = new List<RuleParameterExtended>();
            if (parameters != null)
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        // StartsWith with a single string argument compares culture-sensitively. A
                        // group whose name matches is added alongside any matching members. A null
                        // prefix throws once an item with a name is reached.
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name) && parameters[i].Name.StartsWith(name)) returned.Add(parameters[i]);
                        // Only group members are descended into here; ValueObject collections are
                        // not, unlike in FindParameter.
                        if (parameters[i] is RuleParameterGroup group)
                        {
                            var pFromGroup = FindParameterStartingWith(group.GroupParameters, name);
                            if (pFromGroup != null) returned.AddRange(pFromGroup);
                        }
                        if (parameters[i] is RuleParametersTwoColumnsGroup two)
                        {
                            var pFromGroup = FindParameterStartingWith(two.ColumnOne?.GroupParameters, name);
                            if (pFromGroup != null) returned.AddRange(pFromGroup);
                            pFromGroup = FindParameterStartingWith(two.ColumnTwo?.GroupParameters, name);
                            if (pFromGroup != null) returned.AddRange(pFromGroup);
                        }

                    }
                }
            }
            return returned;
        }

        //select parameter starting with
        public static RuleParameterExtended FindParameterStartingWithFirst(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            // The first match follows the same depth-first order as the list, with a matching
            // parent ahead of its members.
            var returned = FindParameterStartingWith(parameters, name);
            if (returned.Any()) return returned.First();
            else return null;
        }
        public static RuleParameterExtended FindParameterContainingFirst(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            // The whole match list is built and its first entry taken, giving null when there is
            // none.
            var returned = FindParameterContaining(parameters, name);
            return returned.FirstOrDefault();
        }
        public static List<RuleParameterExtended> FindParameterContaining(this ObservableCollectionEx<RuleParameterExtended> parameters, string name)
        {
            List<RuleParameterExtended> returned = new List<RuleParameterExtended>();
            if (parameters != null)
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    if (parameters[i] != null)
                    {
                        // String.Contains compares ordinally, so case must match.
                        if (!string.IsNullOrWhiteSpace(parameters[i].Name) && parameters[i].Name.Contains(name)) returned.Add(parameters[i]);
                        if (parameters[i] is RuleParameterGroup group)
                        {
                            var pFromGroup = FindParameterContaining(group.GroupParameters, name);
                            if (pFromGroup != null) returned.AddRange(pFromGroup);
                        }
                        if (parameters[i] is RuleParametersTwoColumnsGroup two)
                        {
                            var pFromGroup = FindParameterContaining(two.ColumnOne?.GroupParameters, name);
                            if (pFromGroup != null) returned.AddRange(pFromGroup);
                            pFromGroup = FindParameterContaining(two.ColumnTwo?.GroupParameters, name);
                            if (pFromGroup != null) returned.AddRange(pFromGroup);
                        }

                    }
                }
            }
            return returned;
        }

        public static bool UpdateBoolean(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, bool defaulValue)
        {
            // Each Update reader returns a typed value for the named parameter and falls back to
            // the default when no parameter matches. How a parameter that exists but holds a
            // malformed value is read is left to the Get method it calls.
            RuleParameterExtended p = parameters?.FindParameter(name);
            return p != null ? p.GetValueBoolean() : defaulValue;
        }
        public static int UpdateInt(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, int defaultValue)
        {
            RuleParameterExtended p = parameters?.FindParameter(name);
            // The default is passed to GetValueInteger as well as being used when the parameter is
            // missing.
            return p != null ? p.GetValueInteger(defaultValue) : defaultValue;
        }
        public static double UpdateDoubleLength(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, Autodesk.Revit.DB.Document doc, double defaultValue)
        {
            RuleParameterExtended p = parameters?.FindParameter(name);
            // The document and the length unit type are passed through to the value reader; the
            // angle variant below differs only in passing UT_Angle.
            return p != null ? p.GetValueDoubleFromDoubleOfFractional(doc, Autodesk.Revit.DB.UnitType.UT_Length, defaultValue) : defaultValue;
        }
        public static double UpdateDoubleAngle(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, Autodesk.Revit.DB.Document doc, double defaultValue)
        {
            RuleParameterExtended p = parameters?.FindParameter(name);
            return p != null ? p.GetValueDoubleFromDoubleOfFractional(doc, Autodesk.Revit.DB.UnitType.UT_Angle, defaultValue) : defaultValue;
        }
        public static T UpdateEnum<T>(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, T defaulValue) where T : struct
        {
            // For a T that is not an enum, the lookup is skipped and the default is returned at
            // once.
            if (typeof(T).IsEnum)
            {
                // No null-conditional is needed here because FindParameter returns null for a null
                // collection.
                RuleParameterExtended p = parameters.FindParameter(name);
                if (p != null)
                {
                    try
                    {
                        // Enum.Parse here is case-sensitive and also accepts numeric text and
                        // comma-separated names. Any failure, including null or unknown text, is
                        // caught and swallowed, so the default is returned.
                        return (T)System.Enum.Parse(typeof(T), p.GetValueString());
                    }
                    catch { }
                }
            }
            return defaulValue;
        }

        public static string UpdateText(this ObservableCollectionEx<RuleParameterExtended> parameters, string name, string defaultValue)
        {
            RuleParameterExtended p = parameters?.FindParameter(name);
            // A found parameter's ValueString is returned as it is, so the default applies only
            // when the name is absent.
            return p != null ? p.ValueString : defaultValue;
        }

    }
}
