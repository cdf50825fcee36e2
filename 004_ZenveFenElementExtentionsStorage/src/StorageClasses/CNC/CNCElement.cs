namespace ZenveFen.ElementExtentions.StorageClasses.CNC
{
    public class CNCElement
    {
    }
}
