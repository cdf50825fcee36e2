using System;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ZenveFen.Geometry;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using CreateBeamSettings = ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame.CreateBeamSettings;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The beam type of one group of framing members as the settings store it (family and type
    /// names, UniqueId, size, material, rotation), with the helpers that turn a placed member.
    /// </summary>
    public class CommonTypeInfoBase
    {
        /// <summary>
        /// Whether the document is regenerated around each rotation, so that the next reading of
        /// the member's facing sees the turn.
        /// </summary>
        public static bool RegenerateDocumentBeforeAfterRotate = true;

        public CommonTypeInfoBase()
        {
        }

        /// <summary>
        /// A copy of the type, size, material, rotation and group name of another group.
        /// </summary>
        public CommonTypeInfoBase(CommonTypeInfoBase other)
        {
            CopyCommonTypeInfoBaseFields(other);
            GroupName = other?.GroupName;
        }

        /// <summary>
        /// Takes the type, size, material and rotation of another group; the group's own name is
        /// kept.
        /// </summary>
        public void CopyCommonTypeInfoBaseFields(CommonTypeInfoBase other)
        {
            if (other == null)
            {
                return;
            }

            TypeFamilyName = other.TypeFamilyName;
            TypeName = other.TypeName;
            TypeUID = other.TypeUID;
            Width = other.Width;
            Depth = other.Depth;
            UseCoreData = other.UseCoreData;
            ExtendEnds = other.ExtendEnds;
            MaterialClass = other.MaterialClass;
            Rotate90 = other.Rotate90;
            Rotate180 = other.Rotate180;
        }

        public string TypeFamilyName { get; set; }

        public string TypeName { get; set; }

        public string TypeUID { get; set; }

        public double Width { get; set; }

        public double Depth { get; set; }

        /// <summary>
        /// The prefix of the names of this group's rows in the settings window.
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// Whether the depth is the width of the layer (the core) the member is placed in.
        /// </summary>
        public bool UseCoreData { get; set; }

        public bool ExtendEnds { get; set; }

        /// <summary>
        /// The StructuralMaterialType of the type, as its number.
        /// </summary>
        public int MaterialClass { get; set; } = (int)StructuralMaterialType.Wood;

        public bool Rotate90 { get; set; }

        public bool Rotate180 { get; set; }

        [XmlIgnore]
        public Document Doc { get; set; }

        /// <summary>
        /// Whether the last check found the type in the open project; true until a check says
        /// otherwise.
        /// </summary>
        [XmlIgnore]
        public bool IsTypeFoundInCurrentProject { get; set; } = true;

        [XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject OriginallyNotFoundInProject { get; set; }

        public StructuralMaterialType GetStrMaterialType()
        {
            return (StructuralMaterialType)MaterialClass;
        }

        public bool IsWoodConfiguration()
        {
            return GetStrMaterialType() == StructuralMaterialType.Wood;
        }

        /// <summary>
        /// Finds the type in the document, by UniqueId and else by family and type names, and
        /// takes its names and UniqueId. Null when the document lacks it, and then nothing changes.
        /// </summary>
        public FamilySymbol UpdateTypeInfo(Document doc)
        {
            if (doc == null)
            {
                return null;
            }

            FamilySymbol fs = (!string.IsNullOrWhiteSpace(TypeUID) ? doc.GetElement(TypeUID) as FamilySymbol : null)
                              ?? new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                                  .FirstOrDefault(x => x.Name == TypeName && x.Family?.Name == TypeFamilyName);
            if (fs != null)
            {
                TypeFamilyName = fs.Family?.Name;
                TypeName = fs.Name;
                TypeUID = fs.UniqueId;
            }

            return fs;
        }

        /// <summary>
        /// The type to place, activated: the stored type, or defaultSymbol when the project lacks
        /// it. With UseCoreData the type of the same family whose depth is the layer's width is
        /// taken when the family has one.
        /// </summary>
        public FamilySymbol GetFramingSymbol(Document doc, double currentLayerWidth, bool isFloor = false, bool isFrameWasBuilt = true, FamilySymbol defaultSymbol = null)
        {
            FamilySymbol fs = UpdateTypeInfo(doc) ?? defaultSymbol;
            if (fs != null && UseCoreData && currentLayerWidth > 1e-9)
            {
                FamilySymbol byDepth = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                    .Where(x => x.Family?.Name == fs.Family?.Name)
                    .FirstOrDefault(x => Math.Abs(ZenveFen.ElementUtils.BeamUtils.GetH(x) - currentLayerWidth) < 1e-6);
                fs = byDepth ?? fs;
            }
            if (fs != null && !fs.IsActive)
            {
                fs.Activate();
            }
            return fs;
        }

        /// <summary>
        /// Turns the member about its axis so that it faces direction, or the opposite way with
        /// rotate180; the justification, which follows the rotation, is set again after.
        /// </summary>
        public static void RotateBeamRevit(CreateBeamSettings settings, FamilyInstance beam, XYZ direction, bool rotate180, FramingBeam framingBeam = null)
        {
            if (beam == null || direction == null)
            {
                return;
            }

            UtilsWallPlus.RotateBeam(beam, direction, !rotate180);
            if (settings != null)
            {
                BeamCreator.SetCenterParameters(beam, settings.ZJusztification);
            }
        }

        /// <summary>
        /// Turns the member half a turn about its own location line.
        /// </summary>
        public static void RotateBeam180FromCurrentPosition(FamilyInstance beam)
        {
            if (beam?.GetLocationCurveCurve() is Line line)
            {
                if (RegenerateDocumentBeforeAfterRotate)
                {
                    beam.Document.Regenerate();
                }

                ElementTransformUtils.RotateElement(beam.Document, beam.Id, line, Math.PI);
                if (RegenerateDocumentBeforeAfterRotate)
                {
                    beam.Document.Regenerate();
                }
            }
        }

        /// <summary>
        /// Sets the cross-section rotation of a horizontal member of a floor to angle.
        /// </summary>
        public static void RotateBeamByCustomSectionRotationAngleHorizontalElementFloor(FamilyInstance beam, double angle, FrameVectorBase frameVectors, CreateBeamSettings settings)
        {
            if (beam != null)
            {
                BeamCreator.SetSectionRotationParameter(beam, angle, settings);
            }
        }
    }
}
