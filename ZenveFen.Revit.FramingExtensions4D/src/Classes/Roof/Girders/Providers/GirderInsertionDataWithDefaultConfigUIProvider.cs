/*
 * Adds the girder type to the data for a new girder. The base class builds the data from the
 * configuration the user picks, and this override then maps data.Config to an ElementType through
 * the injected provider.
 */
using System;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers
{
    /// <summary>
    /// The data to place a new girder by, as GirderInsertionDataProvider gives it from the
    /// configuration that the user picks, with the girder type of that configuration.
    /// </summary>
    public class GirderInsertionDataWithDefaultConfigUIProvider : GirderInsertionDataProvider
    {
        /// <summary>
        /// Maps a configuration to the framing type the girder is placed with.
        /// </summary>
        private readonly IValueProvider<RafterInsertionConfig, ElementType> _girderSymbolProvider;

        public GirderInsertionDataWithDefaultConfigUIProvider(
            DocumentContainer docH,
            IProvider<RafterInsertionConfig> configBySelectionProvider,
            IValueProvider<RafterInsertionConfig, ElementType> girderSymbolProvider,
            IProvider<GirderSideBeams> sideBeamsProvider,
            IValueProvider<GirderSideBeams, Element> hostRoofProvider,
            IValueProvider<GirderSideBeams, PlaneDatum> planeDatumProvider,
            IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams> beamCorrectionProvider,
            IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary> ridgeBoundaryProvider,
            IValueProvider<GirderInsertionData, GirderInsertionData> byConfigProvider)
            : base(docH, configBySelectionProvider, sideBeamsProvider, hostRoofProvider, planeDatumProvider, beamCorrectionProvider, ridgeBoundaryProvider, byConfigProvider)
        {
            _girderSymbolProvider = girderSymbolProvider;
        }

        public override GirderInsertionData Provide()
        {
            GirderInsertionData data = base.Provide();
            // A null from the base passes straight through, and no type lookup is made.
            if (data != null)
            {
                // Taken from the configuration the base stored in the data, so the type always
                // follows that configuration; it overwrites any GirderSymbol already on the data.
                data.GirderSymbol = _girderSymbolProvider.Provide(data.Config);
            }
            return data;
        }
    }
}
