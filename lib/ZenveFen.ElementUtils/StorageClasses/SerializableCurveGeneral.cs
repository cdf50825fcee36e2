namespace ZenveFen.ElementUtils.StorageClasses
{
    public class SerializableCurveGeneral
    {
    }
}
