namespace ZenveFen.SplitExtentions.Models
{
    /// <summary>
    /// What identifies a face: the stable representation of its reference.
    /// </summary>
    public class FaceM
    {
        public string StableReprezentationGuid { get; set; }
    }
}
