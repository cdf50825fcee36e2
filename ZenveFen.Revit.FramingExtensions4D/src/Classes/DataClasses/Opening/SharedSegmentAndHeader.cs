/*
 * Data classes that tie a shared opening segment to the header framed over it, plus the lists that
 * hold and search them. SharedSegmentAndHeaderSimple carries one Header with its settings, the
 * document, the frame vectors and the layer width. SharedSegmentAndHeader adds a second,
 * top-support header. SharedHeaders and SharedHeadersSimple create items from a segment and
 * default opening settings, and find them by in-between join, in-between uid or opening uid.
 * SharedBetweenOpenings<T> pairs any item with its owners' ids. SharedOpeningSegmentWithInBetweens
 * holds a segment with its in-between joins and end lengthening values, and can rebuild the line
 * as it was before lengthening. Doc and Fv are excluded from XML, so they are null after
 * deserialization until set again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{

    /// <summary>
    /// Store information obout family instance
    /// </summary>
    public class SharedSegmentAndHeader : SharedSegmentAndHeaderSimple
    {
        /// <summary>
        /// Parameterless constructor, which XmlSerializer needs to create the object; it leaves
        /// Doc, Fv and both headers null.
        /// </summary>
        public SharedSegmentAndHeader()
            : base()
        {
        }

        public SharedSegmentAndHeader(Document doc, FrameVectorBase fv, double currentLayerWidth)
            : base(doc, fv, currentLayerWidth)
        {
        }

        /// <summary>
        /// Second header carried next to the inherited Header; the SharedSegmentAndHeaderSimple
        /// constructor that takes an old-format item turns it into a standalone Header.
        /// </summary>
        public OpeningHeader TopSupportHeader { get; set; }
        public OpeningHeaderSettings TopSupportHeaderSettings { get; set; }

        /// <summary>
        /// Reads the frame vectors and the current layer width from the TotalFrame, then delegates
        /// to the constructor below.
        /// </summary>
        public SharedSegmentAndHeader(
            FrameOpening fOpening,
            Document doc,
            TotalFrame totalWallFrame)
            : this(
                  fOpening,
                  doc,
                  totalWallFrame.CommonWallFrameInfo.FrameV,
                  totalWallFrame.GetCurrentLayerWidth())
        {
        }

        public SharedSegmentAndHeader(
            FrameOpening fOpening,
            Document doc,
            FrameVectorBase fv,
            double currentLayerWidth)
            : this(doc, fv, currentLayerWidth)
        {
            // With a null opening only Doc, Fv and CurrentLayerWidth are set, and both headers and
            // their settings stay null.
            if (fOpening != null)
            {
                // Header is assigned the opening's own header object, so later changes made
                // through SetHeaderSettings also show through fOpening.OpeningHeader.
                Header = fOpening.OpeningHeader;

                HeaderSettings = new OpeningHeaderSettings();

                // Type, skylight flag and slope rotation come from the header itself, while the
                // custom connection and layered types come from the opening settings.
                HeaderSettings.HeaderType = Header.HeaderType;
                HeaderSettings.CustomConnection = fOpening.OpeningSettings.CustommHeaderType;
                HeaderSettings.IsSkylightLike = Header.IsSkylightLike;
                HeaderSettings.RotateBySlope = Header.RotateBySlope;
                HeaderSettings.HeaderLayeredTypes = fOpening.OpeningSettings.HeaderTypes;

                // The top-support header is filled the same way, but its custom connection and
                // layered types come from the top-support fields of the opening settings.
                TopSupportHeader = fOpening.TopSupportHeader;
                TopSupportHeaderSettings = new OpeningHeaderSettings();

                TopSupportHeaderSettings.HeaderType = TopSupportHeader.HeaderType;
                TopSupportHeaderSettings.CustomConnection = fOpening.OpeningSettings.CustommTopSupportHeaderType;
                TopSupportHeaderSettings.IsSkylightLike = TopSupportHeader.IsSkylightLike;
                TopSupportHeaderSettings.RotateBySlope = TopSupportHeader.RotateBySlope;
                TopSupportHeaderSettings.HeaderLayeredTypes = fOpening.OpeningSettings.TopSupportHeaderTypes;
            }
        }

        /// <summary>
        /// Stores the settings and copies type, skylight flag and slope rotation onto Header, which
        /// must already be set; the custom connection and layered types live only in the settings.
        /// </summary>
        internal void SetHeaderSettings(OpeningHeaderSettings headerSettings)
        {
            HeaderSettings = headerSettings;
            Header.HeaderType = headerSettings.HeaderType;
            Header.IsSkylightLike = headerSettings.IsSkylightLike;
            Header.RotateBySlope = headerSettings.RotateBySlope;
        }

    }

    /// <summary>
    /// Item with a single header, used for top supports through SharedHeadersSimple.
    /// </summary>
    public class SharedSegmentAndHeaderSimple: SharedSegmentAndSillHeaderBase
    {
        public SharedSegmentAndHeaderSimple()
        {
        }

        /// <summary>
        /// Sets only the context values; SharedSegment, Header and HeaderSettings stay null until
        /// the caller assigns them.
        /// </summary>
        public SharedSegmentAndHeaderSimple(Document doc, FrameVectorBase fv, double currentLayerWidth)
        {
            Doc = doc;
            Fv = fv;
            CurrentLayerWidth = currentLayerWidth;
        }

        /// <summary>
        /// Builds a single-header item from an older combined item: its top-support header and
        /// settings become this item's Header and HeaderSettings, and its Uid and SharedSegment are
        /// reused, so both items refer to the same segment object.
        /// </summary>
        public SharedSegmentAndHeaderSimple(SharedSegmentAndHeader oldFormatTopSupport, Document doc, FrameVectorBase fv, double currentLayerWidth) 
            : this(doc,fv, currentLayerWidth)
        {
            Header = oldFormatTopSupport.TopSupportHeader;
            HeaderSettings = oldFormatTopSupport.TopSupportHeaderSettings;
            this.Uid = oldFormatTopSupport.Uid;
            this.SharedSegment = oldFormatTopSupport.SharedSegment;
        }

        public OpeningHeader Header { get; set; }
        public OpeningHeaderSettings HeaderSettings { get; set; }
        /// <summary>
        /// Doc and Fv are runtime context and are not written to XML; CurrentLayerWidth is written.
        /// </summary>
        [XmlIgnore]
        public Document Doc { get; set; }
        [XmlIgnore]
        public FrameVectorBase Fv { get; set; }
        public double CurrentLayerWidth { get; set; }

        /// <summary>
        /// Same steps as the derived class's method: Header must be non-null before calling, or
        /// assigning its fields throws.
        /// </summary>
        internal void SetHeaderSettings(OpeningHeaderSettings headerSettings)
        {
            HeaderSettings = headerSettings;
            Header.HeaderType = headerSettings.HeaderType;
            Header.IsSkylightLike = headerSettings.IsSkylightLike;
            Header.RotateBySlope = headerSettings.RotateBySlope;
        }

        /// <summary>
        /// Decided from Header.HeaderType, not from HeaderSettings; the two agree once
        /// SetHeaderSettings has run.
        /// </summary>
        public bool IsCustom()
        {
            return OpeningHeaderTypeUtils.IsCustomHeader(Header.HeaderType);
        }
    }

    /// <summary>
    /// List of single-header items, for top supports.
    /// </summary>
    public class SharedHeadersSimple
    {
        private List<SharedSegmentAndHeaderSimple> _sharedSegments = new List<SharedSegmentAndHeaderSimple>();
        public List<SharedSegmentAndHeaderSimple> SharedSegments
        {
            get => _sharedSegments;
            set => _sharedSegments = value;
        }
        public SharedHeadersSimple()
        {
        }
        internal List<SharedSegmentAndHeaderSimple> FindSegmentByInBetween(InBetweenVerticalOpeningJoin inBetween)
        {
            // A null join returns an empty list rather than searching; otherwise a segment matches
            // when any of its in-betweens equals the given one.
            if (inBetween != null)
            {
                return SharedSegments.FindAll(seg => seg.SharedSegment.InBetweens.Any(inB => inB.Equals(inBetween)));
            }

            return new List<SharedSegmentAndHeaderSimple>();
        }

        internal List<SharedSegmentAndHeaderSimple> FindSegmentByInBetweenUid(string inBetweenUid)
        {
            // Any exception during the search gives an empty list, the same result as no match.
            try
            {
                return SharedSegments.FindAll(seg => seg.SharedSegment.InBetweens.Any(inB => inB.Uid == inBetweenUid));
            }
            catch
            {
            }
            return new List<SharedSegmentAndHeaderSimple>();
        }

        /// <summary>
        /// Creates a single-header item for a segment, adds it to SharedSegments and returns it;
        /// calling twice with the same segment adds two entries.
        /// </summary>
        public SharedSegmentAndHeaderSimple AddSharedSegment(
    SharedOpeningSegmentWithInBetweens sharedSegment,
    DefaultOpeningFrameInfoBase openingSettings,
    Document doc,
    FrameVectorBase fv,
    double currentLayerWidth)
        {
            SharedSegmentAndHeaderSimple sharedSegAndTop = new SharedSegmentAndHeaderSimple(doc,fv, currentLayerWidth);
            sharedSegAndTop.SharedSegment = sharedSegment;
            // The header is built from the straight-line form of the segment's profile curve, and
            // then its top segment is given the profile curve object itself.
            sharedSegAndTop.Header = new OpeningHeader(
                sharedSegment.SharedSegment.Segment.ProfileCurve.GetLine());
            sharedSegAndTop.Header.TopSegment.ProfileCurve =
                sharedSegment.SharedSegment.Segment.ProfileCurve;

            // Only the type and custom connection come from the top-support defaults;
            // IsSkylightLike and RotateBySlope stay false, and SetHeaderSettings then copies false
            // onto the header.
            OpeningHeaderSettings headerSettings = new OpeningHeaderSettings()
            {
                HeaderType = openingSettings.TopSupportHeaderType,
                CustomConnection = openingSettings.CustommTopSupportHeaderType
            };
            sharedSegAndTop.SetHeaderSettings(headerSettings);
            SharedSegments.Add(sharedSegAndTop);
            return sharedSegAndTop;
        }

        internal SharedSegmentAndHeaderSimple FindSegmentByOpeningUid(string openingUid)
        {
            // Returns the first segment whose owner ids contain the opening uid, or null when none
            // match or the search throws.
            try
            {
                return SharedSegments.Find(x => x.SharedSegment.SharedSegment.SharedBetween.Contains(openingUid));
            }
            catch
            {
            }
            return null;

        }
    }

    /// <summary>
    /// List og opening headers
    /// </summary>
    public class SharedHeaders
    {
        /// <summary>
        /// List of items that carry both a header and a top-support header.
        /// </summary>
        private List<SharedSegmentAndHeader> _sharedSegments = new List<SharedSegmentAndHeader>();
        public List<SharedSegmentAndHeader> SharedSegments
        {
            get => _sharedSegments;
            set => _sharedSegments = value;
        }
        public SharedHeaders()
        {
        }
        internal List<SharedSegmentAndHeader> FindSegmentByInBetween(InBetweenVerticalOpeningJoin inBetween)
        {
            if (inBetween != null)
            {
                // A null join returns an empty list; otherwise every segment holding an equal
                // in-between is returned.
                return SharedSegments.FindAll(seg => seg.SharedSegment.InBetweens.Any(inB => inB.Equals(inBetween)));
            }

            return new List<SharedSegmentAndHeader>();
        }

        internal List<SharedSegmentAndHeader> FindSegmentByInBetweenUid(string inBetweenUid)
        {
            try
            {
                // Any exception during the search gives an empty list.
                return SharedSegments.FindAll(seg => seg.SharedSegment.InBetweens.Any(inB => inB.Uid == inBetweenUid));
            }
            catch
            {
            }
            return new List<SharedSegmentAndHeader>();
        }


        /// <summary>
        /// Adds Shared Segment
        /// </summary>
        public SharedSegmentAndHeader AddSharedSegment(
            SharedOpeningSegmentWithInBetweens sharedSegment,
            DefaultOpeningFrameInfoBase openingSettings,
            Document doc,
            FrameVectorBase fv,
            double currentLayerWidth)
        {
            // Same build as SharedHeadersSimple.AddSharedSegment, except the settings come from
            // the main header defaults, and TopSupportHeader and its settings stay null.
            SharedSegmentAndHeader sharedSegAndTop = new SharedSegmentAndHeader(doc,fv,currentLayerWidth);
            sharedSegAndTop.SharedSegment = sharedSegment;
            sharedSegAndTop.Header = new OpeningHeader(
                sharedSegment.SharedSegment.Segment.ProfileCurve.GetLine());
            sharedSegAndTop.Header.TopSegment.ProfileCurve =
                sharedSegment.SharedSegment.Segment.ProfileCurve;

            // Unlike the top-support version, the skylight flag and slope rotation are taken from
            // the defaults, so they reach the header through SetHeaderSettings.
            OpeningHeaderSettings headerSettings = new OpeningHeaderSettings()
            {
                CustomConnection = openingSettings.CustommHeaderType,
                HeaderType = openingSettings.HeaderType,
                IsSkylightLike = openingSettings.HeaderIsSkylightLike,
                RotateBySlope = openingSettings.HeaderRotateBySlope
            };
            sharedSegAndTop.SetHeaderSettings(headerSettings);
            SharedSegments.Add(sharedSegAndTop);
            return sharedSegAndTop;
        }

        internal SharedSegmentAndHeader FindSegmentByOpeningUid(string openingUid)
        {
            // Returns the first matching item, or null when none match or the search throws.
            try
            {
                return SharedSegments.Find(x => x.ContainsSegmentByOpeningUid(openingUid));
            }
            catch
            {
            }
            return null;
        }
    }

    /// <summary>
    /// Item shared between openings together with the identifiers of its owners
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SharedBetweenOpenings<T>
    {
        /// <summary>
        /// Parameterless constructor for serialization; SharedBetween stays null until set.
        /// </summary>
        public SharedBetweenOpenings()
        {
        }
        /// <summary>
        /// The given list is stored as it is, not copied.
        /// </summary>
        public SharedBetweenOpenings(T sharedItem, List<string> sharedBetween)
        {
            SharedItem = sharedItem;
            SharedBetween = sharedBetween;
        }

        /// <summary>
        /// Wraps a single owner id in a new one-item list.
        /// </summary>
        public SharedBetweenOpenings(T sharedItem, string sharedBetween)
        {
            SharedItem = sharedItem;
            SharedBetween = new List<string>()
            {
                sharedBetween
            };
        }

        /// <summary>
        /// Shared item between two openings
        /// </summary>
        public T SharedItem;

        /// <summary>
        /// Identifiers of owners
        /// </summary>
        public List<string> SharedBetween { get; set; }
    }

    /// <summary>
    /// Open segnment SHARED between tow openinds
    /// </summary>
    public class SharedOpeningSegmentWithInBetweens
    {
        /// <summary>
        /// Parameterless constructor for serialization; SharedSegment and InBetweens stay null.
        /// </summary>
        public SharedOpeningSegmentWithInBetweens()
        {
        }

        public SharedOpeningSegmentWithInBetweens(SharedSegmentDatabase.SharedOpeningSegment sharedSegment, List<InBetweenVerticalOpeningJoin> inBetweens)
        {
            SharedSegment = sharedSegment;
            InBetweens = inBetweens;
        }

        public SharedSegmentDatabase.SharedOpeningSegment SharedSegment { get; set; }
        public List<InBetweenVerticalOpeningJoin> InBetweens { get; set; }
        /// <summary>
        /// Distances measured along fv.LeftToRight; GetOriginalLine subtracts these from the ends
        /// to undo earlier lengthening.
        /// </summary>
        public double LeftLengthened { get; set; }

        public double RightLengthened { get; set; }

        public TwoElementsConnectionType LeftConnection { get; set; }
        public TwoElementsConnectionType RightConnection { get; set; }

        public double LeftDistanceToStop { get; set; }

        public double RightDistanceToStop { get; set; }
        /// <summary>
        /// Same set of end values, kept separately for the top-support header.
        /// </summary>
        public double TopSupportHeaderLeftLengthened { get; set; }
        public double TopSupportHeaderRightLengthened { get; set; }
        public double TopSupportHeaderLeftDistanceToStop { get; set; }
        public double TopSupportHeaderRightDistanceToStop { get; set; }
        public TwoElementsConnectionType TopSupportHeaderLeftConnection { get; set; }
        public TwoElementsConnectionType TopSupportHeaderRightConnection { get; set; }

        /// <summary>
        /// Orients the profile line left to right, converts each stored lengthening from a distance
        /// along fv.LeftToRight into one along the line, and passes the negatives to LengthenLine,
        /// which shortens the ends back. For example, LeftLengthened 0.5 and RightLengthened 0
        /// shorten only the left end. Any exception gives null.
        /// </summary>
        public Line GetOriginalLine(FrameVectorBase fv)
        {
            try
            {
                Line line = GetLine();
                XYZ helpDirection = line.Direction;
                // If the line is not reported as pointing along fv.LeftToRight, both the direction
                // and the line are reversed, so the start point is the left end that
                // LeftLengthened applies to.
                if (!VectorUtils.IsVectorPointingToSide(helpDirection, fv.LeftToRight, 0))
                {
                    helpDirection = helpDirection.Negate();
                    line = (Line)line.CreateReversed();
                }

                return LineUtils.LengthenLine(
                          line,
                          -PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(LeftLengthened, fv.LeftToRight, helpDirection),
                          -PointUtils.ConvertDistanceInSrcVectorToDistanceInDestVector(RightLengthened, fv.LeftToRight, helpDirection)
                          );
            }
            catch
            {
            }

            return null;
        }


        private Line GetLine()
        {
            return SharedSegment.Segment.ProfileCurve.GetLine();
        }
    }
}
