using System.Collections.Generic;

namespace EasyFrameEzf.EasyFrameEzf
{
    /// <summary>
    /// A named job of a batch, with its bundles.
    /// </summary>
    public class Job
    {
        public string JobName { get; set; }

        public List<Bundle> Bundles { get; set; }
    }
}
