/*
 * Holds the bounds and directions for laying out an array of noggings.
 * ContainerOfNoggings.CalculateNumberOfElements takes the distance from StartPoint to MaxPoint as
 * the length to fill.
 */
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    /// <summary>
    /// Limit to insert noggins to array
    /// </summary>
    public class ArrayNoggingsLimits
    {
      

        public XYZ StartPoint;
        public XYZ MaxPoint;
        public XYZ ArrayDirection;
        public XYZ NoggingLeftToRightDirection;
        public  bool LimitIsFromStartToEnd;
        /// <summary>
        /// The parameterless constructor leaves all four XYZ fields null and LimitIsFromStartToEnd
        /// false.
        /// </summary>
        public ArrayNoggingsLimits()
        {
        }


        public ArrayNoggingsLimits(XYZ startPoint, XYZ maxPoint, XYZ arrayDirection, XYZ noggingLeftToRightDirection, bool limitIsFromStartToEnd)
        {
            StartPoint = startPoint;
            MaxPoint = maxPoint;
            ArrayDirection = arrayDirection;
            NoggingLeftToRightDirection = noggingLeftToRightDirection;
            LimitIsFromStartToEnd = limitIsFromStartToEnd;
        }
    }
}
