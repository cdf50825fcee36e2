/*
 * Builds the default RafterInsertionConfig for girders from the document's Frame-layer hip/valley
 * configuration: the repository's default item becomes Config and the Frame-layer mark
 * configuration becomes MarkConfig. Returns null when no default item exists or any step throws.
 */
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Config;

public class GirderDefaultInsertionConfigurationProvider : IProvider<RafterInsertionConfig>
{
    private DocumentContainer _docH;
    private string _caption;

    public GirderDefaultInsertionConfigurationProvider(DocumentContainer docH)
    {
        _docH = docH;
    }

    public RafterInsertionConfig Provide()
    {
        try
        {
            HipValleyConfigRepository repository = HipValleyConfigRepository.GetRepository(_docH.Doc, FrameLayerType.Frame);

            HipValleyConfigVm configVm = repository.GetDefaultConfigItem();
            // Without a default item there is nothing to return, so the mark repository is not
            // queried.
            if (configVm is not null)
            {
                return new RafterInsertionConfig
                {
                    Config = configVm,
                    MarkConfig = HipValleyMarkRepository.GetRepository().GetConfiguration(FrameLayerType.Frame)
                };
            }
        }
        catch { }
        return null;
    }
}
