/*
 * Each Provide call builds a new Wup from the stored document container and a new NailerProvider
 * that shares that same container; nothing is cached between calls.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;



using Application = Autodesk.Revit.ApplicationServices.Application;
using Face = Autodesk.Revit.DB.Face;
using Solid = Autodesk.Revit.DB.Solid;



namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers
{
    public class WupProvider : IProvider<Wup>
    {
        private DocumentContainer _docH;

        public WupProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public Wup Provide()
        {
            return new Wup(_docH, new Providers.NailingLines.NailerProvider(_docH));
        }
    }
}
