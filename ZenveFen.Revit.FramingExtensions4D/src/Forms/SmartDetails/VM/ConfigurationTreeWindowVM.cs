/*
 * Builds the tree of the smart details configuration window. The constructor makes one node per
 * SmartDetailsTreeNodeType. Each rule node holds four tabs bound to the configuration's four
 * numbered rules of that kind, and the configuration group node holds one tab.
 * SmartDetailsTreeNodesDragDropReorderer then orders the nodes by the configuration's
 * PlacementOrder, and they are added to TreeNodes in the order it yields. Node reads Config, so
 * Config must be assigned before the first Node call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Ac.Mui;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.SmartDetailsTabProviders;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    /// <summary>
    /// The tree of the smart details window for a configuration: a node for each kind of rule (tagged
    /// with its SmartDetailsTreeNodeType), in the configuration's placement order, with a tab for each
    /// of the kind's four rules, and the node of the configuration group.
    /// </summary>
    public class ConfigurationTreeWindowVM : TreeWindowVM
    {
        public ConfigurationTreeWindowVM(SmartDetailsConfiguration config)
        {
            // This assignment must come first: Node sets each node's Data from Config, so moving
            // it after the collection initializer would leave every node's Data null.
            Config = config;
            // The nodes are built in the enum's order, not the placement order. Each tab's Data is
            // the configuration's own rule object, so edits made in a tab change the configuration
            // directly.
            var nodes = new ObservableCollectionEx<TreeViewNodeProvider>
            {
                Node(SmartDetailsTreeNodeType.HorizontalLineSideRules, new LineSideFacesTabProvider { Data = config.LineSideFaces },
                    new LineSideFacesTab2 { Data = config.LineSideFaces2 }, new LineSideFacesTab3 { Data = config.LineSideFaces3 }, new LineSideFacesTab4 { Data = config.LineSideFaces4 }),
                Node(SmartDetailsTreeNodeType.LineEndRules, new LineEndFacesTab { Data = config.LineEndFaces },
                    new LineEndFacesTab2 { Data = config.LineEndFaces2 }, new LineEndFacesTab3 { Data = config.LineEndFaces3 }, new LineEndFacesTab4 { Data = config.LineEndFaces4 }),
                Node(SmartDetailsTreeNodeType.LineHeightRules, new LineTopBottomBasedTab { Data = config.LineTopBottomBased },
                    new LineTopBottomBasedTab2 { Data = config.LineTopBottomBased2 }, new LineTopBottomBasedTab3 { Data = config.LineTopBottomBased3 }, new LineTopBottomBasedTab4 { Data = config.LineTopBottomBased4 }),
                Node(SmartDetailsTreeNodeType.LineHeightRulesCopy, new LineTopBottomBasedCopyTab { Data = config.LineTopBottomBasedCopy },
                    new LineTopBottomBasedCopyTab2 { Data = config.LineTopBottomBasedCopy2 }, new LineTopBottomBasedCopyTab3 { Data = config.LineTopBottomBasedCopy3 }, new LineTopBottomBasedCopyTab4 { Data = config.LineTopBottomBasedCopy4 }),
                Node(SmartDetailsTreeNodeType.VerticalLineSideRules, new LineVerticalSideFacesTab { Data = config.LineVerticalSideFaces },
                    new LineVerticalSideFacesTab2 { Data = config.LineVerticalSideFaces2 }, new LineVerticalSideFacesTab3 { Data = config.LineVerticalSideFaces3 }, new LineVerticalSideFacesTab4 { Data = config.LineVerticalSideFaces4 }),
                Node(SmartDetailsTreeNodeType.PointSideRules, new PointSideFacesTab { Data = config.PointSideFaces },
                    new PointSideFacesTab2 { Data = config.PointSideFaces2 }, new PointSideFacesTab3 { Data = config.PointSideFaces3 }, new PointSideFacesTab4 { Data = config.PointSideFaces4 }),
                Node(SmartDetailsTreeNodeType.PointEndRules, new PointEndFacesTab { Data = config.PointEndFaces },
                    new PointEndFacesTab2 { Data = config.PointEndFaces2 }, new PointEndFacesTab3 { Data = config.PointEndFaces3 }, new PointEndFacesTab4 { Data = config.PointEndFaces4 }),
                Node(SmartDetailsTreeNodeType.PointHeightRules, new PointBasedTabProvider { Data = config.PointBased },
                    new PointBasedTab2 { Data = config.PointBased2 }, new PointBasedTab3 { Data = config.PointBased3 }, new PointBasedTab4 { Data = config.PointBased4 }),
                Node(SmartDetailsTreeNodeType.ConfigurationGroup, new ConfigurationGroupTab { Data = config.ConfigurationGroup }),
            };

            // The displayed order comes entirely from PlacementOrder through the reorderer; the
            // order of the list above does not decide it.
            foreach (var node in new SmartDetailsTreeNodesDragDropReorderer(config.PlacementOrder).Reorder(nodes))
            {
                TreeNodes.Add(node);
            }
        }

        /// <summary>
        /// This is the configuration the whole tree edits, and every node's Data refers to it.
        /// </summary>
        public SmartDetailsConfiguration Config { get; }

        /// <summary>
        /// The node of a kind of rule, named by the localized name of its type (its words when none).
        /// </summary>
        private TreeViewNodeProvider Node(SmartDetailsTreeNodeType type, params ITreeViewTabProvider[] tabs)
        {
            // The lookbehind/lookahead pair matches the empty position between a lower-case and an
            // upper-case letter. For example, HorizontalLineSideRules becomes "Horizontal Line
            // Side Rules" and ConfigurationGroup becomes "Configuration Group".
            string words = Regex.Replace(type.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
            // The raw member name is both the localization key and the node's last constructor
            // argument, so renaming an enum member changes both the looked-up text and that
            // argument.
            return new TreeViewNodeProvider(Localization.GetString(type.ToString(), words),
                new ObservableCollectionEx<ITreeViewTabProvider>(tabs), type.ToString()) { Data = Config };
        }
    }
}
