using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    /// <summary>
    /// The details that one smart details configuration inserted on a host: the configuration
    /// (its rules as they were then), and for each applied rule the elements it created.
    /// </summary>
    public class IEInfo
    {
        public SmartDetailsConfiguration Rule { get; set; }

        public List<InsertedRulesList> InsertedElementsToHost { get; set; } = new List<InsertedRulesList>();

        /// <summary>
        /// The inserted elements that the document still holds, over all rules.
        /// </summary>
        public List<Element> GetInsertedDetails(Document doc)
        {
            return (InsertedElementsToHost ?? new List<InsertedRulesList>())
                .SelectMany(rule => rule.GetInsertedDetails(doc))
                .ToList();
        }
    }
}
