using System.Linq;
using ZenveFen.ElementUtils;

namespace ZenveFen.ElementExtentions.StorageClasses.CNC
{
    /// <summary>
    /// A member of a wall frame (a stud, a plate or a log) as a CNC machine takes it: with its
    /// operations as the machine's command line, and the log data that the log exports sort and
    /// pack by (the member's "Priority", "Crown", "Number in Crown", "Crown Name" and "Pack").
    /// </summary>
    public class WallFrameElement : CNCElement
    {
        public WallFrameElement(CNCElement member) : base(member)
        {
        }

        /// <summary>The operations as the machine takes them: "code,distance," each, set with the operations.</summary>
        public string CommandsString;

        /// <summary>Set with the operations when the log's ends are chamfered.</summary>
        public bool AdditionalCutNeeded;

        /// <summary>The member's place in its list as sorted before it is packed into stock lengths.</summary>
        public int SortedIndex;

        /// <summary>One key for all logs: the logs of a pack packed as one group.</summary>
        public string dummyString = string.Empty;

        public double LenghtenedLenght => memberLenght;

        public double CuttingLenght => memberLenght;

        public string Priority => InstanceElement.GetParameterValueString("Priority");

        public string Crown => InstanceElement.GetParameterValueString("Crown");

        public string NumberInCrown => InstanceElement.GetParameterValueString("Number in Crown");

        public string CrownName => InstanceElement.GetParameterValueString("Crown Name");

        public string Pack => InstanceElement.GetParameterValueString("Pack");

        public string Type_Specification => InstanceElement.GetParameterValueString("Type Specification");

        /// <summary>Whether an "A" or "V" cut is the operation at the member's start.</summary>
        public bool StartAorV()
        {
            return IsAorVAt(0);
        }

        /// <summary>Whether an "A" or "V" cut is the operation at the member's end.</summary>
        public bool EndAorV()
        {
            return IsAorVAt(memberLenght);
        }

        private bool IsAorVAt(double distance)
        {
            return RawCommandsAndDistances != null && RawCommandsAndDistances
                .Any(x => System.Math.Abs(x.Item1 - distance) < 0.01 && (x.Item2 == "A" || x.Item2 == "V"));
        }
    }
}
