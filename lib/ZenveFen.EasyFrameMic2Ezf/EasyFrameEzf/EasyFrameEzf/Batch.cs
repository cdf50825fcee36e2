using System.Collections.Generic;

namespace EasyFrameEzf.EasyFrameEzf
{
    /// <summary>
    /// The root of an EasyFrame file: the jobs that it holds, written as XML.
    /// </summary>
    public class Batch
    {
        public List<Job> Jobs { get; set; }
    }
}
