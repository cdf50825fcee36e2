using System.Collections.Generic;
using System.Linq;
using ZenveFen.Repository.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details;

namespace ZenveFen.Revit.FramingExtensions4D.Frame
{
    /// <summary>
    /// The details configurations offered where the details of one frame are modified: the frame's
    /// own configuration first, then those saved in the folder. OK of such a window applies the
    /// choice to the frame instead of saving it.
    /// </summary>
    public class FrameDetailsConfigurationRepositoryModifyInstance : FrameDetailsConfigurationRepository
    {
        private readonly FrameDetailsConfiguration _instanceConfiguration;

        public FrameDetailsConfigurationRepositoryModifyInstance(FrameDetailsConfiguration instanceConfiguration)
        {
            _instanceConfiguration = instanceConfiguration;
            ReLoad();
        }

        protected override IEnumerable<DeserializedObjectFromFile<FrameDetailsConfiguration>> OnAllConfigurationsWasReadFromRepository(IEnumerable<DeserializedObjectFromFile<FrameDetailsConfiguration>> configs)
        {
            if (_instanceConfiguration == null)
            {
                return configs;
            }

            return new[] { new DeserializedObjectFromFile<FrameDetailsConfiguration>(_instanceConfiguration, string.Empty) }
                .Concat(configs.Where(x => x.Item?.GUID != _instanceConfiguration.GUID));
        }
    }
}
