using System.Collections.Generic;

namespace EasyFrameEzf.EasyFrameEzf
{
    /// <summary>
    /// A named bundle of a job, with its building components.
    /// </summary>
    public class Bundle
    {
        public string BundleName { get; set; }

        public List<BuildingComponent> BuildingComponents { get; set; }
    }
}
