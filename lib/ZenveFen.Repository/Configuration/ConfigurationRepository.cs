namespace ZenveFen.Repository.Configuration
{
    public class ConfigurationRepository<T>
    {
    }
}
