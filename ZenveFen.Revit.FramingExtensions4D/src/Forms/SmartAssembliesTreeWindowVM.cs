/*
 * Builds the settings tree for the smart assemblies window and keeps each tab's icon in step with
 * the settings. The window model takes one settings object and attaches a single handler to it and
 * to many nested settings objects. It then builds seven nodes of tab providers. On any change, or
 * once at the end of setup, that handler looks up each provider's RefreshTabImages method by
 * reflection and passes it the current settings. Each provider then builds an image file name by
 * adding a letter code for every active option.
 */
using System.ComponentModel;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System.Windows.Media;
using ZenveFen.Geometry;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes;
using ZenveFen.Revit.WPFStyles.ObservableCollections;

using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority;
using ZenveFen.CommonControls.UI.TreeConfiguration.Classes.Interfaces;

namespace ZenveFen.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Tree window model that owns the settings object and refreshes every tab's icon when any
    /// watched setting changes.
    /// </summary>
    public class SmartAssembliesTreeWindowVM : ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeWindowVM
    {
        private WPF_DOC_HACk _RDOC = null;

        public WPF_DOC_HACk RDOC
        {
            get { return _RDOC; }
            set { _RDOC = value; }
        }

        /// <summary>
        /// The constructor replaces this default instance with the caller's settings. The handlers
        /// attached there stay on the original object even if SAS is later set to another one.
        /// Refreshes still read whatever SAS holds at that moment.
        /// </summary>
        private SmartAssembliesSettingsVM _sas = new SmartAssembliesSettingsVM();
        public SmartAssembliesSettingsVM SAS
        {
            get { return _sas; }
            set
            {
                _sas = value;
            }
        }

        /// <summary>
        /// Subscribes the tree to every settings object whose change should redraw tab icons, then
        /// builds the nodes. InitTreeNodes ends with a refresh, so the icons match the passed settings
        /// before any change.
        /// </summary>
        public SmartAssembliesTreeWindowVM(SmartAssembliesSettingsVM sas)
        {
            // The field must be set before subscribing, because the handler reads the settings
            // through SAS.
            _sas = sas;
            _sas.PropertyChanged += SettingsChangeed;

            //If we have Prioerity then we cant cath all
            try
            {
                // If MainElementPriorities or its Priorities is missing, the exception is
                // swallowed and setup goes on without this subscription.
                _sas.MainElementPriorities.Priorities.ItemPropertyChanged += SettingsChangeed;
            }
            catch { }

            // VisibilityMainElement changes go to that object's own SettingsChangeed handler, not
            // to this tree's handler.
            _sas.VisibilityMainElement.PropertyChanged += _sas.VisibilityMainElement.SettingsChangeed;
            _sas.VisibilityMainElement.PropertyChanged += _sas.VisibilityMainElement.SettingsChangeed;

            _sas.VisibilitySteelDetails.PropertyChanged += SettingsChangeed;
            _sas.VisibilityConcreteDetails.PropertyChanged += SettingsChangeed;
            _sas.MainElementSplitOnEquality.PropertyChanged += SettingsChangeed;
            _sas.HostedSteelSplitOnEquality.PropertyChanged += SettingsChangeed;
            _sas.HostedConcreteSplitOnEquality.PropertyChanged += SettingsChangeed;
            _sas.RebarsSplitOnEquality.PropertyChanged += SettingsChangeed;
            _sas.RebarSettings.ParallelToViewPlane.PropertyChanged += SettingsChangeed;
            _sas.RebarSettings.PerpendicularToViewPlane.PropertyChanged += SettingsChangeed;
            _sas.RebarSettings.ParallelBarSetsInView.PropertyChanged += SettingsChangeed;
            _sas.RebarSettings.SingleBarInView.PropertyChanged += SettingsChangeed;
            _sas.RebarSettings.CommonDimensioningInView.PropertyChanged += SettingsChangeed;
            // Only the priority items in the list at this moment get the handler. Items added
            // later are not watched.
            _sas.DimesnionPrioritys.Priority.ForEach(x=>x.PropertyChanged+=SettingsChangeed);
            _sas.DimesnionPrioritys.NotePositioningSettings.PropertyChanged += SettingsChangeed;

            // Nodes are built last, so the first refresh at the end of InitTreeNodes sees fully
            // wired settings.
            InitTreeNodes();
        }
        /// <summary>
        /// Creates a fresh provider for every tab and groups them into nodes in a fixed order. Each
        /// provider belongs to exactly one node's collection.
        /// </summary>
        private void InitTreeNodes()
        {
            CommonDimensioningInViewTabProvider cd = new CommonDimensioningInViewTabProvider();
            DimensioningRulesTabProvider dr = new DimensioningRulesTabProvider();
            NonStandartCutsTabProvider ns = new NonStandartCutsTabProvider();
            StandartCutsTabProvider sc = new StandartCutsTabProvider();
            OpeningsTabProvider op = new OpeningsTabProvider();
            MeSlitOnEqualityTabProvider se = new MeSlitOnEqualityTabProvider();

            HdCommonDimensioningInViewTabProvider hdCdTab = new HdCommonDimensioningInViewTabProvider();
            HdDimensioningRulesTabProvider hdDrTab = new HdDimensioningRulesTabProvider();
            HdSlitOnEqualityTabProvider hdScTab = new HdSlitOnEqualityTabProvider();

            HmCommonDimensioningInViewTabProvider hmCdTab = new HmCommonDimensioningInViewTabProvider();
            HmDimensioningRulesTabProvider hmDrTab = new HmDimensioningRulesTabProvider();
            HmSlitOnEqualityTabProvider hmScTab = new HmSlitOnEqualityTabProvider();

            SmartDimensioningTabProvider sdTab = new SmartDimensioningTabProvider();

            // Each node takes a display name, its ordered tab collection and a tag string, with
            // the node icon given as a pack URI into this assembly.
            TreeViewNodeProvider mainElementNode = new TreeViewNodeProvider("Main Element Geometry", new ObservableCollectionEx<ITreeViewTabProvider>() { cd, dr, ns, sc, op, se },
                "MainElementGeometry")
            {
                ImageResourceName = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\MainGeometry.png",
            };

            TreeViewNodeProvider hostedNestedDetailsNode = new TreeViewNodeProvider("Hosted Metal Details", new ObservableCollectionEx<ITreeViewTabProvider>() { hdCdTab, hdDrTab, hdScTab },
                "HostedNestedDetails")
            {
                ImageResourceName = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\HostedDetails.png",
            };

            TreeViewNodeProvider hostedNestedMassNode = new TreeViewNodeProvider("Hosted Concrete Details", new ObservableCollectionEx<ITreeViewTabProvider>() { hmCdTab, hmDrTab, hmScTab, },
                "HostedNestedMasses")
            {
                ImageResourceName = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\HostedMasses.png",
            };

            TreeViewNodeProvider smartDimNode = new TreeViewNodeProvider("Smart Dimensions", new ObservableCollectionEx<ITreeViewTabProvider>() { sdTab },
                "SmartDimensions")
            {
                ImageResourceName = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\SmartDimensions.png",
            };

            // Nodes are appended to the base class's TreeNodes in this order.
            TreeNodes.Add(mainElementNode);
            TreeNodes.Add(hostedNestedDetailsNode);
            TreeNodes.Add(hostedNestedMassNode);
            TreeNodes.Add(smartDimNode);


            RebarParallelAndPerpendicularTabProvider rpp = new RebarParallelAndPerpendicularTabProvider();
            RebarDimRulesTabProvider rdr = new RebarDimRulesTabProvider();
            RebarSplitOnEqualityTabProvider rpto = new RebarSplitOnEqualityTabProvider();
            RebarParallelBarSetsInViewTabProvider rpb = new RebarParallelBarSetsInViewTabProvider();
            RebarSingleBarInViewTabProvider rsv = new RebarSingleBarInViewTabProvider();
            // Tabs keep the order of this list rather than the order of creation, so rpto comes
            // after rpb and rsv.
            TreeViewNodeProvider rebar = new TreeViewNodeProvider("Rebar Bars", new ObservableCollectionEx<ITreeViewTabProvider>() { 
                rpp,
                rdr,
                rpb,
                rsv,
                rpto
            },
                "Rebar")
            {
                ImageResourceName = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\Rebars.png",
            };
            TreeNodes.Add(rebar);

            DimensionPriorityTabProvider dp = new DimensionPriorityTabProvider();
            TreeViewNodeProvider dimensionPriorityNode = new TreeViewNodeProvider("Dimensioning Priority & Notes", new ObservableCollectionEx<ITreeViewTabProvider>() { dp },
                "DimPriority")
            {
                ImageResourceName = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\DimensioningPriority.png",
            };
            TreeNodes.Add(dimensionPriorityNode);

            NotePositioningTabProvider np = new NotePositioningTabProvider();
            TreeViewNodeProvider npNode = new TreeViewNodeProvider("Note Positioning", new ObservableCollectionEx<ITreeViewTabProvider>() { np },
                "DimPriority")
            {
                ImageResourceName = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tree\\NotePositioning.png",
            };
            TreeNodes.Add(npNode);


            // Passes null sender and args, which the handler ignores, to set every icon from the
            // starting settings.
            SettingsChangeed(null,null);
        }

        /// <summary>
        /// Ignores which property changed and refreshes every tab of every node, so one handler
        /// serves all the subscriptions above.
        /// </summary>
        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                foreach (TreeViewNodeProvider treeNode in TreeNodes)
                {
                    //Use reflections to refresh images
                    foreach (ITreeViewTabProvider item in treeNode.TabsProvider)
                    {
                        try
                        {
                            // The method is looked up by name on the runtime type. A provider
                            // without a public RefreshTabImages gets null here and is skipped.
                            System.Reflection.MethodInfo info = item.GetType().GetMethod("RefreshTabImages");
                            // SAS is passed as the only argument, matching the single
                            // SmartAssembliesSettingsVM parameter that each provider declares.
                            info?.Invoke(item, new object[] { SAS });
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }
    }
    /// <summary>
    /// Tab for dimensioning priority. Unlike the other providers, its refresh swaps the side image
    /// rather than the inner one.
    /// </summary>
    public class DimensionPriorityTabProvider : ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderBase
    {
        public DimensionPriorityTabProvider()
        {
            TAG = "DimensioningPriority";
            DisplayName = "Dimensioning Priority and Notes";

            TabOutterImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimensionPrioritySide.png";
            TabInnerImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tabs\\DimensioningPriority.png";

        }

        /// <summary>
        /// Picks the first priority item marked selected and adds its two-letter code to the base
        /// name. For example, Openings gives "DimensionPrioritySideOO.png". With nothing selected,
        /// the name stays "DimensionPrioritySide.png".
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string text = "DimensionPrioritySide";

                try
                {
                    //Find Selected priority
                    PriorityItemOnOff<DimensionableItemType> pr = settings.DimesnionPrioritys.Priority.Find(x=>x.IsSelected);

                    if(pr != null)
                    {
                        switch (pr.Item)
                        {
                            // Unknown adds no code, and neither does any value not listed here, so
                            // the base side image is used.
                            case DimensionableItemType.Unknown:
                                break;
                            // HostedElements and HostedSteelElements both map to "HE" and so share
                            // one image.
                            case DimensionableItemType.HostedElements:
                                text += "HE";
                                break;
                            case DimensionableItemType.Openings:
                                text += "OO";
                                break;
                            case DimensionableItemType.HostedMasses:
                                text += "WS";
                                break;
                            case DimensionableItemType.HostedSteelElements:
                                text += "HE";
                                break;
                            case DimensionableItemType.ClosedLoopHoles:
                                text += "HH";
                                break;
                            case DimensionableItemType.TotalDimenison:
                                text += "TD";
                                break;
                            case DimensionableItemType.CutOpeningByDepth:
                                text += "SC";
                                break;
                            case DimensionableItemType.CutOpeningNonStandart:
                                text += "NC";
                                break;
                            case DimensionableItemType.CutHole:
                                text += "PC";
                                break;

                            case DimensionableItemType.Rebar:
                                text += "RB";
                                break;
                        }
                    }
                }
                catch { }
                //Место под проверки и анализы что бы определить иконку
                TabOutterImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" + text + ".png";
            }
            catch { }
        }
    }
    /// <summary>
    /// Tab for note positioning. The constructor sets only the side image, and the inner image
    /// comes from RefreshTabImages.
    /// </summary>
    public class NotePositioningTabProvider : ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderBase
    {
        public NotePositioningTabProvider()
        {
            TAG = "NotesPositioning";
            DisplayName = "Note Positioning";

            TabOutterImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\NotePositioningSide.png";
        }

        /// <summary>
        /// Adds letters for the underline sides and corner joining in a fixed order. Top and left
        /// underlines with joined corners give "NotePositioningTLC.png".
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string text = "NotePositioning";
                // Side letters count only while underlines are switched on. With underlines off
                // but corners joined, the name is "NotePositioningC.png".
                if (settings.DimesnionPrioritys.NotePositioningSettings.PutNoteUnderlines)
                {
                    if (settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineTop)
                    {
                        text += "T";
                    }
                    if (settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineBottom)
                    {
                        text += "B";
                    }
                    if (settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineLeft)
                    {
                        text += "L";
                    }
                    if (settings.DimesnionPrioritys.NotePositioningSettings.NoteUnderlineRight)
                    {
                        text += "R";
                    }
                }

                if (settings.DimesnionPrioritys.NotePositioningSettings.JoinDimensionCorners)
                {
                    text += "C";
                }
                text += ".png";
                // Inner images use a relative path into the Tabs folder, while the constructors
                // use pack URIs.
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + text;
            }
            catch { }
        }
    }
    public class OpeningsSettings
    {
        private string CurrentNode = "Main";
        private string CurrentTab = "InView";
    }
    /// <summary>
    /// Tab for common dimensioning of the main element, whose inner icon reflects which faces are
    /// dimensioned.
    /// </summary>
    public class CommonDimensioningInViewTabProvider : ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderBase
    {
        public CommonDimensioningInViewTabProvider()
        {
            TAG = "CommonDimensioningInView";
            DisplayName = "Common Dimensioning in View";
            TabOutterImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\CommonDimensioningSide.png";
        }
        
        /// <summary>
        /// Adds F, S and B in that order for the front, side and back checks on
        /// MainElementPriorities. Front and back alone give "CommonDimensioningFB.png", and none
        /// gives "CommonDimensioning.png".
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string text = "CommonDimensioning";

                if (settings.MainElementPriorities.Front())
                {
                    text += "F";
                }

                if (settings.MainElementPriorities.Side())
                {
                    text += "S";
                }

                if (settings.MainElementPriorities.Back())
                {
                    text += "B";
                }

                text += ".png";

                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + text;

            }
            catch { }
        }
    }
    /// <summary>
    /// Tab for the dimension positioning rule.
    /// </summary>
    public class DimensioningRulesTabProvider : ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderBase
    {
        public DimensioningRulesTabProvider()
        {
            TAG = "DimensioningRules";
            DisplayName = "Dimensioning Rules";

            TabOutterImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimensioningRulesSide.png";

        }
        
        /// <summary>
        /// Both checks test the same value, so at most one suffix is added. TopLeft gives
        /// "DimensioningRulesTL.png". Any other rule except NoRule gives the plain
        /// "DimensioningRules.png".
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string text = "DimensioningRules";

                if (settings.PositioningRule == DimensionPositioningRules.TopLeft)
                {
                    text += "TL";
                }

                if (settings.PositioningRule == DimensionPositioningRules.NoRule)
                {
                    text += "NS";
                }

                text += ".png";

                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + text;

            }
            catch { }
        }
    }


    /// <summary>
    /// Tab for non-standard cuts, whose icon combines the positioning rule with the cut-joining
    /// flag.
    /// </summary>
    public class NonStandartCutsTabProvider : ZenveFen.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderBase
    {
        public NonStandartCutsTabProvider()
        {
            TAG = "NonStandartCuts";
            DisplayName = "NonStandardCuts";

            TabOutterImage = "pack://application:,,,/ZenveFen.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\NonStandartCutsSide.png";

        }

        /// <summary>
        /// The rule suffix comes before the join flag. TopLeft with JoinNonStandartCuts set gives
        /// "NonStandartCutsTLJ.png", and NoRule without joining gives "NonStandartCutsNS.png".
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                string text = "NonStandartCuts";

                if (settings.PositioningRule == DimensionPositioningRules.TopLeft)
                {
                    text += "TL";
                }
                else if(settings.PositioningRule == DimensionPositioningRules.NoRule)
                {
                    text += "NS";
                }

                if(settings.JoinNonStandartCuts)
                {
                    text += "J";
                }

                text += ".png";
                TabInnerImage = "..\\Resources\\Images\\SM\\Tabs\\" + text;

            }
            catch { }
        }
    }
}
