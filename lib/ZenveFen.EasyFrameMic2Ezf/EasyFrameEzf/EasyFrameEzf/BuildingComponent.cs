using System.Collections.Generic;

namespace EasyFrameEzf.EasyFrameEzf
{
    /// <summary>
    /// A named building component (a frame) of a bundle, with its parts.
    /// </summary>
    public class BuildingComponent
    {
        public string ComponentName { get; set; }

        public List<Part> Parts { get; set; }
    }
}
