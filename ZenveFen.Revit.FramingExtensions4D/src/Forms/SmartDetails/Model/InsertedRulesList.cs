/*
 * Records one rule applied to a host: its configuration id, rule instance id, rule, family symbol
 * id string and the unique ids of the inserted elements, and resolves those ids to elements.
 */
using System.Collections.Generic;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using Autodesk.Revit.DB;
using System.Linq;
using ZenveFen.Repository.Configuration;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model {
	public class InsertedRulesList {
		public ConfigurationNameAndGuid DetailsConfigurationId = new ConfigurationNameAndGuid();
		public string RuleInsatnceGUID { get; set; }
		public SDRule Rule { get; set; }
		public string InsertedFramilySymbolGUID { get; set; }
		public List<string> InsertedElementGUIDS { get; set; }

		/// <summary>
		/// Drops ids that no longer resolve or whose element is no longer valid. A null document, a
		/// null id list or an exception gives an empty list.
		/// </summary>
		public List<Element> GetInsertedDetails(Document doc) {
			try {
				if(doc != null && InsertedElementGUIDS != null) {
					return InsertedElementGUIDS.Select(doc.GetElement).Where(e => e != null && e.IsValidObject).ToList();
				}
			} catch {
			}
			return new List<Element>();
		}
	}
}
