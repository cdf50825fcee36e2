/*
 * Sorts inserted rule lists by their rule's selected tab index in descending order, so index 3
 * comes before 1.
 */
using System.Collections.Generic;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model {
	public class SortByTabIndex : IComparer<InsertedRulesList> {
		public int Compare(InsertedRulesList a, InsertedRulesList b) {
			if(a.Rule.SelectedTabIndex < b.Rule.SelectedTabIndex) {
				return 1;
			}
			if(a.Rule.SelectedTabIndex > b.Rule.SelectedTabIndex) {
				return -1;
			}
			return 0;
		}
	}
}
