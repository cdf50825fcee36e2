/*
 * Holds mark parameter sets keyed by roof beam type and applies the first set whose RoofBeam
 * equals the given type to a beam instance; with no instance, no list or no match, nothing is
 * applied.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using ZenveFen.ElementUtils;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark
{
  public class HipValleyMarkParameters
  {
    /// <summary>
    /// Použije markovacie parametre nastavené k typu strešného prvku
    /// </summary>
    /// <param name="beamInstance"></param>
    /// <param name="roofBeamType"></param>
    public void Apply(FamilyInstance beamInstance, RoofBeamType roofBeamType)
    {
      if (beamInstance != null)
      {
        var markParamatersWithFramingLayer = MemberMarkParameters?.Find(x => x.RoofBeam == roofBeamType );
        markParamatersWithFramingLayer?.Apply(beamInstance, true);
      }
    }

    public List<RoofBeamMarkParametersWithFramingLayer> MemberMarkParameters { get; set; } = new List<RoofBeamMarkParametersWithFramingLayer>();

  }
}
