/*
 * Defines the line-based detail priority tabs, the placement order of smart-detail tree nodes, and
 * the logic that reorders and indexes those nodes. Each tab class sets only its TAG, an optional
 * display name and a pack URI image in its constructor. SmartDetailsPlacementOrder holds a list of
 * node types that Init fills with the default order when it is null. The reorderer sorts tree
 * nodes by matching each node's TAG to an enum name in that list, and SavePlacementOrder turns the
 * current tree order back into such a list on a configuration. After either step, SetTreeNodeIndex
 * writes each node's position into its tabs' SDRule data, which GetTreeNodeIndexFromSingleRule
 * later reads back for a given rule.
 */
using System;
using System.Runtime.InteropServices;

using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.WPFStyles.ObservableCollections;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.SmartDetailsTabProviders;
using GongSolutions.Wpf.DragDrop;
using System.Windows;
using System.Collections.Generic;
using System.Linq;



using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;

using Color = System.Drawing.Color;
using Enum = System.Enum;
using IDataObject = System.Windows.IDataObject;
using TreeViewNodeProvider = ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewNodeProvider;


namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
   public class LineTopBottomBasedCopyTab :MouseMoveChangeImageTabBase 
   {
      [DllImport("gdi32.dll")]
      public static extern bool DeleteObject(IntPtr hObject);
      public LineTopBottomBasedCopyTab()
      {
         // The first tab sets no DisplayName of its own; tabs 2 to 4 append their number to the
         // label obtained from Localization.
         TAG = "LineTopBottomBasedCopyTab";

         Bitmap activeImage = null;

         // Pack URI naming an image in the assembly's resources; all four tabs use the same one.
         TabInnerImage =
            "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedTopBottomFacesTree_Tab1_2D_X.png";
         
      }

      public  void RefreshTabImages(SmartDetailsConfiguration settings)
      {
      }
   }

   public class LineTopBottomBasedCopyTab2 : MouseMoveChangeImageTabBase
   {
      [DllImport("gdi32.dll")]
      public static extern bool DeleteObject(IntPtr hObject);

      public LineTopBottomBasedCopyTab2()
      {
         TAG = "LineTopBottomBasedTab2";

         DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";
         Bitmap activeImage = null;

         TabInnerImage =
            "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedTopBottomFacesTree_Tab1_2D_X.png";
      }

      public void RefreshTabImages(SmartDetailsConfiguration settings)
      {
      }
   }

   public class LineTopBottomBasedCopyTab3 : MouseMoveChangeImageTabBase
   {
      [DllImport("gdi32.dll")]
      public static extern bool DeleteObject(IntPtr hObject);
      public LineTopBottomBasedCopyTab3()
      {
         TAG = "LineTopBottomBasedTab3";

         DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";

         Bitmap activeImage = null;

         TabInnerImage =
            "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedTopBottomFacesTree_Tab1_2D_X.png";
      }

      public void RefreshTabImages(SmartDetailsConfiguration settings)
      {
      }
   }

   public class LineTopBottomBasedCopyTab4 : MouseMoveChangeImageTabBase
   {
      [DllImport("gdi32.dll")]
      public static extern bool DeleteObject(IntPtr hObject);
      public LineTopBottomBasedCopyTab4()
      {
         TAG = "LineTopBottomBasedTab4";

         DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
         Bitmap activeImage = null;

         TabInnerImage =
            "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedTopBottomFacesTree_Tab1_2D_X.png";
      }

      public void RefreshTabImages(SmartDetailsConfiguration settings)
      {
      }
   }

    public class SmartDetailsPlacementOrder
   {
      /// <summary>
      /// Stays null until Init or the setter assigns it, so callers go through Init before reading
      /// Order, as Reorder does.
      /// </summary>
      private List<SmartDetailsTreeNodeType> _order; 
      public List<SmartDetailsTreeNodeType> Order
      {
         get => _order;
         set => _order = value;
      }
      public SmartDetailsPlacementOrder()
      {
      }

      /// <summary>
      /// Builds a new nine-entry list on each call, so callers may change the returned list without
      /// affecting later defaults.
      /// </summary>
      public static List<SmartDetailsTreeNodeType> GetDefaultOrder()
      {
         return new List<SmartDetailsTreeNodeType>()
         {
            SmartDetailsTreeNodeType.HorizontalLineSideRules,
            SmartDetailsTreeNodeType.LineEndRules,
            SmartDetailsTreeNodeType.LineHeightRules,
            SmartDetailsTreeNodeType.LineHeightRulesCopy,
            SmartDetailsTreeNodeType.VerticalLineSideRules,
            SmartDetailsTreeNodeType.PointSideRules,
            SmartDetailsTreeNodeType.PointEndRules,
            SmartDetailsTreeNodeType.PointHeightRules,
            SmartDetailsTreeNodeType.ConfigurationGroup
         };
      }

      public void Init()
      {
         if (Order == null)
            Order = GetDefaultOrder();
      }
   }

   public class SmartDetailsTreeNodesDragDropReorderer
   {
      private readonly SmartDetailsPlacementOrder _placementOrder;

      public SmartDetailsTreeNodesDragDropReorderer(SmartDetailsPlacementOrder placementOrder)
      {
         _placementOrder = placementOrder;
      }

      /// <summary>
      /// Uses the GongSolutions attached properties to mark the element as both a drag source and a
      /// drop target, so nodes can be dragged and dropped within the same tree.
      /// </summary>
      public static void EnableDragDropOrdering(UIElement tree)
      {
         GongSolutions.Wpf.DragDrop.DragDrop.SetIsDragSource(tree, true);
         GongSolutions.Wpf.DragDrop.DragDrop.SetIsDropTarget(tree, true);
      }

      public ObservableCollectionEx<TreeViewNodeProvider> Reorder(
         ObservableCollectionEx<TreeViewNodeProvider> treeNodes)
      {
         _placementOrder.Init();
         var treeList = treeNodes.ToList();
         var ordered = new ObservableCollectionEx<TreeViewNodeProvider>();

         // Each order entry moves at most one node, the first whose TAG equals the enum's name;
         // for the order [LineEndRules, PointSideRules] and nodes [PointSideRules, X,
         // LineEndRules], the result is [LineEndRules, PointSideRules, X].
         foreach (var item in _placementOrder.Order)
         {
            var index = treeList.FindIndex(x => x.TAG == item.ToString());
            if (index != -1)
            {
               ordered.Add(treeList[index]);
               treeList.RemoveAt(index);
            }
         }
         // Nodes not named in the order keep their original relative order at the end; the input
         // collection is left unchanged and a new one is returned.
         treeList.ForEach(x => ordered.Add(x));
         
         SetTreeNodeIndex(ordered);
         
         return ordered;
      }

      public static void SavePlacementOrder(ObservableCollectionEx<TreeViewNodeProvider> treeNodes,
         SmartDetailsConfiguration configuration)
      {
         // Any exception is caught and ignored; if it occurs before the assignment, the
         // configuration keeps its previous order.
         try
         {
            if (treeNodes != null && configuration != null)
            {

               var order = new List<SmartDetailsTreeNodeType>();
               foreach (var treeItem in treeNodes)
               {
                  // TAGs that are empty or do not parse as a node type are skipped.
                  if (!string.IsNullOrWhiteSpace(treeItem.TAG) &&
                      Enum.TryParse(treeItem.TAG, out SmartDetailsTreeNodeType outType))
                  {
                     order.Add(outType);
                  }
               }

               // Default types missing from the tree are appended in default order, and Distinct
               // then drops repeats while keeping the first occurrence, so every default type
               // appears exactly once. For a tree tagged [PointEndRules, LineEndRules], the result
               // is those two followed by the other seven defaults.
               var defaults = SmartDetailsPlacementOrder.GetDefaultOrder();

               order.AddRange(defaults
                  .Where(x => order.All(y => x != y)));

               order = order.Distinct()
                  .ToList();

               configuration.PlacementOrder.Order = order;

               // Re-indexes the rules to follow the order that was just saved.
               SetTreeNodeIndex(treeNodes);
            }
         }
         catch
         {

         }
      }

      /// <summary>
      /// Every SDRule in a node's tabs gets that node's position. Nodes whose TabsProvider is null
      /// still advance the index, so positions stay aligned with the tree.
      /// </summary>
      private static void SetTreeNodeIndex(ObservableCollectionEx<TreeViewNodeProvider> treeNodes)
      {
         try
         {
            var index = 0;
            foreach (var item in treeNodes)
            {
               var tabProviders = item.TabsProvider;
               if (tabProviders != null)
               {
                  foreach (var item2 in tabProviders)
                  {
                     var sdRule = item2.Data as SDRule;
                     if (sdRule != null)
                     {
                        sdRule.SelectedTreeNodeIndex = index;
                     }
                  }
               }

               index++;
            }
         }
         catch
         {
         }
      }


      public static int GetTreeNodeIndexFromSingleRule(SDRule modifyOneRule, SmartDetailsConfiguration configuration)
      {
         try
         {
            // Looks for a rule of the same runtime type among the configuration's rules; the first
            // match wins.
            var modifyOneRuleType = modifyOneRule.GetType();
            var newRule = configuration.GetAllConfigRules()
               .FirstOrDefault(x => x.GetType() == modifyOneRuleType);

            if (newRule == null)
            {
               // Falls back to comparing the types that
               // SmartDetailsTabDragDrop.GetTypeForRuleComparison returns for both rules.
               modifyOneRuleType = SmartDetailsTabDragDrop.GetTypeForRuleComparison(modifyOneRule);
               newRule = configuration.GetAllConfigRules()
                  .FirstOrDefault(x => SmartDetailsTabDragDrop.GetTypeForRuleComparison(x) == modifyOneRuleType);

            }

            if (newRule != null)
               return newRule.SelectedTreeNodeIndex;
         }
         catch
         {
         }

         // When no rule matches, or any step throws, the passed rule's own index is returned.
         return modifyOneRule.SelectedTreeNodeIndex;
      }
   }
}
