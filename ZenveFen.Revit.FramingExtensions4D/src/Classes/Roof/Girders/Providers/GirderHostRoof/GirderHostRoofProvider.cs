/*
 * Finds the one roof shared by a girder's two side beams. It asks the injected beam-to-roof
 * provider for the roof of the first beam on each side. If both sides resolve, to different roofs,
 * it warns the user and yields null. If only one side resolves, or both resolve to the same roof,
 * that roof is returned.
 */
using System.Linq;
using ZenveFen.Common.ValueProviders.Interfaces;
using ZenveFen.ElementExtentions;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderHostRoof
{
  public class GirderHostRoofProvider : IValueProvider<Models.GirderSideBeams, Element>
  {
    DocumentContainer _docH;
    IValueProvider<Element, Element> _beamRoofProvider;
    public GirderHostRoofProvider(DocumentContainer docH, IValueProvider<Element, Element> beamRoofProvider)
    {
      _docH = docH;
      _beamRoofProvider = beamRoofProvider;
    }

    public Element Provide(Models.GirderSideBeams item)
    {
      try
      {
        Element sideBeam = _beamRoofProvider.Provide(item.FromBeam.Beams.FirstOrDefault());
        Element valleyForSideBeam = _beamRoofProvider.Provide(item.ToBeam.Beams.FirstOrDefault());
        // Roofs are compared by UniqueId, so two distinct roofs mean no common plane.
        if(sideBeam != null && valleyForSideBeam!=null && sideBeam.UniqueId != valleyForSideBeam.UniqueId)
        {
          ZenveFen.Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessage(
            Ac.Mui.Localization.GetString("messageCannotComputeCommonPlane"),
            System.Windows.Forms.MessageBoxIcon.Warning, true, false);
          return null;
        }
        else if (sideBeam != null || valleyForSideBeam != null)
        {
          return sideBeam == null ? valleyForSideBeam : sideBeam;
        }
      }
      catch
      {
      }

      // Reached when neither side yields a roof or when any step throws, since exceptions are
      // swallowed.
      return null;
    }
  }
}
