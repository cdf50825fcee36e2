/*
 * Gives each frame layer a LayerIndex from its place in the list and its side of the core, then
 * returns the same list with the changes made in place. The first main layer that has elements or
 * parts gets 0, as long as it also has main elements. Every other layer counts outward from the
 * core: exterior layers get 1, 2, 3 and the rest get -1, -2, -3, in list order.
 */
using ZenveFen.CncWood.Service.Frame.LayeredFrame;
using ZenveFen.ElementExtentions;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities;
using Ac.Mui;
using System.Collections.Generic;
using System.Windows.Forms;

// ReSharper disable once CheckNamespace
namespace ZenveFen.CncWood.Service.Frame.CncFrameAnalysis
{
  public class LayerSorterPliPlaBTL : ILayerSorter
  {
    public DocumentContainer DocH { get; set; }

    /// <inheritdoc />
    public List<FrameLayerM> SortLayers( List<FrameLayerM> layers )
    {
      // FindIndex returns -1 when no main layer has content, and then no layer is given index 0.
      var mainLayersIndex = layers.FindIndex( x => x.IsMain && !( x.LayerElements.IsNullOrEmptyIList() && x.LayerParts.IsNullOrEmptyIList() ) );
      var exteriorLayerPositiveIndex = 1;
      var exteriorLayerNegativeIndex = -1;

      for( var i = 0; i < layers.Count; i++ )
      {
        // A main layer with no LayerMainElements falls to the else branch and gets a side index
        // like any other layer. For example, [exterior, main, interior, exterior] gives 1, 0, -1,
        // 2.
        if( layers[ i ].IsMain && i == mainLayersIndex && !layers[ i ].LayerMainElements.IsNullOrEmptyIList() )
        {
          layers[ i ].LayerIndex = 0;
        }
        else
        {
          layers[ i ].LayerIndex = layers[ i ].CompoundLayerStructureInfo.IsExteriorFromCore
            ? exteriorLayerPositiveIndex
            : exteriorLayerNegativeIndex;

          if( layers[ i ].CompoundLayerStructureInfo.IsExteriorFromCore )
          {
            exteriorLayerPositiveIndex++;
          }
          else
          {
            exteriorLayerNegativeIndex--;
          }
        }
      }

      // After the loop the positive counter is one more than the number of exterior layers, so the
      // warning shows once there are ten or more of them, or when the main layer sits past
      // position 10.
      if( mainLayersIndex > 10 || exteriorLayerPositiveIndex > 10 )
      {
        MessageBoxUtilities.ShowMessage( Localization.GetString( "messageLayersCountExitsBounds" ), MessageBoxIcon.Exclamation, true, false );
      }

      return layers;
    }
  }
}
