

/*
 * Singly linked node whose successor is set once by the constructor.
 */
namespace ZenveFen.Revit.FramingDimensioning.Common.Structures
{
    public class ChainElement
    {
        public ChainElement(ChainElement next)
        {
            Next = next;
        }

        public ChainElement Next { get; private set; }
    }
}
