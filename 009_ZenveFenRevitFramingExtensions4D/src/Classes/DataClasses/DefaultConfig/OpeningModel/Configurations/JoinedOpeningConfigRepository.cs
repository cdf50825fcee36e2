using ZenveFen.Repository.Common;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    public class JoinedOpeningConfigRepository<T> : XmlConfigurationRepositoryBase<T> where T : JoinedOpeningConfig
    {
    }
}
