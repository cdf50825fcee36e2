using System.Collections.Generic;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace ZenveFen.Revit.InsertExtensions.Insertion
{
    public abstract partial class DetailInsertion<T>
    {
        /// <summary>
        /// The host parameters that are not copied to a detail; no rule names any yet, so none are left out.
        /// </summary>
        public static List<string> GetParameterToExclude(Element host, SDRule rule)
        {
            return new List<string>();
        }
    }
}
