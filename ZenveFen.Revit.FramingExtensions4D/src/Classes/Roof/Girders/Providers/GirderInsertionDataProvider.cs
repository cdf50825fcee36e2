using System;
using Autodesk.Revit.DB;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers
{
    /// <summary>
    /// The data to place a new girder by: the configuration, the two side beams, the roof they
    /// belong to, the plane datum, the side beams corrected on it, the ridge boundary, and last the
    /// data that the configuration gives. Null when there is no configuration or no side beams.
    /// </summary>
    public class GirderInsertionDataProvider : IProvider<GirderInsertionData>
    {
        protected readonly DocumentContainer _docH;
        private readonly IProvider<RafterInsertionConfig> _configProvider;
        private readonly IProvider<GirderSideBeams> _sideBeamsProvider;
        private readonly IValueProvider<GirderSideBeams, Element> _hostRoofProvider;
        private readonly IValueProvider<GirderSideBeams, PlaneDatum> _planeDatumProvider;
        private readonly IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams> _beamCorrectionProvider;
        private readonly IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary> _ridgeBoundaryProvider;
        private readonly IValueProvider<GirderInsertionData, GirderInsertionData> _byConfigProvider;

        public GirderInsertionDataProvider(
            DocumentContainer docH,
            IProvider<RafterInsertionConfig> configProvider,
            IProvider<GirderSideBeams> sideBeamsProvider,
            IValueProvider<GirderSideBeams, Element> hostRoofProvider,
            IValueProvider<GirderSideBeams, PlaneDatum> planeDatumProvider,
            IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams> beamCorrectionProvider,
            IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary> ridgeBoundaryProvider,
            IValueProvider<GirderInsertionData, GirderInsertionData> byConfigProvider)
        {
            _docH = docH;
            _configProvider = configProvider;
            _sideBeamsProvider = sideBeamsProvider;
            _hostRoofProvider = hostRoofProvider;
            _planeDatumProvider = planeDatumProvider;
            _beamCorrectionProvider = beamCorrectionProvider;
            _ridgeBoundaryProvider = ridgeBoundaryProvider;
            _byConfigProvider = byConfigProvider;
        }

        public virtual GirderInsertionData Provide()
        {
            RafterInsertionConfig config = _configProvider.Provide();
            if (config == null)
            {
                return null;
            }
            GirderSideBeams sideBeams = _sideBeamsProvider.Provide();
            if (sideBeams == null)
            {
                return null;
            }
            var data = new GirderInsertionData { Config = config, SideBeams = sideBeams };
            return FillFromSideBeams(data, _hostRoofProvider, _planeDatumProvider, _beamCorrectionProvider, _ridgeBoundaryProvider, _byConfigProvider);
        }

        /// <summary>
        /// Fills the data from its side beams: the roof, the plane datum, the side beams corrected on
        /// it and the ridge boundary; then hands it to the provider of the configuration's data.
        /// </summary>
        internal static GirderInsertionData FillFromSideBeams(
            GirderInsertionData data,
            IValueProvider<GirderSideBeams, Element> hostRoofProvider,
            IValueProvider<GirderSideBeams, PlaneDatum> planeDatumProvider,
            IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams> beamCorrectionProvider,
            IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary> ridgeBoundaryProvider,
            IValueProvider<GirderInsertionData, GirderInsertionData> byConfigProvider)
        {
            data.Roof = hostRoofProvider.Provide(data.SideBeams);
            data.Datum = planeDatumProvider.Provide(data.SideBeams);
            data.SideBeams = beamCorrectionProvider.Provide(Tuple.Create(data.SideBeams, data.Datum)) ?? data.SideBeams;
            data.RidgeBoundary = ridgeBoundaryProvider.Provide(Tuple.Create(data.SideBeams, data.Datum));
            return byConfigProvider.Provide(data);
        }
    }
}
