/*
 * Computes an area for a Revit assembly by finding one frame inside it and passing that frame and
 * its host to a calculator built by an injected factory. Calculate is the only entry point: it
 * goes through GetAreaCalculator and GetFrameFomAssembly to pick the frame, and the factory
 * decides which area rule applies. Any failure along the way gives 0 instead of an exception.
 */
using System;
using System.Linq;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public class AssemblyAreaCalculator : IAssemblyAreaCalculator
    {
        /// <summary>
        /// Builds the calculator for the chosen host and frame; AssemblyAreaCalculatorFactory
        /// supplies one lambda per calculation type.
        /// </summary>
        private readonly Func<FramingHost, TotalFrame, ICalculator> _areaCalculatorFactory;

        public AssemblyAreaCalculator(Func<FramingHost, TotalFrame, ICalculator> areaCalculatorFactory)
        {
            _areaCalculatorFactory = areaCalculatorFactory;
        }

        public double Calculate(AssemblyInstance assembly)
        {
            // Stays 0 when the assembly is null, when no frame is found, or when any step throws,
            // because the catch below swallows the error.
            double res = 0;
            try
            {
                if (assembly != null)
                {
                    var calculator = GetAreaCalculator(assembly);
                    if (calculator != null)
                    {
                        res = calculator.Calculate();
                    }
                }
            }
            catch
            {
            }
            return res;
        }

        private ICalculator GetAreaCalculator(AssemblyInstance assembly)
        {
            TotalFrame mainFrame;
            FramingHost frameHost;
            GetFrameFomAssembly(assembly, out mainFrame, out frameHost);
            if (mainFrame != null)
            {
                // frameHost comes from the same entry as mainFrame, so the calculator always gets
                // a host and frame that belong together.
                return _areaCalculatorFactory(frameHost, mainFrame);
            }
            return null;
        }

        private static void GetFrameFomAssembly(AssemblyInstance assembly, out TotalFrame frame, out FramingHost frameHost)
        {
            frame = null;
            frameHost = null;

            var assemblyInfo = MultiHostAssemblyInstanceInfo.GetFromAssembly(assembly, FrameAssemblyType.Frame);

            if (assemblyInfo.FrameHostAndFrames?.Any() == true)
            {
                foreach (var item in assemblyInfo.FrameHostAndFrames)
                {
                    // First pass: host entries are checked in order, and each takes its first
                    // frame whose configuration type counts as a main frame. The first entry that
                    // has one wins.
                    frame = item.Frames.Find(x => ConfigurationTypeUtils.IsMainFrame(x.GetConfigurationType()));
                    if (frame != null)
                    {
                        frameHost = item.FrameHost;
                        break;
                    }
                }
                if (frame == null)
                {
                    // Fallback when no main frame exists: the first frame of the first entry that
                    // has any frames. For example, entries [A: none, B: f1, f2] give f1 with host
                    // B.
                    var item = assemblyInfo.FrameHostAndFrames.FirstOrDefault(x => x.Frames.Any());
                    if (item != null)
                    {
                        frame = item.Frames.FirstOrDefault();
                        frameHost = item.FrameHost;
                    }
                }
            }
        }
    }
}
