/*
 * Picks the rotation calculator from the shared saw type: the Type2StoreyModel CNC type gets the
 * XZ provider, and every other type gets the default RotationCalculatorProvider.
 */
using ZenveFen.CncWood.Service.Frame.LayeredFrame.Parsed;
using static ZenveFen.CncWood.Service.Frame.CncFrameUtils;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.ElementExtentions.StorageClasses.CNC.DataClasses;
using ZenveFen.ElementExtentions.StorageClasses.CNC;
using Autodesk.Revit.DB;

namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis.Interfaces
{
    public class RotationCalculatorFactory
    {
        public IRotationCalculatorProvider Construct()
        {
            if (Core.SawType == CncType.Type2StoreyModel) return new RotationCalculatorXZProvider();
            return new RotationCalculatorProvider();
        }
    }
}
