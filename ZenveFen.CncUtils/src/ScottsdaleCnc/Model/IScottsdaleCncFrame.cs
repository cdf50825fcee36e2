/*
 * Contract for Scottsdale frame geometry: adjusting beam model coordinates, transforming points in
 * XY, and GetWebChord for a Revit element.
 */
using ZenveFen.CncUtils.OrcaCnc.Model;
using Autodesk.Revit.DB;

namespace ZenveFen.CncUtils.ScottsdaleCnc.Model
{
  public interface IScottsdaleCncFrame
  {
    BeamModel PrepareBeamModelCoordinates(BeamModel beamModel);
    
    XYZ ApplyTransformToXY(XYZ p);
    
    string GetWebChord(Element beam);
  }
}
