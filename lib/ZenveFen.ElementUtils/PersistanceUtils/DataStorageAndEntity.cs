namespace ZenveFen.ElementUtils.PersistanceUtils
{
    public class DataStorageAndEntity
    {
    }
}
