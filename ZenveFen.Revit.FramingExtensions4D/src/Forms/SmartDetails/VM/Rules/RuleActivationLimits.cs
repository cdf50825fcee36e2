/*
 * Lets a rule apply only when the host element's length passes IsBetween against a minimum,
 * defaulting to 0, and a maximum, defaulting to 200.
 */
using ZenveFen.Utilities ;
using System.Xml.Serialization ;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
	public class RuleActivationLimits
	{
		public double	MinimumElementLength	{ get ; set ; }
		public double	MaximumElementLength	{ get ; set ; } = 200.0 ;

		public bool Passes( double elementHostLength )
		{

			return elementHostLength.IsBetween( MinimumElementLength , MaximumElementLength ) ;
		}
	}
}
