/*
 * Stores an expander's open state as XML through AppDomainUtils.ApplicationData. Get returns null
 * when the read or the cast fails, and Persist ignores write errors, so neither call throws.
 */
using ZenveFen.Utilities ;
using System.Windows.Forms ;
using System.Windows.Media.Media3D ;
using System.Xml.Resolvers ;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
	public class ExpanderOptions
	{
		public ExpanderOptions() { }
		public bool IsExpanded { get ; set ; }

		public static ExpanderOptions Get(string fileName)
		{
			try
			{
				return AppDomainUtils.ApplicationData.DeserializeXml(typeof(ExpanderOptions), fileName) as
							 ExpanderOptions ;
			}
			catch
			{
			}

			return null ;
		}

		public void Persist(string fileName)
		{
			try
			{
				AppDomainUtils.ApplicationData.SerializeXml(this, fileName) ;
			}
			catch
			{
			}
		}
	}
}
