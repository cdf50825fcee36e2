/*
 * Holds a display text and an untyped value as one selectable entry.
 */
using System.ComponentModel;

namespace ZenveFen.CncWood.Forms.Converters
{
    public class EnumerationMember
    {
        public string Description { get; set; }
        public object Value { get; set; }
    }
}
