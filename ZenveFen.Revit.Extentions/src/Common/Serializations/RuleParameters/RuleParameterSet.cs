using System;
using System.Collections.Generic;
using System.Globalization;

namespace ZenveFen.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// The values of one insertion rule, by parameter name.
    /// </summary>
    public class RuleParameterSet : Dictionary<string, object>
    {
        /// <summary>
        /// A missing or empty value reads as 0.
        /// </summary>
        public double GetValueDouble(string name)
        {
            object value;
            if (!TryGetValue(name, out value) || value == null || value.ToString() == "") return 0;
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A missing value reads as null.
        /// </summary>
        public string GetValueString(string name)
        {
            object value;
            if (!TryGetValue(name, out value) || value == null) return null;
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
