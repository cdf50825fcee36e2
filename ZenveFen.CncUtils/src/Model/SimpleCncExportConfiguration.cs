using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils.PersistanceUtils;

namespace ZenveFen.CncUtils.Model
{
	/// <summary>
	/// Which project information parameters give the project name and the object number of an
	/// export; kept in the project, on its project information.
	/// </summary>
	public class SimpleCncExportConfiguration
	{
		private static readonly GeneralElementSchema<SimpleCncExportConfiguration> Schema =
			new GeneralElementSchema<SimpleCncExportConfiguration>(new Guid("90709403-562d-4e32-bd83-857787a808cc"), "SimpleCncExportConfiguration", "CNC export parameters", "Configuration");

		private Document _doc;

		public string ProjectNameParameter { get; set; }

		public string ObjectNumberParameter { get; set; }

		/// <summary>The names of the project information parameters to choose from.</summary>
		[XmlIgnore]
		public List<string> AvailableParameters { get; set; } = new List<string>();

		/// <summary>
		/// The configuration kept in the project; a new one when the project has none and
		/// createIfMissing is set, else null.
		/// </summary>
		public static SimpleCncExportConfiguration Open(Document doc, bool createIfMissing)
		{
			var configuration = Schema.GetInfo(doc.ProjectInformation);
			if (configuration == null && createIfMissing)
			{
				configuration = new SimpleCncExportConfiguration();
			}
			if (configuration != null)
			{
				configuration._doc = doc;
			}
			return configuration;
		}

		public void FillAvailableParametersFromProjectInfo(Document doc)
		{
			AvailableParameters = doc.ProjectInformation.Parameters.Select(p => p.Definition.Name).Distinct().OrderBy(name => name).ToList();
		}

		/// <summary>Keeps the configuration in the project it was opened from.</summary>
		public void Save()
		{
			using (var transaction = new Transaction(_doc, "CNC export parameters"))
			{
				transaction.Start();
				Schema.SaveInfo(_doc.ProjectInformation, this);
				transaction.Commit();
			}
		}
	}
}
