using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Revit.FramingExtensions4D.Classes.Bounding;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Здесь храняться боксы, которые в каждом фрейме создаются, т.е. в каждом слое фрейма создается такой класс
    /// Если по боксам проверки пошли не так, то соответственнро будет не один фрейм, а несколько, т.к. максимальное число элементов вычисляется по этим зонам защиты
    /// </summary>
    public class ProtectionZones
    {
        /// <summary>
        /// Boxes of opening elements checked against the insert line and its two offset copies;
        /// replaced wholesale by SetOpeningElementBoxes, so callers must pass a non-null list.
        /// </summary>
        public List<OrientedXYZBox> OpeningElementBoxes = new List<OrientedXYZBox>();
        public List<OrientedBoundingBoxFromElements> VerticalBlockBoxes = new List<OrientedBoundingBoxFromElements>();
        /// <summary>
        /// Stays null until SetOpeningElementBoxes supplies it;
        /// GetIntersectedSeparateOpeningElements then returns an empty list.
        /// </summary>
        private List<OrientedBoundingBoxFromElements> _kingsAndTrimmersSeparately;

        public ProtectionZones()
        {
        }

        /// <summary>
        /// The default of null for kingsAndTrimmersSeparately clears any earlier separate boxes, so
        /// a second call without it turns off the separate-element check.
        /// </summary>
        internal void SetOpeningElementBoxes(List<OrientedXYZBox> openingBoxes,
                                             List<OrientedBoundingBoxFromElements> kingsAndTrimmersSeparately = null)
        {
            _kingsAndTrimmersSeparately = kingsAndTrimmersSeparately;
            OpeningElementBoxes = openingBoxes;
        }



        /// <summary>
        /// Only boxes of StudType.AdditionalVerticalBlock are collected; this replaces the previous
        /// list rather than adding to it.
        /// </summary>
        internal void SetVerticalBlockBoxes(TotalFrame frame, Document doc)
        {
            VerticalBlockBoxes = LimiitingFrameBoxesUtils.GetBoxes(frame, doc, new List<StudType>
            {
                StudType.AdditionalVerticalBlock
            });
        }



        /// <summary>
        /// Проверяет не пересекает ли линия стойки элементы проема или сами стойки проема
        /// </summary>       
        internal bool IntersectsOpeningElements(Line insertLine,
                                                FamilySymbol fs,
                                                XYZ leftToRightDirection,
                                                out string intersectingOpeningUid,
                                                bool isRotatedElement = false)
        {
            return IntersectsOpeningOrItsFullWidthWihOpeningElements(insertLine, fs, leftToRightDirection, out intersectingOpeningUid, isRotatedElement);
        }


        /// <summary>
        /// Проверяет пересекает ли линия insertLine с боксами из _kingsAndTrimmersSeparately. Когда находит хоть один, возвращает список найденный пересечений
        /// </summary>
        internal List<OrientedBoundingBoxFromElements> GetIntersectedSeparateOpeningElements(Line insertLine,
                                                                      FamilySymbol fs,
                                                                      XYZ leftToRightDirection,
                                                                      bool isRotatedElement = false)
        {
            List<OrientedBoundingBoxFromElements> intersections = new List<OrientedBoundingBoxFromElements>();

            // A null or empty list skips the geometry work and yields an empty result, never null.
            if (_kingsAndTrimmersSeparately?.Any() == true)
            {

                // Half the member width on each side, so the three tested lines cover the member's
                // full footprint; for example b = 0.15 gives lines at -0.075, 0 and +0.075 along
                // leftToRightDirection.
                double offset = GetOffset(fs, isRotatedElement); //добавил, чтобы учесть еще ширину балки

                Line lineFirstProtection = LineUtils.MoveLine(insertLine,
                                         leftToRightDirection * offset);

                Line lineSecondProtection = LineUtils.MoveLine(insertLine, leftToRightDirection.Negate() * offset);

                // A box is reported if any of the three lines touches it, and every matching box
                // is returned, not just the first.
                intersections = _kingsAndTrimmersSeparately
                    .FindAll(openingElementBox => openingElementBox.IsIntersecting(insertLine) ||
                        openingElementBox.IsIntersecting(lineFirstProtection) ||
                        openingElementBox.IsIntersecting(lineSecondProtection));


            }

            return intersections;
        }


        /// <summary>
        /// Проверяет не попадает ли вычисленное место во внутреннюю зону проемов
        /// К примеру, есть упор внизу, к нему перпендикулярно стойки, важно чтобы стойка не залезла во внутренние стойки окна
        /// Параметр isRotatedElement указывает на то, что проверяем элемент, размещенный не на проеме, а на элементе, далее я буду вычислять
        /// радиус элемента исходя не из длины, а ширины
        /// </summary>
        internal bool IntersectsOpeningOrItsFullWidthWihOpeningElements(Line insertLine, FamilySymbol fs, XYZ leftToRightDirection,
                                                                                out string intersectingOpeningUid, bool isRotatedElement = false)
        {
            // The offset is computed before the checks because both protection lines and the block
            // sample lines depend on it.
            double offset = GetOffset(fs, isRotatedElement);

            // Opening boxes are tested in order: centre line, right edge, left edge; the first hit
            // returns, so intersectingOpeningUid names the box hit by the earliest line that hits.
            if (OrientedXyzBoxUtils
                .IsLineIntersectingBoxes(insertLine,
                OpeningElementBoxes,
                out intersectingOpeningUid))
            {
                return true;
            }

            Line lineFirstProtection = LineUtils.MoveLine(insertLine,
                                                          leftToRightDirection * offset);

            if (OrientedXyzBoxUtils
                .IsLineIntersectingBoxes(lineFirstProtection,
                OpeningElementBoxes,
                out intersectingOpeningUid))
            {
                return true;
            }
            Line lineSecondProtection = LineUtils.MoveLine(insertLine,
                                                          leftToRightDirection.Negate() * offset);


            if (OrientedXyzBoxUtils
                .IsLineIntersectingBoxes(lineSecondProtection,
                OpeningElementBoxes,
                out intersectingOpeningUid))
            {
                return true;
            }

            // Sample lines across the member width for the vertical block test; stepping from the
            // left edge by offset/4 gives positions at 1/4, 2/4, 3/4, 5/4 and 6/4 of the half
            // width, while 4/4 equals insertLine and 8/4 equals lineFirstProtection already in the
            // list.
            List<Line> lines = new List<Line>
            {
                //прямаявставки
                insertLine,
                //две крайний, которые учитывают толщину fs
                lineFirstProtection,
                lineSecondProtection,
                //5
                LineUtils.MoveLine(lineSecondProtection, leftToRightDirection * offset / 4),
                LineUtils.MoveLine(lineSecondProtection, leftToRightDirection * offset / 4 * 2),
                LineUtils.MoveLine(lineSecondProtection, leftToRightDirection * offset / 4 * 3),
                LineUtils.MoveLine(lineSecondProtection, leftToRightDirection * offset / 4 * 5),
                LineUtils.MoveLine(lineSecondProtection, leftToRightDirection * offset / 4 *6),

            };


            // A null VerticalBlockBoxes counts as no intersection; touches of zero length do not
            // count and the inner width of the block is considered.
            return VerticalBlockBoxes?.Any(box =>
            lines.Any(l => box.IsIntersecting(l, zeroDoesntCount: true, considereInnerWidth: true))) ?? false;

        }

        /// <summary>
        /// A rotated element sits across its host, so its half width is taken from H instead of B.
        /// </summary>
        private static double GetOffset(FamilySymbol fs, bool isRotatedElement)
        {
            double offset;
            if (!isRotatedElement)
            {

                offset = fs.GetB() / 2;
            }
            else
            {
                offset = fs.GetH() / 2;
            }

            return offset;
        }
    }
}
