/*
 * Chooses which nailing-line provider handles one sheathing layer, based on that layer's sheathing
 * nailing configuration. Provide returns a provider rather than lines, and the caller later runs
 * it with NailingLinesProviderArgs. Every provider it creates gets the DocumentContainer passed to
 * the constructor. Any exception, including one from a null argument or a null Config, falls back
 * to an empty provider.
 */
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using ZenveFen.Utilities;
using ZenveFen.Common.ValueProviders.Interfaces;


namespace ZenveFen.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines
{
    public class NailerProviderArgs
    {
        public int LayerIndex { get; set; }
        public SheatingNailingConfig Config { get; set; }

        public NailerProviderArgs(int layerIndex, SheatingNailingConfig config)
        {
            this.LayerIndex = layerIndex;
            this.Config = config;
        }
    }


    public class NailerProvider : INailerProvider
    {
        private DocumentContainer _docH;

        public NailerProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IValueProvider<NailingLinesProviderArgs, NailingLinesProviderResult> Provide(NailerProviderArgs item)
        {
            try
            {
                if (item.Config.SheatNailing != SheatNailingType.None)
                {
                    var index = item.LayerIndex;

                    // The index is clamped to 1..3 before the lookup, so index 0 reads layer 1 and
                    // index 5 reads layer 3.
                    if (index < 1)
                    {
                        index = 1;
                    }
                    else if (index > 3)
                    {
                        index = 3;
                    }

                    // When the OffsetFromLayer value for the clamped layer equals 1, a provider
                    // that nails to beams is chosen by nailing type; any other value picks the
                    // sheet-contour provider for every non-None type.
                    if (item.Config.GetLayerValue(NailingLineOffsetType.OffsetFromLayer, index).IsDoublesEqual(1))
                    {
                        switch (item.Config.SheatNailing)
                        {
                            case SheatNailingType.Complete:
                                return new NailingToBeamsCompleteProvider(_docH);
                            case SheatNailingType.SheatContour:
                                return new NailingToBeamsBySheatsContourProvider(_docH);
                            default: return new NailingProviderEmpty();
                        }
                    }
                    else
                    {
                        return new NailingBySheatsContourProvider(_docH);
                    }
                }
            }
            catch
            {
            }

            // Reached when nailing is None or when anything above threw.
            return new NailingProviderEmpty();
        }
    }
}
