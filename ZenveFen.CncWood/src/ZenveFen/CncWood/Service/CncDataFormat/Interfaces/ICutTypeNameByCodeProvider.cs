namespace ZenveFen.CncWood.Service.CncDataFormat.Interfaces
{
    /// <summary>
    /// Names the cut types of a machine's file by their codes, as an export configuration's cut
    /// namings set them (see CutTypeNamingCachedFactory).
    /// </summary>
    public interface ICutTypeNameByCodeProvider
    {
    }
}
