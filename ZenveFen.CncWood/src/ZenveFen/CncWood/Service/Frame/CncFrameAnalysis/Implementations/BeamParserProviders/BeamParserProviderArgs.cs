/*
 * Carries a parsed host and one Revit element together as a single argument object; both are set
 * once in the constructor and can only be read from outside.
 */
using Autodesk.Revit.DB;
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders
{
	public class BeamParserProviderArgs
	{
		public IParsedHost ParsedHost
		{
			get;
			private set;
		}

		public Element E
		{
			get;
			private set;
		}

		public BeamParserProviderArgs(IParsedHost parsedHost, Element e)
		{
			ParsedHost = parsedHost;
			E = e;
		}
	}
}
