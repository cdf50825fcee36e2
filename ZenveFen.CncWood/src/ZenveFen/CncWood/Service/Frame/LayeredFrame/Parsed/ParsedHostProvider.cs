/*
 * Chooses the parsed host object for the CNC saw type held in Core.SawType. Each listed saw type
 * gets a new ParsedHost that carries only the document container; its layers, frame and bounding
 * data start unset. A type without a case falls to the default branch and throws.
 */
using System;
using ZenveFen.ElementExtentions;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.Geometry;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using ZenveFen.Revit.FramingExtensions4D.Classes.Parts;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB.Structure;
using ZenveFen.CompoundStructureExtensions;
using Document = Autodesk.Revit.DB.Document;
using ElementId = Autodesk.Revit.DB.ElementId;
using ZenveFen.Utilities;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.GeometryAnalyzer.GeometryParsers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using LayerWithLayerLinkInfoAndParts = ZenveFen.Revit.FramingExtensions4D.Classes.Parts.LayerWithLayerLinkInfoAndParts;
using Autodesk.Revit.DB;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using ZenveFen.GeometryAnalyzer.GeometryParsers.BeamParsers;

namespace ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed
{
    public class ParsedHostProvider : IParsedHostProvider
    {
        /// <summary>
        /// Справедливо и для калифорнийской пары и для бруса
        /// </summary>
        public IParsedHost Provide(DocumentContainer docH)
        {
            // The branch depends on the global Core.SawType at call time, not on anything in docH,
            // so the saw type has to be configured before Provide runs.
            switch (Core.SawType)
            {
                // Each case group builds its own object, so a single saw type can be given a
                // different host type without touching the other branches.
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.PrizmLine:
                    {
                        return new ParsedHost() { DocH = docH };
                    }
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Prizma:
                    {
                        return new ParsedHost() { DocH = docH };
                    }
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Pentagon:
                    {
                        return new ParsedHost() { DocH = docH };
                    }
                // Yekaterina and Lira share one branch.
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Yekaterina:
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Lira:
                    {
                        return new ParsedHost() { DocH = docH };
                    }
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.VisbyLine:
                    {
                        return new ParsedHost() { DocH = docH };
                    }
                // Julia and Washington share one branch.
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Julia:
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Washington:
                    {
                        return new ParsedHost() { DocH = docH };
                    }
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.SharpiroRiba:
                    {
                        return new ParsedHost() { DocH = docH };
                    }
                // These eleven saw types share one branch and get identical results.
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Usa4with4:
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Hundegger_BVX:
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Hundegger_BVX2_Paneling:
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.WEINMANN_BTLx:
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.WEINMANN_BTL:
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.WEINMANN_BTL_CLT:
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.Randek:
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.WEINMANN_WUP:
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.WEINMANN_WUP_ST:
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.RandekCDT4:
                case ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses.CncType.EasyFrame:
                    {
                        return new ParsedHost() { DocH = docH };
                    }
                // Any CncType not listed above raises NotImplementedException here, so adding a
                // value to the enum without a case makes Provide throw for it.
                default:
                    {
                        throw new NotImplementedException();
                    }
            }
            
        }
    }
}
