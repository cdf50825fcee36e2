/*
 * Computes the centre lines of a zigzag brace group laid between two lines, where line1 runs along
 * the placing direction and points are carried across to line2 along a fixed perpendicular vector.
 * GetLinesFromSettings walks from the start of line1 in steps of the configured spacing. Each
 * step's end is projected onto line2 on even steps and onto line1 on odd steps, and the next
 * diagonal starts from that end, which makes consecutive diagonals alternate between the lines.
 * AddLine appends the diagonal and/or a perpendicular nogging line and increments a shared
 * perpendicular counter; that counter then drives the every-second filter and the end offsets of
 * later steps. After the loop, the method may add a final unsymmetrical diagonal up to the end
 * limit, or stretch the last line to the end when filling to the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.BraceGroupAlgorithms {
    public class BraceGroupWarren {
        private readonly BraceGroupSettings _braceGroupSettings;
        private readonly Line               _line1;
        private readonly Line               _line2;
        /// <summary>
        /// Direction of the unbound lines used to carry points from one line to the other. It is
        /// also used to measure the gap between the lines.
        /// </summary>
        private readonly XYZ                _vectorPerpendicularToPlacingDirection;
        private readonly double             _frameHostSlope;
        /// <summary>
        /// Switches how start spacing, end spacing and the end limit are applied in
        /// GetLinesFromSettings.
        /// </summary>
        private readonly bool               _isHeaderBraces;

        public BraceGroupWarren(BraceGroupSettings braceGroupSettings, Line line1, Line line2, XYZ vectorPerpendicularToPlacingDirection, double frameHostSlope, bool isHeaderBraces) {
            _braceGroupSettings                    = braceGroupSettings;
            _line1                                 = line1;
            _line2                                 = line2;
            _vectorPerpendicularToPlacingDirection = vectorPerpendicularToPlacingDirection;
            _frameHostSlope = frameHostSlope;
            _isHeaderBraces                        = isHeaderBraces;
        }

        /// <summary>
        /// Even steps land on line2 and odd steps on line1. The result is null unless the projected
        /// point also projects back onto the other bound line, so accepted points lie within both
        /// lines' extents.
        /// </summary>
        private XYZ FixSegmentEndPoint(int i, XYZ segmentEndPoint) {
            if (i % 2 == 0) {
                segmentEndPoint = GetPerpendicularIntersectionOnLine(segmentEndPoint, _line2);
                if (segmentEndPoint != null) {
                    if (GetPerpendicularIntersectionOnLine(segmentEndPoint, _line1) == null) {
                        segmentEndPoint = null;
                    }
                }
            } else {
                segmentEndPoint = GetPerpendicularIntersectionOnLine(segmentEndPoint, _line1);
                if (segmentEndPoint != null) {
                    if (GetPerpendicularIntersectionOnLine(segmentEndPoint, _line2) == null) {
                        segmentEndPoint = null;
                    }
                }
            }
            return segmentEndPoint;
        }
        /// <summary>
        /// Uses the same alternation as FixSegmentEndPoint but against unbound copies of both
        /// lines, so points beyond the lines' ends can still be projected.
        /// </summary>
        private XYZ FixSegmentEndPointUnbound(int i, XYZ segmentEndPoint) {
            Line line1Unbound = LineUtils.MakeLineUnbound(_line1);
            Line line2Unbound = LineUtils.MakeLineUnbound(_line2);
            if (i % 2 == 0) {
                segmentEndPoint = GetPerpendicularIntersectionOnLine(segmentEndPoint, line2Unbound);
                if (segmentEndPoint != null) {
                    if (GetPerpendicularIntersectionOnLine(segmentEndPoint, line1Unbound) == null) {
                        segmentEndPoint = null;
                    }
                }
            } else {
                segmentEndPoint = GetPerpendicularIntersectionOnLine(segmentEndPoint, line1Unbound);
                if (segmentEndPoint != null) {
                    if (GetPerpendicularIntersectionOnLine(segmentEndPoint, line2Unbound) == null) {
                        segmentEndPoint = null;
                    }
                }
            }
            return segmentEndPoint;
        }

        public List<Line> GetLinesFromSettings() {
            List<Line> lines                     = new List<Line>();
            double     offsetFromPlateToDiagonal = _braceGroupSettings.GetOffset(_frameHostSlope);
            double     offsetBetweenTwoDiagonal  = _braceGroupSettings.GetOffsetOffsetForTwoDiagonalBracesJoin(_frameHostSlope);
            bool       addPerpendiculars         = _braceGroupSettings.AddBridgingNogging;
            bool       addDiagonals              = _braceGroupSettings.AddDiagonalBracing;
            XYZ        placingVector             = VectorUtils.GetVectorOfCurve(_line1);
            var        lineStartPoint            = CurveUtils.GetEndPoint(_line1, 0);
            var        lineEndPoint              = CurveUtils.GetEndPoint(_line1, 1);
            var        endPoint                  = lineEndPoint;
            // Without nogging, each diagonal end is pulled back by half the gap between two
            // joining diagonals: a gap of 0.2 gives 0.1. With nogging, the plate offset is used
            // instead.
            double     effectiveDiagonalOffset   = offsetBetweenTwoDiagonal / 2;
            if (addPerpendiculars) {
                effectiveDiagonalOffset = offsetFromPlateToDiagonal;
            }
            // offsetA applies at the start of line1 and offsetB at its end limit.
            double offsetA = effectiveDiagonalOffset;
            double offsetB = effectiveDiagonalOffset;
            if (!_isHeaderBraces && !addPerpendiculars) {
                offsetA = offsetFromPlateToDiagonal;
                offsetB = offsetFromPlateToDiagonal;
            }
            // Measures the distance from the start of line1 to the point where the perpendicular
            // through that start meets line2. GetSpacing uses it, and the fixed-angle spacing
            // scales it.
            double distanceBetweenLines = IntersectionUtils.GetCurvesIntersectionPoint(_line2, LineUtils.NewLineUnbound(lineStartPoint, _vectorPerpendicularToPlacingDirection), null).DistanceTo(lineStartPoint);
            var    lineLengthCalc = _line1.ApproximateLength;
            // The length is shortened only for groups whose start offset differs from the diagonal
            // offset, which happens when there is no nogging and the plate offset differs from
            // half the diagonal gap.
            if (!_isHeaderBraces && !DoubleUtilities.IsDoublesEqual(offsetA, effectiveDiagonalOffset)) { // разные по длине
                lineLengthCalc -= offsetA;
            }
            double spacing =
                _braceGroupSettings.GetSpacing(
                    lineLengthCalc,
                    distanceBetweenLines,
                    _frameHostSlope
                );
            // Loop iteration cap. For FixedNumber spacing, exactly FixedCount steps are attempted
            // at most.
            int fixedCount = 70;
            if (_braceGroupSettings.SpacingType == BraceGroupSpacingType.FixedNumber) {
                fixedCount = _braceGroupSettings.FixedCount;
            }
            // The first diagonal starts offsetA along line1 from its start.
            var segmentEndPoint = lineStartPoint + placingVector * offsetA;
            // Header braces always use start spacing. Other groups use it only when StartSpacing
            // is non-zero.
            bool isStartSpacing = !_braceGroupSettings.StartSpacing.IsZero() || _isHeaderBraces;
            bool isFillToEnd = _isHeaderBraces || _braceGroupSettings.SpacingType.IsFillToEnd();
            if (isStartSpacing) {
                // если от кельности , общий отступ все равно основан на диагонали
                if (_isHeaderBraces) {
                    // Header braces replace offsetA with StartSpacing. Other groups add
                    // StartSpacing on top of offsetA.
                    segmentEndPoint = lineStartPoint + placingVector * _braceGroupSettings.StartSpacing;
                } else {
                    segmentEndPoint += placingVector * _braceGroupSettings.StartSpacing;
                }
            }
            // End limit: EndSpacing back from the line end, and for non-header groups a further
            // offsetB back.
            var secondSideEndPoint = lineEndPoint - placingVector * _braceGroupSettings.EndSpacing;
            if (!_isHeaderBraces) {// от нижней плиты отнимаем сдвиг
                secondSideEndPoint -= placingVector * offsetB;
            }
            var secondSideLimitPoint = secondSideEndPoint;
            if (_isHeaderBraces) {
                // For header braces the limit ends up EndOffset before the line end. For example,
                // EndSpacing 0.5 and EndOffset 0.2 give end − 0.5 + 0.3, that is end − 0.2.
                secondSideLimitPoint += placingVector * (_braceGroupSettings.EndSpacing - _braceGroupSettings.EndOffset); // делаем в обратную секту сдвиги
            }
            var lineAdded = false;
            XYZ nextStartPoint = null;
            XYZ nextEndPoint;
            int perpendicularCounter = 0;
            // Running mark points along the line, without diagonal offsets. They are used by every
            // group, despite their names. Each step advances the end mark by the spacing, and
            // diagonal ends are derived from it.
            var lastStartPointHeaderBraces = lineStartPoint;
            var lastEndPointHeaderBraces = lineStartPoint;
            if (_isHeaderBraces) {
                lastStartPointHeaderBraces = lastEndPointHeaderBraces = segmentEndPoint;
            }
            // Index of the last step that was accepted. The parity of this index picks the target
            // line for the final diagonal.
            var lastValidCounter = 0;
            for (int i = 0; i < fixedCount; i++) {
                // Spacing is recomputed on every step because, for fixed-angle spacing, the
                // offsets added depend on the step index and the perpendicular counter.
                spacing = GetSpacingForFixedAngle(spacing, lineLengthCalc, distanceBetweenLines, _frameHostSlope, offsetFromPlateToDiagonal, offsetBetweenTwoDiagonal, effectiveDiagonalOffset, i, perpendicularCounter);//пересчитали для фиксированного угла
                nextStartPoint = segmentEndPoint;
                lastStartPointHeaderBraces = lastEndPointHeaderBraces;
                lastEndPointHeaderBraces = lastStartPointHeaderBraces + placingVector * spacing; // промежуточное для фиксированого угла
                nextEndPoint = lastEndPointHeaderBraces + placingVector.Negate() * GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offsetFromPlateToDiagonal, offsetBetweenTwoDiagonal, perpendicularCounter); // если настройка фиксированного угла

                // The first step with start spacing measures its end differently so the start
                // spacing does not shift the first diagonal's length.
                if (isStartSpacing && i == 0) { // первая горизонталь от нижней плиты, отступ не нужен, если крайнее положение
                    if (_isHeaderBraces) {
                        // Header case: the end sits one spacing past the start, less the diagonal
                        // offset and less StartSpacing − StartOffset.
                        nextEndPoint = nextStartPoint + placingVector * spacing -
                                       placingVector * effectiveDiagonalOffset;
                        double comDist = _braceGroupSettings.StartSpacing - _braceGroupSettings.StartOffset;
                        nextEndPoint -= placingVector * comDist;
                        // Resets the mark to one end offset past this shortened end, so later
                        // steps are measured from where the first diagonal actually ended.
                        lastEndPointHeaderBraces = nextEndPoint + placingVector * GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offsetFromPlateToDiagonal, offsetBetweenTwoDiagonal, perpendicularCounter); 
                    } else if (!_braceGroupSettings.MeasureFromBottomPlateAxis) {
                        nextEndPoint = lineStartPoint + placingVector * spacing -
                                       placingVector * GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offsetFromPlateToDiagonal, offsetBetweenTwoDiagonal, perpendicularCounter);
                    } else {
                        // This reduces to start + spacing − effectiveDiagonalOffset. For example,
                        // offset 0.1 and spacing 1.0 put the end 0.9 along line1.
                        nextEndPoint = lineStartPoint + placingVector * effectiveDiagonalOffset + placingVector * spacing -
                                       2 * placingVector * effectiveDiagonalOffset;
                    }
                }
                // Keeps the unprojected end for the unbound fallback below.
                var segmentStartPoint = nextEndPoint;
                nextEndPoint = FixSegmentEndPoint(i, nextEndPoint);
                // Only for header braces filling to the end with a non-zero EndOffset: when the
                // end falls outside the bound lines, a last diagonal may still be drawn to the
                // unbound projection.
                if (nextEndPoint == null && isFillToEnd && _isHeaderBraces && !_braceGroupSettings.EndOffset.IsZero()) {
                    // True when the step start already lies past the end limit along the placing
                    // direction. In that case nothing is added here.
                    var startPointsToSide = VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(secondSideLimitPoint, nextStartPoint), placingVector, 0);
                    if (!startPointsToSide) {
                        lastValidCounter = i;
                        if (segmentStartPoint != null) {
                            segmentStartPoint = FixSegmentEndPointUnbound(i, segmentStartPoint);
                            if (nextStartPoint != null) {
                                lineAdded = AddLine(addDiagonals, lineAdded, lines, nextStartPoint, segmentStartPoint, addPerpendiculars, placingVector, offsetFromPlateToDiagonal, endPoint, ref perpendicularCounter);
                            }
                        }
                        // Leaves lastValidCounter at i − 1, the same value the normal stop below
                        // leaves.
                        lastValidCounter--;
                        break;
                    }
                }
                // A mark past the lines' ends is taken on the unbound lines, so the diagonal below
                // it is still added and the next step starts past the end, as the run then ends.
                lastEndPointHeaderBraces = FixSegmentEndPoint(i, lastEndPointHeaderBraces) ?? FixSegmentEndPointUnbound(i, lastEndPointHeaderBraces);
                // True when the end lies past the end limit in the placing direction.
                var vectorIsSidedWrongWay = VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(secondSideLimitPoint, nextEndPoint), placingVector, 0);
                if (vectorIsSidedWrongWay) {
                    // Non-header groups that fill to the end keep an overshooting diagonal. Every
                    // other group stops at the limit.
                    if (!isFillToEnd || _isHeaderBraces) { // если положение последней диагонали крайнее левое от плиты к брумсу 
                        nextEndPoint = null; // то диагональный как последний не добавится из-за этой проверки
                    }
                }
                lastValidCounter = i;
                // A null end means the step fell outside the lines or past the limit. The run
                // stops, and lastValidCounter drops back to the previous step.
                if (nextEndPoint != null) {
                    if (nextStartPoint != null) {
                        lineAdded = AddLine(addDiagonals, lineAdded, lines, nextStartPoint, nextEndPoint, addPerpendiculars, placingVector, offsetFromPlateToDiagonal, endPoint, ref perpendicularCounter);
                    }
                    // The next diagonal starts one offset past the current mark. The counter minus
                    // one matches the value used for this step's end offset once AddLine has
                    // counted a perpendicular.
                    segmentEndPoint = lastEndPointHeaderBraces + placingVector * GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offsetFromPlateToDiagonal, offsetBetweenTwoDiagonal, perpendicularCounter - 1);
                } else {
                    lastValidCounter--;
                    break;
                }
            }
            nextStartPoint = segmentEndPoint;
            // The final diagonal starts where the next step would have started. It targets the end
            // limit projected onto the line of the next parity, and it is dropped if it would
            // point back against the placing direction. Once added, the fill-to-end pass is
            // skipped.
            var addLastDiagonal = IsAddLastUnsymetricalDiagonalEnabled(_braceGroupSettings);
            if (addLastDiagonal) {
                nextEndPoint = secondSideEndPoint;
                nextEndPoint = FixSegmentEndPoint(++lastValidCounter, nextEndPoint);
                if (!VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(nextStartPoint, nextEndPoint), placingVector, 0)) {
                    nextEndPoint = null;
                }
                if (nextEndPoint != null) {
                    if (nextStartPoint != null) {
                        lineAdded = AddLine(addDiagonals, lineAdded, lines, nextStartPoint, nextEndPoint, addPerpendiculars, placingVector, offsetFromPlateToDiagonal, endPoint, ref perpendicularCounter);
                        isFillToEnd = false;
                    }
                }
            }
            // lineAdded holds whether the last AddLine call counted a perpendicular. The last line
            // is stretched only when it did not.
            if (isFillToEnd) {
                if (!lineAdded) {
                    var last = lines.LastOrDefault();
                    if (last != null) {
                        nextStartPoint = secondSideEndPoint;
                        // The new end goes onto whichever line the last line's end is nearer to,
                        // measured at the projection of line1's end point.
                        if (ProjectionUtils.GetPointProjected(_line2, lineEndPoint).DistanceTo(last.GetEndPoint(1)) < ProjectionUtils.GetPointProjected(_line1, lineEndPoint).DistanceTo(last.GetEndPoint(1))) {
                            nextStartPoint = GetPerpendicularIntersectionOnLine(nextStartPoint, _line2);
                            if (nextStartPoint != null) {
                                if (GetPerpendicularIntersectionOnLine(nextStartPoint, _line1) == null) {
                                    nextStartPoint = null;
                                }
                            }
                        } else {
                            nextStartPoint = GetPerpendicularIntersectionOnLine(nextStartPoint, _line1);
                            if (nextStartPoint != null) {
                                if (GetPerpendicularIntersectionOnLine(nextStartPoint, _line2) == null) {
                                    nextStartPoint = null;
                                }
                            }
                        }
                        var newLastLine = LineUtils.NewLineBound(last.GetEndPoint(0), nextStartPoint);
                        if (newLastLine != null) {
                            // If both points sit on the same line, the new line would run along
                            // the placing direction. It is then rebuilt from the last line's other
                            // end.
                            if (VectorUtils.IsVectorsEqualAnySide(newLastLine.Direction, placingVector)) {
                                newLastLine = LineUtils.NewLineBound(last.GetEndPoint(1), nextStartPoint);
                            }
                            // Replaces the last line rather than adding one, so the line count
                            // stays the same.
                            lines.RemoveAt(lines.Count - 1);
                            lines.Add(newLastLine);
                        }

                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// With nogging, a counter that passes the every-second filter gets the plate offset.
        /// Otherwise the result is half the gap between two diagonals. For example, with
        /// every-second starting from even, counter 1 gives half the gap.
        /// </summary>
        private double GetEndOffsetFromPlateOrOffsetBetweenDiagonals(double offsetFromPlateToDiagonal, double offsetBetweenTwoDiagonal, int perpendicularCounter) {
            bool addPerpendiculars = _braceGroupSettings.AddBridgingNogging;
            if (addPerpendiculars && PassesEverySecondFilter(perpendicularCounter)) {
                return offsetFromPlateToDiagonal;
            }
            return offsetBetweenTwoDiagonal / 2;
        }

        /// <summary>
        /// Only FixedAngle spacing changes the value: tan(Angle) × distanceBetweenLines, with Angle
        /// in radians, so π/4 over a distance of 2 gives 2. The first step adds the plate offset
        /// and the end offset, plus StartSpacing unless measuring from the bottom plate axis. Later
        /// steps add the start and end offsets only when a counter is given, since the default −1
        /// means none.
        /// </summary>
        public double GetSpacingForFixedAngle(double spacing, double length, double distanceBetweenLines, double frameHostSlope, double offsetFromPlateToDiagonal, double offsetBetweenTwoDiagonal, double effectiveDiagonalOffset, int i, int perpendicularCounter = -1) {
            if (_braceGroupSettings.SpacingType == BraceGroupSpacingType.FixedAngle) {
                spacing = Math.Tan(_braceGroupSettings.Angle) * distanceBetweenLines;
                if (i == 0) {
                    if (!_braceGroupSettings.MeasureFromBottomPlateAxis) {
                        spacing += offsetFromPlateToDiagonal;
                        spacing += GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offsetFromPlateToDiagonal, offsetBetweenTwoDiagonal, perpendicularCounter);
                        spacing += _braceGroupSettings.StartSpacing; // если настройка фиксированного угла , то отступ от плиты входит в влияние на сам угол
                    } else {
                        spacing += offsetFromPlateToDiagonal; // если настройка фиксированного угла , то отступ от плиты входит в влияние на сам угол
                        spacing += GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offsetFromPlateToDiagonal, offsetBetweenTwoDiagonal, perpendicularCounter);
                    }
                } else {
                    if (perpendicularCounter != -1) {
                        spacing += GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offsetFromPlateToDiagonal, offsetBetweenTwoDiagonal, perpendicularCounter - 1);
                        spacing += GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offsetFromPlateToDiagonal, offsetBetweenTwoDiagonal, perpendicularCounter);// если настройка фиксированного угла , то отступ от диагоналей входит в влияние на сам угол
                    }
                }
            }
            return spacing;
        }

        /// <summary>
        /// Returns false after adding a diagonal and true after counting a perpendicular. When
        /// neither happens, the incoming value passes through unchanged.
        /// </summary>
        private bool AddLine(bool addDiagonals, bool lastAddedIsPerpendicular, List<Line> lines, XYZ segmentStartPoint, XYZ segmentEndPoint, bool addPerpendiculars, XYZ placingVector, double offsetFromPlateToDiagonal, XYZ endPoint, ref int perpendicularCounter) {
            if (addDiagonals) {
                lastAddedIsPerpendicular = false;
                lines.Add(LineUtils.NewLineBound(segmentStartPoint, segmentEndPoint));
            }
            if (addPerpendiculars) {
                // The perpendicular is placed one plate offset beyond the diagonal's end.
                var  vector            = segmentEndPoint + placingVector * offsetFromPlateToDiagonal;
                Line perpendicularLine = LineUtils.GetPerpendicularLine(_line1, _line2, vector, _vectorPerpendicularToPlacingDirection);
                if (perpendicularLine != null) {
                    var distance = endPoint.GetDistance(ProjectionUtils.GetPointProjected(perpendicularLine, endPoint), 0);
                    // A perpendicular is counted only if it lies at least the plate offset away
                    // from line1's end, and not on it.
                    if (DoubleUtilities.IsMoreOrEqual(distance, offsetFromPlateToDiagonal) && !distance.IsZero()) {
                        if (PassesEverySecondFilter(perpendicularCounter)) {
                            if (!_braceGroupSettings.AddHorizontalAsInvisible) {
                                lines.Add(perpendicularLine);
                            }
                        }
                        lastAddedIsPerpendicular = true;
                        perpendicularCounter++;
                    }
                }
            }
            return lastAddedIsPerpendicular;
        }

        /// <summary>
        /// When every-second is off, every perpendicular passes. When it is on, the parity setting
        /// chooses whether even or odd counters pass.
        /// </summary>
        private bool PassesEverySecondFilter(int perpendicularCounter) {
            if (_braceGroupSettings.AddEverySecondHorizontal) {
                if (_braceGroupSettings.EverySecondHorizontalStartsFromEvenNumber) {
                    return perpendicularCounter % 2 == 0;
                }
                return perpendicularCounter % 2 == 1;
            }
            return true;
        }

        /// <summary>
        /// Intersects the given line with an unbound line through the point along the perpendicular
        /// vector.
        /// </summary>
        private XYZ GetPerpendicularIntersectionOnLine(XYZ segmentEndPoint, Line line) {
            return IntersectionUtils.GetCurvesIntersectionPoint(line, LineUtils.NewLineUnbound(segmentEndPoint, _vectorPerpendicularToPlacingDirection), null);
        }

        /// <summary>
        /// All three settings must hold: diagonal bracing, the last-diagonal option, and a spacing
        /// type that allows a last diagonal.
        /// </summary>
        public static bool IsAddLastUnsymetricalDiagonalEnabled(BraceGroupSettings braceGroupSettings) {
            return braceGroupSettings.AddDiagonalBracing && braceGroupSettings.AddLastDiagonal && braceGroupSettings.SpacingType.IsValidForAddLastDiagonal();
        }
    }
}
