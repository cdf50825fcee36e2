/*
 * Sill counterpart of the header item: pairs a shared opening segment with an OpeningSill, its
 * settings, the document, the frame vectors and the layer width. The constructors that take a
 * FrameOpening reuse that opening's sill and build settings from the sill and the opening's
 * settings. SetSillSettings then pushes the type, skylight flag and slope rotation onto the sill.
 * Doc and Fv are excluded from XML.
 */
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Store information obout family instance
    /// </summary>
    public class SharedSegmentAndSill : SharedSegmentAndSillHeaderBase
    {
        [XmlIgnore]
        public Document Doc { get; set; }
        [XmlIgnore]
        public FrameVectorBase Fv { get; set; }

        public OpeningSill Sill { get; set; }

        public OpeningSillSettings SillSettings { get; set; }
        public double CurrentLayerWidth { get; set; }

        public SharedSegmentAndSill()
            : base()
        {
        }

        /// <summary>
        /// Sets only the layer width; Doc, Fv, Sill and SillSettings stay null.
        /// </summary>
        public SharedSegmentAndSill(double currentLayerWidth)
        {
              CurrentLayerWidth = currentLayerWidth;
        }

        public SharedSegmentAndSill(
            FrameOpening fOpening,
            Document doc,
            TotalFrame totalWallFrame) : this(
                  fOpening,
                  doc,
                  totalWallFrame.CommonWallFrameInfo.FrameV,
                  totalWallFrame.GetCurrentLayerWidth())
        {
        }
        public SharedSegmentAndSill(
            FrameOpening fOpening,
            Document doc,
            FrameVectorBase fv,
            double currentLayerWidth) : this(currentLayerWidth)
        {
            // Unlike the header item, Doc and Fv are set only when an opening is given, so a null
            // opening leaves just the layer width.
            if (fOpening != null)
            {
                Doc = doc;
                Fv = fv;
                // Sill is assigned the opening's own sill object, so SetSillSettings later changes
                // it for that opening too.
                Sill = fOpening.OpeningSill;

                SillSettings = new OpeningSillSettings();

                SillSettings.SillType = Sill.SillType;
                SillSettings.CustomConnection = fOpening.OpeningSettings.CustomSillType;
                SillSettings.IsSkylightLike = Sill.IsSkylightLike;
                SillSettings.RotateBySlope = Sill.RotateBySlope;
                SillSettings.SillLayeredTypes = fOpening.OpeningSettings.SillLayeredTypes;
            }
        }

        /// <summary>
        /// Sill must already be set; the custom connection and layered types stay only in the
        /// settings.
        /// </summary>
        public void SetSillSettings(OpeningSillSettings sillSettings)
        {
            SillSettings = sillSettings;
            Sill.SillType = SillSettings.SillType;
            Sill.IsSkylightLike = SillSettings.IsSkylightLike;
            Sill.RotateBySlope = sillSettings.RotateBySlope;
        }

        public bool IsCustom()
        {
            return OpeningSillTypeUtils.IsCustomSill(Sill.SillType);
        }

        /// <summary>
        /// Nested settings type; its layered types use SillLayeredTypes, while header settings use
        /// LayeredTypes.
        /// </summary>
        public class OpeningSillSettings
        {
            public OpeningSillSettings()
            { }
            public SillLayeredTypes<SerializedTypeByDepth> SillLayeredTypes { get; set; }
            public CustomConnectionBase CustomConnection { get; set; }
            public OpeningSillType SillType { get; set; }
            public bool IsSkylightLike { get; set; }
            public bool RotateBySlope { get; set; }
        }
    }
}
