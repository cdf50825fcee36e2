/*
 * Mark parameters tied to one roof beam type, looked up by HipValleyMarkParameters.Apply;
 * DisplayName shows that type's caption and is left out of the XML.
 */
using Autodesk.Revit.DB;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Purlin.Mark;
using ZenveFen.Revit.FramingExtensions4D.Frame.Layers;
using System.Xml.Serialization;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark
{
  public class RoofBeamMarkParametersWithFramingLayer : MarkParametersWithFramingLayer
  {
    public RoofBeamType RoofBeam { get; set; }

    [XmlIgnore]
    public string DisplayName
    {
      get
      {
        return RoofBeam.GetCaption();
      }
    }

  }
}
