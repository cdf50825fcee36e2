// Stand-in for Autodesk.Revit.UI.UIControlledApplication (Revit API): what an IExternalApplication gets at
// start-up and shut-down, with the ribbon tabs and panels that add-ins make.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public class UIControlledApplication
    {
        /// <summary>The tab that the ribbon has from the start.</summary>
        private const string AddInsTab = "Add-Ins";

        private readonly List<string> _tabNames = new List<string> { AddInsTab };
        private readonly List<RibbonPanel> _panels = new List<RibbonPanel>();

        /// <summary>Stand-in: the host makes it around its application.</summary>
        public UIControlledApplication(ControlledApplication controlledApplication)
        {
            ControlledApplication = controlledApplication;
        }

        public ControlledApplication ControlledApplication { get; }

        /// <summary>The add-in being started (Revit reads it from the add-in's manifest); the host sets it.</summary>
        public Autodesk.Revit.DB.AddInId ActiveAddInId { get; set; }

        /// <summary>As in Revit, a tab name can be used once only.</summary>
        public void CreateRibbonTab(string tabName)
        {
            if (_tabNames.Contains(tabName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("A tab named " + tabName + " exists already.");
            _tabNames.Add(tabName);
        }

        /// <summary>The tab must exist, and the panel name be new on it.</summary>
        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (!_tabNames.Contains(tabName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("There is no tab named " + tabName + ".");
            if (_panels.Any(p => p.TabName == tabName && p.Name == panelName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The tab " + tabName + " has a panel named " + panelName + " already.");
            RibbonPanel panel = new RibbonPanel(tabName, panelName);
            _panels.Add(panel);
            return panel;
        }

        /// <summary>A panel on the Add-Ins tab.</summary>
        public RibbonPanel CreateRibbonPanel(string panelName) => CreateRibbonPanel(AddInsTab, panelName);

        public List<RibbonPanel> GetRibbonPanels(string tabName) => _panels.Where(p => p.TabName == tabName).ToList();

        /// <summary>Stand-in: the tabs that stand on the ribbon, for the host to show it.</summary>
        public IList<string> GetRibbonTabNames() => _tabNames.ToList();

        /// <summary>Raised when Revit is idle; the sender is the UIApplication.</summary>
        public event System.EventHandler<Events.IdlingEventArgs> Idling;
    }
}
