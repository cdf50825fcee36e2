/*
 * Plain settable holder for a flag and two strings; new instances have null strings and a false
 * flag.
 */
namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    public class PreasembledInfo
    {
        public bool Peassembled { get; set; }

        public string ModuleMark { get; set; }

        public string ModuleType { get; set; }


        public PreasembledInfo()
        {
        }
    }
}
