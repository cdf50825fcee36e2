/*
 * Holds the center, start and end translations of a join item turned on its Y side. It also
 * records whether the axis the item uses points to the external side, to the internal side, or to
 * neither.
 */
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Translations for beam that must be rotated on Y side (270degres)
    /// </summary>
    public class RotatedYCustomJoinItemTranslations : CustomJoinItemTranslations
    {
        public JoinItemRotatedPositionType RotatedPosition { get; set; }

        public JoinItemRotatedPositionType IsExternalInternal { get; set; } = JoinItemRotatedPositionType.Center;

        public RotatedYCustomJoinItemTranslations(JoinItemRotatedPositionType rotatedPosition)
        {
           RotatedPosition = rotatedPosition;
        }

        public RotatedYCustomJoinItemTranslations() : base()
        { 
        }

        //Sets start/end points in relation to center that is defined by drawing
        public void SetStartEndFromCenter(double dimensionInYAxis, XYZ startToEndDirection)
        {
            // Places the end and start points half of dimensionInYAxis on either side of the
            // center, along startToEndDirection. Example: center (0,0,0), direction (0,1,0) and
            // size 4 give end (0,2,0) and start (0,-2,0).
            TranslationToEnd = TranslationToCenter + startToEndDirection * dimensionInYAxis / 2d;
            TranslationToStart = TranslationToCenter - startToEndDirection * dimensionInYAxis / 2d;
        }

        public void SetDelta(XYZ delta)
        {
            // Moves all three points by the same vector, so their spacing stays as set.
            TranslationToCenter = TranslationToCenter + delta;
            TranslationToEnd = TranslationToEnd + delta;
            TranslationToStart = TranslationToStart + delta;
        }

        public void SetIsExternalInternal(XYZ externalAxis, XYZ usedAxis)
        {

            // A usedAxis equal to externalAxis gives External, one equal to its opposite gives
            // Internal, and any other direction gives Center.
            if (VectorUtils.IsVectorsEqual(externalAxis, usedAxis))
            {
                IsExternalInternal = JoinItemRotatedPositionType.External;
            }
            else if (VectorUtils.IsVectorsEqual(externalAxis.Negate(), usedAxis))
            {
                IsExternalInternal = JoinItemRotatedPositionType.Internal;
            }
            else
            {
                IsExternalInternal = JoinItemRotatedPositionType.Center;
            }
        }
    }
}
