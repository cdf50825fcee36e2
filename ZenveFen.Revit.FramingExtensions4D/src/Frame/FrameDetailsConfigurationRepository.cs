using ZenveFen.Repository.Repositories.Implementations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Details;

namespace ZenveFen.Revit.FramingExtensions4D.Frame
{
    /// <summary>The details configurations of frames, kept as XML files in the details configurations folder.</summary>
    public class FrameDetailsConfigurationRepository : GenericRepository<FrameDetailsConfiguration>
    {
        protected FrameDetailsConfigurationRepository() : base(true)
        {
        }

        public override string GetPath()
        {
            return GLOBAL_PARAMETERS.GetFrameDetailsConfigPath();
        }

        /// <summary>No caching: each call reads the folder anew.</summary>
        public static FrameDetailsConfigurationRepository GetRepository()
        {
            return new FrameDetailsConfigurationRepository();
        }
    }
}
