/*
 * Declares two outcome enums, each Success or Failed, for XML validation and reading.
 */
using System.Xml.Schema;
using System.Xml.Serialization;
namespace ZenveFen.Utilities.XMLUtils
{
    public enum ValidationResult { Success, Failed }
    public enum ReadResult { Success, Failed }
}
