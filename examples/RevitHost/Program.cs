/*
 * Drives an add-in from the command line. It loads the assembly, sets static fields given with
 * --set, calls the application's OnStartup on a fresh controlled application and prints the ribbon
 * that results. If asked, it then finds one push button and runs its command, and finally calls
 * OnShutdown. The ribbon is the only link between startup and the command, because the button
 * supplies the assembly path and class name that RunCommand loads. Exit code 2 means bad arguments
 * and 1 means no button matched the command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace RevitHost
{
    /// <summary>
    /// RevitHost [--set CLASS.FIELD=VALUE]... ADDIN.dll APPLICATION-CLASS [COMMAND]
    /// Sets the add-in's static fields as a build of it would (the CNC Exporter's saw), starts the add-in's IExternalApplication against the Revit stand-in and prints the ribbon it
    /// built; given a command (the class name, or the name or caption of its button), runs its Execute
    /// on a stand-in document of two framing members in a T, both selected and picked.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            List<string> settings = new List<string>();
            // Options are taken two at a time from the front, so they must come before the add-in
            // path: "--set A.B=1 x.dll App" leaves ["x.dll", "App"].
            while (args.Length > 1 && args[0] == "--set")
            {
                settings.Add(args[1]);
                args = args.Skip(2).ToArray();
            }
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: RevitHost [--set CLASS.FIELD=VALUE]... ADDIN.dll APPLICATION-CLASS [COMMAND]");
                return 2;
            }

            // GetFullPath resolves a relative path against the current directory, and LoadFrom
            // lets the add-in's dependencies resolve from its own folder.
            Assembly addIn = Assembly.LoadFrom(Path.GetFullPath(args[0]));
            foreach (string setting in settings)
            {
                // The name ends at the first '=' and is split at its last dot: "Ns.Cls.Field=a=b"
                // gives type "Ns.Cls", field "Field" and value "a=b".
                string name = setting.Substring(0, setting.IndexOf('='));
                // GetType with true throws for an unknown type, and GetField returns null for a
                // field that is not public and static, so SetValue then throws.
                FieldInfo field = addIn.GetType(name.Substring(0, name.LastIndexOf('.')), true)
                    .GetField(name.Substring(name.LastIndexOf('.') + 1), BindingFlags.Public | BindingFlags.Static);
                string value = setting.Substring(name.Length + 1);
                // Enums are parsed by member name, case-sensitive, and other types go through
                // Convert.ChangeType, which reads numbers in the current culture.
                field.SetValue(null, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value) : Convert.ChangeType(value, field.FieldType));
            }
            // Fields are set before the application is created, so its constructor and OnStartup
            // already see the new values.
            Type applicationType = addIn.GetType(args[1], true);
            IExternalApplication application = (IExternalApplication)Activator.CreateInstance(applicationType);

            UIControlledApplication controlledApplication = new UIControlledApplication(new ControlledApplication());
            // The id is the application type's Type.GUID, so the add-in has an id while OnStartup
            // runs.
            controlledApplication.ActiveAddInId = new AddInId(applicationType.GUID);
            Result started = application.OnStartup(controlledApplication);
            Console.WriteLine(applicationType.FullName + ".OnStartup: " + started);
            // The ribbon is printed whatever OnStartup returned, showing whatever it built.
            PrintRibbon(controlledApplication);

            if (args.Length > 2)
            {
                // Searches every tab's panels, including the items inside pulldowns, and takes the
                // first push button whose class name, name or caption equals the argument, in
                // ribbon order.
                PushButton button = controlledApplication.GetRibbonTabNames()
                    .SelectMany(controlledApplication.GetRibbonPanels)
                    .SelectMany(p => p.GetItems())
                    .SelectMany(i => i is PulldownButton pulldown ? pulldown.GetItems().Cast<RibbonItem>() : new[] { i })
                    .OfType<PushButton>()
                    .FirstOrDefault(b => b.ClassName == args[2] || b.Name == args[2] || b.ItemText == args[2]);
                if (button == null)
                {
                    Console.Error.WriteLine("No button of the ribbon runs " + args[2] + ".");
                    return 1;
                }
                RunCommand(button);
            }

            // OnShutdown is reached only on this path, because the return for an unmatched button
            // leaves earlier.
            application.OnShutdown(controlledApplication);
            return 0;
        }

        private static void PrintRibbon(UIControlledApplication controlledApplication)
        {
            foreach (string tabName in controlledApplication.GetRibbonTabNames())
            {
                List<RibbonPanel> panels = controlledApplication.GetRibbonPanels(tabName);
                // Tabs without panels are not printed.
                if (panels.Count == 0) continue;
                Console.WriteLine("Tab " + tabName);
                foreach (RibbonPanel panel in panels)
                {
                    Console.WriteLine("  Panel " + panel.Name);
                    foreach (RibbonItem item in panel.GetItems())
                    {
                        PushButton button = item as PushButton;
                        Console.WriteLine("    " + item.ItemText + (button != null ? "  -> " + button.ClassName : ""));
                        if (item is PulldownButton pulldown)
                        {
                            // The listing includes the pulldown's separators, which are not push
                            // buttons and print as "----".
                            foreach (RibbonItem child in pulldown.GetItemsWithSeparators())
                            {
                                PushButton childButton = child as PushButton;
                                Console.WriteLine(childButton == null ? "      ----" : "      " + childButton.ItemText + "  -> " + childButton.ClassName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Runs the button's command as Revit does: a new instance of its class, Execute.</summary>
        private static void RunCommand(PushButton button)
        {
            // The selection and the picks are in place before the command is created, so Execute
            // finds them on the active UI document.
            Document document = MakeDocument(out List<ElementId> members);
            UIApplication uiApplication = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            uiApplication.ActiveUIDocument = new UIDocument(document);
            uiApplication.ActiveUIDocument.Selection.SetElementIds(members);
            foreach (ElementId id in members)
                uiApplication.ActiveUIDocument.Selection.AddPick(new Reference(document.GetElement(id)));

            // The assembly comes from the path the add-in gave its button, which need not be the
            // application's own file.
            Assembly commandAssembly = Assembly.LoadFrom(button.AssemblyName);
            IExternalCommand command = (IExternalCommand)Activator.CreateInstance(commandAssembly.GetType(button.ClassName, true));
            // The command may fill message through its ref parameter, and it is printed only when
            // not empty.
            string message = string.Empty;
            Console.WriteLine("Running " + button.ClassName + " on " + document.Title + "...");
            // The element set passed to Execute starts empty.
            Result result = command.Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet());
            Console.WriteLine(button.ClassName + ".Execute: " + result + (string.IsNullOrEmpty(message) ? "" : " (" + message + ")"));
        }

        /// <summary>
        /// A stand-in document with a 200 x 300 mm timber beam type and two beams of it: a main beam
        /// along X, and a second beam that ends on it at right angles.
        /// </summary>
        private static Document MakeDocument(out List<ElementId> members)
        {
            Document document = new Document("Stand-in project");
            Family family = new Family { Name = "Timber Beam" };
            document.AddElement(family);
            FamilySymbol symbol = new FamilySymbol(family) { Name = "200x300", Category = new Category(BuiltInCategory.OST_StructuralFraming) };
            // Sizes are in feet, Revit's internal length unit: 200 / 304.8 ≈ 0.656 ft for 200 mm.
            symbol.AddParameter(new Parameter("b", StorageType.Double, 200 / 304.8));
            symbol.AddParameter(new Parameter("h", StorageType.Double, 300 / 304.8));
            document.AddElement(symbol);

            members = new List<ElementId>();
            using (Transaction transaction = new Transaction(document, "Stand-in members"))
            {
                // The instances are created inside a started transaction and committed before the
                // document is returned.
                transaction.Start();
                // Coordinates are in feet: the main beam runs from (0,0,0) to (20,0,0), and the
                // second starts at its midpoint (10,0,0) and runs to (10,15,0), at a right angle.
                members.Add(document.Create.NewFamilyInstance(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(20, 0, 0)), symbol, null, StructuralType.Beam).Id);
                members.Add(document.Create.NewFamilyInstance(Line.CreateBound(new XYZ(10, 0, 0), new XYZ(10, 15, 0)), symbol, null, StructuralType.Beam).Id);
                transaction.Commit();
            }
            return document;
        }
    }
}
