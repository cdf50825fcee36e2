using System.Collections.Generic;

namespace ZenveFen.GeometryAnalyzer.Models
{
    /// <summary>
    /// A possible cut found on an element, before it is worked out into a cut: the faces that the
    /// cut leaves in the element.
    /// </summary>
    public class CutInfo
    {
        public List<FaceInfo> AllFaces { get; set; } = new List<FaceInfo>();
    }
}
