/*
 * List of sill items, each tied to a shared opening segment, with lookups by in-between join,
 * in-between uid and opening uid, and a factory that builds a sill from a segment and the default
 * opening settings. The file also defines the settings class used by header items. Lookups that
 * search by uid catch any exception and return an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.GeometryAnalyzer.ValueObjects;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// List of sills with own identifyer on joind Sill.
    /// </summary>
    public class SharedSills
    {
        /// <summary>
        /// List of sill items; the setter replaces the whole list.
        /// </summary>
        private List<SharedSegmentAndSill> _sharedSegments = new List<SharedSegmentAndSill>();
        public List<SharedSegmentAndSill> SharedSegments
        {
            get => _sharedSegments;
            set => _sharedSegments = value;
        }
        public SharedSills()
        {
        }
        internal List<SharedSegmentAndSill> FindSegmentByInBetween(InBetweenVerticalOpeningJoin inBetween)
        {
            if (inBetween != null)
            {
                // A null join returns an empty list; otherwise every segment holding an equal
                // in-between is returned.
                return SharedSegments.FindAll(seg => seg.SharedSegment.InBetweens.Any(inB => inB.Equals(inBetween)));
            }

            return new List<SharedSegmentAndSill>();
        }
        /// <summary>
        /// Creates a sill item for a segment, adds it to SharedSegments and returns it; duplicates
        /// are not checked.
        /// </summary>
        public SharedSegmentAndSill AddSharedSegment(
            SharedOpeningSegmentWithInBetweens sharedSegment,
            DefaultOpeningFrameInfoBase openingSettings,
            Document doc,
            FrameVectorBase fv ,
            double currentLayerWidth )
        {
            SharedSegmentAndSill sharedSegAndSill = new SharedSegmentAndSill(currentLayerWidth)
            {
                Doc = doc,
                Fv = fv,
                SharedSegment = sharedSegment,
                Sill = new OpeningSill(
                    sharedSegment.SharedSegment.Segment.ProfileCurve.GetLine())
            };
            SharedSegmentAndSill.OpeningSillSettings sillSettings =
                new SharedSegmentAndSill.OpeningSillSettings()
                {
                    SillType = openingSettings.SillType,
                    CustomConnection = openingSettings.CustomSillType,
                    IsSkylightLike = openingSettings.SillIsSkylightLike,
                    RotateBySlope = openingSettings.SillRotateBySlope
                };
            // Sill was set in the initializer above, so SetSillSettings can copy the type and
            // flags onto it.
            sharedSegAndSill.SetSillSettings(sillSettings);

            SharedSegments.Add(sharedSegAndSill);
            return sharedSegAndSill;
        }

        internal SharedSegmentAndSill FindSegmentByOpeningUid(string openingUid)
        {
            try
            {
                // Returns the first item whose owner ids contain the opening uid, or null when
                // none match or the search throws.
                return SharedSegments.Find(x => x.SharedSegment.SharedSegment.SharedBetween.Contains(openingUid));
            }
            catch
            {
            }
            return null;
        }

        internal List<SharedSegmentAndSill> FindSegmentByInBetweenUid(string inBetweenUid)
        {
            try
            {
                // Any exception during the search gives an empty list, the same as no match.
                return SharedSegments.FindAll(seg => seg.SharedSegment.InBetweens.Any(inB => inB.Uid == inBetweenUid));
            }
            catch
            {
            }
            return new List<SharedSegmentAndSill>();
        }
    }

    /// <summary>
    /// Class for header settings
    /// </summary>
    public class OpeningHeaderSettings
    {
        /// <summary>
        /// Settings for a header: type, custom connection, layered types, skylight flag and slope
        /// rotation; only the type and the two flags are copied onto an OpeningHeader by
        /// SetHeaderSettings.
        /// </summary>
        public OpeningHeaderSettings()
        {
        }
        public LayeredTypes<SerializedTypeByDepth> HeaderLayeredTypes { get; set; }
        public OpeningHeaderType HeaderType { get; set; }
        public CustomConnectionBase CustomConnection { get; set; }
        public bool IsSkylightLike { get; set; }
        public bool RotateBySlope { get; set; }
    }
}
