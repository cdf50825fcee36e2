/*
 * Holds the cripple settings of an opening and turns them into placement data: how many cripples
 * fit along a length, at what spacing, and between which points. Settings come in through the
 * TopCrippleSettings or BottomCrippleSettings constructors and ApplySettings, and go back out
 * through the matching Get methods. GetTopCriplleSpacing does the count and spacing arithmetic,
 * and CalculateTopDiagonalData adjusts that result for Warren and Diagonal panels.
 * GetCripplePlacementData asks a strategy for the counts, then adds the start and end points
 * worked out from OpeningLeftSideCurve and the frame's left-to-right vector. OpeningLeftSideCurve
 * must be set before any start or end point is requested.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.CollectionExtensions;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple.PlacementDataCalculationStrategies;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Frame;
using System.Xml.Serialization;
using System.Windows;
using ZenveFen.Geometry;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class CrippleStudManager : TrimmerStudManager
    {
        /// <summary>
        /// Defaults of two studs and a spacing of 2 apply only until settings are applied.
        /// </summary>
        public int StudCount { get; set; } = 2;

        public bool DistributeBySpacing { get; set; } = true;
        public bool AlignBottomCripplesWithTopCripples { get; set; } = true;
        public bool TopAndBottomCripplesAreSame { get; set; } = true;
        public double BottomCrippleStudSpacing { get; set; } = 2;
        public double TopCrippleStudSpacing { get; set; } = 2;

        public ProfileCurve OpeningLeftSideCurve { get; set; }

        public double StartOffset { get; set; }

        /// <summary>
        /// Not serialized, so this value and AllignCripplesWithStuds go back to their defaults
        /// whenever the manager is read from XML.
        /// </summary>
        [XmlIgnore]
        public double StartOffsetSpacing { get; set; }

        public CrippleType CriplePanelType { get; set; }

        //Partially configured using settings
        public bool UseTrimmerFamilyForTopCripples { get; set; }
        public double TopCrippleDiagonalOffset { get; set; }
        public bool DiagonalPlacingCripple { get; set; }

        [XmlIgnore]
        public bool AllignCripplesWithStuds { get; set; }

        public double Length { get; set; }

        public CrippleSpacingType SpacingType { get; set; }

        #region Confguration

        public CrippleStudManager()
        {

        }

        public CrippleStudManager(int count) : base(count)
        {

        }

        public CrippleStudManager(TopCrippleSettings settings) : base(settings.StudCount)
        {

            ApplySettings(settings);

        }

        /// <summary>
        /// Left and right counts are both set to the single StudCount, so the two sides always
        /// start out equal.
        /// </summary>
        public void ApplySettings(TopCrippleSettings settings)
        {

            this.StudCount = settings.StudCount;
            this.CountLeft = this.CountRight = this.StudCount;
            this.TopCrippleStudSpacing = settings.Spacing;
            this.DiagonalPlacingCripple = settings.DiagonalPlacing;
            this.TopCrippleDiagonalOffset = settings.DiagonalOffset;
            this.DistributeBySpacing = settings.DistributeBySpacing;
            this.TopAndBottomCripplesAreSame = settings.TopAndBottomCripplesAreSame;
            this.CriplePanelType = settings.PanelType;
            this.SpacingType = settings.SpacingType;
            this.UseTrimmerFamilyForTopCripples = settings.UseTrimmerFamilyForTopCripples;
            this.Rotate180First = settings.Rotate180;

        }


        public TopCrippleSettings GetTopCrippleSettings()
        {
            return new TopCrippleSettings()
            {
                Spacing = this.TopCrippleStudSpacing,
                DiagonalPlacing = this.DiagonalPlacingCripple,
                DiagonalOffset = this.TopCrippleDiagonalOffset,
                DistributeBySpacing = this.DistributeBySpacing,
                StudCount = this.StudCount,
                PanelType = this.CriplePanelType,
                SpacingType = this.SpacingType,
                UseTrimmerFamilyForTopCripples = this.UseTrimmerFamilyForTopCripples,

                Rotate180 = this.Rotate180First,
                TopAndBottomCripplesAreSame = TopAndBottomCripplesAreSame,
            };
        }

        public CrippleStudManager(BottomCrippleSettings settings) : base(settings.StudCount)
        {
            ApplySettings(settings);
        }

        public void ApplySettings(BottomCrippleSettings settings)
        {
            AlignBottomCripplesWithTopCripples = settings.AlignBottomCripplesWithTopCripples;
            StudCount = settings.StudCount;
            CountLeft = CountRight = StudCount;
            // Bottom settings also overwrite TopCrippleStudSpacing, and GetTopCriplleSpacing reads
            // that property, so bottom cripples are laid out with the bottom spacing. Panel type
            // and the diagonal options are left as they were.
            TopCrippleStudSpacing = BottomCrippleStudSpacing = settings.Spacing;
            DistributeBySpacing = settings.DistributeBySpacing;
            UseTrimmerFamilyForTopCripples = settings.UseTrimmerFamilyForTopCripples;
            Rotate180First = settings.Rotate180First;
            this.SpacingType = settings.SpacingType;
        }

        /// <summary>
        /// Reads BottomCrippleStudSpacing, so a round trip through
        /// ApplySettings(BottomCrippleSettings) returns the same spacing.
        /// </summary>
        public BottomCrippleSettings GetBottomCrippleSettings()
        {
            return new BottomCrippleSettings()
            {
                AlignBottomCripplesWithTopCripples = this.AlignBottomCripplesWithTopCripples,
                Spacing = this.BottomCrippleStudSpacing,
                DistributeBySpacing = this.DistributeBySpacing,
                StudCount = this.StudCount,
                UseTrimmerFamilyForTopCripples = this.UseTrimmerFamilyForTopCripples,
                Rotate180First = this.Rotate180First,
                SpacingType = this.SpacingType,
            };
        }
        #endregion

        /// <summary>
        /// Example with spacing 2 and length 7, distributed by spacing: Ceiling(3.5) - 1 = 3
        /// panels; 7/3 = 2.33 misses 2 by 0.33, while 7/4 = 1.75 misses it by 0.25, so 4 panels are
        /// used. That gives 3 studs at a spacing of 1.75.
        /// </summary>
        public static void GetTopCriplleSpacing(CrippleStudManager topCrippleStudsManager, double length, out int neededCountOfStuds, out double spacing, out int maxCountOfPanels)
        {
            var spac = topCrippleStudsManager.TopCrippleStudSpacing;
            maxCountOfPanels = (int)Math.Ceiling(length / spac) - 1;

            // A length of at most one spacing gives zero panels here; one panel is the minimum, so
            // the division at the end never uses zero from this path.
            if (maxCountOfPanels == 0)
            {
                maxCountOfPanels = 1;
            }

            // With a fixed count, StudCount studs split the length into StudCount + 1 equal
            // panels, and the spacing setting is ignored.
            if (!topCrippleStudsManager.DistributeBySpacing)
            {
                maxCountOfPanels = topCrippleStudsManager.StudCount + 1;

            }
            else
            {
                // One extra panel is added when it brings the actual spacing closer to the
                // requested one. Example with length 4 and spacing 2: 4/1 misses by 2 and 4/2
                // misses by 0, so two panels with one stud between them.
                if (Math.Abs(spac - length / maxCountOfPanels) >
                    Math.Abs(spac - length / (maxCountOfPanels + 1)))
                {
                    maxCountOfPanels = maxCountOfPanels + 1;
                }
            }

            neededCountOfStuds = maxCountOfPanels - 1;

            // A single panel still reports one stud. With a fixed count and StudCount 0 this also
            // gives one, which CalculateTopDiagonalData resets to zero.
            if (maxCountOfPanels == 1)
            {
                neededCountOfStuds = 1;
            }



            // For Warren panels the stud count equals the panel count instead of panels minus one.
            if (topCrippleStudsManager.CriplePanelType == CrippleType.Warren)
            {
                if (!topCrippleStudsManager.DistributeBySpacing)
                {
                    maxCountOfPanels = topCrippleStudsManager.StudCount;
                    neededCountOfStuds = topCrippleStudsManager.StudCount;
                }
                else
                {
                    neededCountOfStuds = maxCountOfPanels;
                }
            }


            if (neededCountOfStuds < 0)
            {
                neededCountOfStuds = 0;
            }

            // A length shorter than one spacing gets no cripples at all, whatever the count
            // branches gave. Example: length 1.5 with spacing 2 gives one panel, then zero studs,
            // at a spacing of 1.5.
            if (length < spac)
            {
                neededCountOfStuds = 0;
            }

            spacing = length / maxCountOfPanels;
        }

        /// <summary>
        /// Builds on GetTopCriplleSpacing and returns the number of members to place; startOffset
        /// is always 0.
        /// </summary>
        public int CalculateTopDiagonalData(double length, out double spacing, out double startOffset)
        {
            int neededCountOfStuds;
            int maxCountOfPanels;

            GetTopCriplleSpacing(this, length, out neededCountOfStuds, out spacing, out maxCountOfPanels);

            if (CriplePanelType == CrippleType.Warren)
            {
                // For Warren panels TopCrippleDiagonalOffset is taken off the length before it is
                // split into panels.
                spacing = (length - TopCrippleDiagonalOffset) / maxCountOfPanels;
            }


            
            // The count is doubled for every panel type. Diagonal then adds one more, so 3 studs
            // become 7 members.
            neededCountOfStuds *= 2;
            

            if (CriplePanelType == CrippleType.Diagonal)
            {
                neededCountOfStuds++;

                if (maxCountOfPanels == 1)
                {
                    // With a single Diagonal panel the spacing is halved, so length 1.5 gives
                    // 0.75.
                    spacing = spacing / 2;
                }
            }


            // Matches IsUseFixedNumberAndZero: a fixed count of zero means no cripples, which
            // overrides the single stud that GetTopCriplleSpacing reports.
            if (!DistributeBySpacing && this.StudCount == 0)
            {
                neededCountOfStuds = 0;
            }

            startOffset = 0;

            return neededCountOfStuds;
        }

        /// <summary>
        /// The factory picks a strategy from this manager's settings; for bottom cripples that
        /// choice is replaced by a CenteredStrategy.
        /// </summary>
        private CripplePlacementData GetSimpleCripplePlacementData(double length, bool isBottom = false)
        {
            var criplePlacemendDataCalculationStrategyFactory =
                new CriplePlacemendDataCalculationStrategyFactory(this).Create();
            if (isBottom)
            {
                criplePlacemendDataCalculationStrategyFactory = new CenteredStrategy(this, isBottom);
            }

            var data = criplePlacemendDataCalculationStrategyFactory.CalculateTopCrippleData(length);

            return data;
        }

        public CripplePlacementData GetCripplePlacementData(double length, TotalFrame frame, Document doc, FrameOpening fOpening = null, bool isBottom = false, bool specialCaseIsBottom = false)
        {
            // Only specialCaseIsBottom chooses the calculation strategy; isBottom is used just to
            // pick which end of the left side curve the zone starts from.
            var data = GetSimpleCripplePlacementData(length, specialCaseIsBottom);

            // The zone starts at the shifted left-side point and runs length along the frame's
            // left-to-right vector. InitialOffset is the same shift used to move that start point.
            data.GeomericInfo = new CripplePlacementAdditionalData()
            {
                CrippleZoneStartPoint = GetCrippleStartPoint(frame, doc, isBottom, fOpening),
                CrippleZoneEndPoint = GetCrippleEndPoint(frame, doc, length, isBottom, fOpening),

                InitialOffset = GetInitialOffset(frame, doc, fOpening)
            };


            //Special case for 'DrawBottomCrippleOnlyOnFirstRun'
            data = new LengthenCrippleZoneSpecialCaseTop(frame, doc).LengthenTopCrippleZone(data, fOpening);



            return data;
        }

        /// <summary>
        /// True when a fixed count of zero is requested, the case in which no cripples are
        /// produced.
        /// </summary>
        public bool IsUseFixedNumberAndZero()
        {
            return !DistributeBySpacing && StudCount == 0;
        }

        public XYZ GetCrippleStartPoint(TotalFrame frame, Document doc, bool isBottom,
            FrameOpening fOpening = null)
        {
            var crippleStartPoint = GetCrippleStartPointOnOpeningProfile(isBottom);

            var newInitOffset = GetInitialOffset(frame, doc, fOpening);
            // The start point moves against the left-to-right direction by the initial offset. An
            // offset of 0.2 puts the zone 0.2 to the left of the curve point.
            var crippleStartPoint1 = crippleStartPoint + frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * newInitOffset;
            return crippleStartPoint1;
        }

        /// <summary>
        /// Bottom cripples start at the start point of the left side curve, and top cripples start
        /// at its end point.
        /// </summary>
        private XYZ GetCrippleStartPointOnOpeningProfile(bool isBottom)
        {
            if (isBottom)
            {
                return OpeningLeftSideCurve.GetStartPoint();
            }

            return OpeningLeftSideCurve.GetEndPoint();
        }

        /// <summary>
        /// Without an opening the offset is 0, so the zone starts exactly on the curve. Otherwise
        /// the offset is taken from the opening's left side, and the width that call also returns
        /// is discarded.
        /// </summary>
        private static double GetInitialOffset(TotalFrame frame, Document doc, FrameOpening fOpening)
        {
            double initOffset = 0;
            if (fOpening != null)
            {
                Double width;
                initOffset = TopCrippleSegmentsCalculator.GetTopCrippleInitialOffset(fOpening, frame, doc, FrameSide.Left, out width);
            }

            return initOffset;
        }

        public XYZ GetCrippleEndPoint(TotalFrame frame, Document doc, double length, bool isBottom, FrameOpening fOpening = null)
        {
            // Computes the start point again with the same arguments, so start and end always stay
            // exactly length apart.
            var crippleStartPoint1 = GetCrippleStartPoint(frame, doc, isBottom, fOpening);

            var endPoint = crippleStartPoint1 + frame.CommonWallFrameInfo.FrameV.LeftToRight * length;
            return endPoint;
        }

        //Vertical Cripples from LeftStuds and RightStuds contains only 1 segment.
        //Alternative is searching all segments
        public void ClearNonFirstLeftSegments(Document doc)
        {
            // The null-conditional chain makes a missing LeftStuds or segment list compare as
            // false, so nothing happens in that case.
            if (LeftStuds?.Segments?.Count > 1)
            {
                try
                {
                    // Beams of every segment after the first are removed from the document before
                    // those segments are dropped from the list. Any exception is swallowed, which
                    // can leave only part of this done.
                    LeftStuds.Segments.Skip(1).ForEachExt(s => { s.RemoveAllBeams(doc); });
                    LeftStuds.Segments.RemoveRange(1, LeftStuds.Segments.Count - 1);
                }
                catch
                {
                }
            }
        }
    }
}
