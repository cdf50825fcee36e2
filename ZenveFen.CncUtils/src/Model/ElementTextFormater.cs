/*
 * Supplies text for CNC export. The identifying text is the element's sort mark, or an empty
 * string for a null element. The export file name is the given sort mark, returned as is.
 */
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using Autodesk.Revit.DB;

namespace ZenveFen.CncUtils.Model
{
	public class ElementTextFormater
	{
		#region Constructors

		public ElementTextFormater(SimpleCncExportConfiguration exportConfiguration)
		{
			this._exportConfiguration = exportConfiguration;
		}

		#endregion

		#region Public Members

		#endregion

		#region Private and internal Members

		private readonly SimpleCncExportConfiguration _exportConfiguration;

		#endregion

		#region Fields

		#endregion

		#region Public Members

		public string GetIdenifyingText(CNCElement cncElement, string options)
		{
			if (cncElement != null) {
				return cncElement.FM_SortMark;
			}

			return string.Empty;
		}

		public string GetExportFileName(Element cncHost, string defaultName, string fmSortMark)//Reporting and connections
		{
			return fmSortMark;
		}
		#endregion
	}
}
