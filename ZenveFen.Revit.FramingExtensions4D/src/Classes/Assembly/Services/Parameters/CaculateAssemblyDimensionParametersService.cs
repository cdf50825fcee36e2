/*
 * Measures framing assemblies and writes their size and area into parameters.
 * PromptToCalculateAssemblyDimensionParameters takes the selected assemblies or, if there are
 * none, every framing assembly in the document. It sorts them and runs
 * CalculateAssemblyDimensionParameters on each behind a cancellable progress bar. That method
 * measures the geometry of the members that are not hosts along the assembly's own axes and
 * derives area and volume. It writes the same values to the assembly and its frame hosts through
 * SetDimensions and SetArea.
 */
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.Geometry;
using ZenveFen.Revit.Extentions.GravityPoint;
using ZenveFen.Revit.FramingExtensions4D.Classes.Analysis.Area;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection;
using ZenveFen.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Linq;
using Ac.Mui;
using Ac.ProgressBar;
using Autodesk.Revit.Attributes;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Assembly.Services.Parameters
{
    public class CaculateAssemblyDimensionParametersService
    {
        #region Private Fields
        private readonly UIDocument _uiDoc;
        #endregion
        #region Constructors
        public CaculateAssemblyDimensionParametersService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns Cancelled both when nothing is found and when an exception is swallowed; the
        /// finally block hides the progress bar on every exit, including the early returns inside
        /// the loop.
        /// </summary>
        public Result PromptToCalculateAssemblyDimensionParameters(string title)
        {
            try
            {
                var elements =
                    FramedHostObjectSelectionManager.GetSelectedAssembliesOrPrompt(_uiDoc, Localization.GetString("messageSelectFrameAssembly"));
                if (!elements.Any())
                {
                    var assemblyFilter = new FramingAssemblySelectionFilter();
                    elements = _uiDoc.Document.GetElementsOfCategory(BuiltInCategory.OST_Assemblies)
                        .Where(x => assemblyFilter.AllowElement(x)).Cast<AssemblyInstance>().ToList();
                }
                elements = elements.SortByLevelAndId();
                _uiDoc.ClearSelection();
                if (elements.Any())
                {
                    // One calculator is created and shared by all assemblies; when it is not null,
                    // each area comes from it instead of from length times height.
                    var assemblyAreaCalculator = AssemblyAreaCalculatorFactory.CreateWitUiPrompt(title);
                    Progress.Show(FramingLocalizationUtils.GetString("messageCalculatingAssemblyDimensions"), true);
                    Progress.ShowCancelButton();
                    int i = 0;
                    foreach (var assemblyInstance in elements)
                    {
                        Progress.SetStatus(string.Format(
                                                   FramingLocalizationUtils.GetString(
                                                       "globalCaptionOneOfElements"), ++i, elements.Count));
                        CalculateAssemblyDimensionParameters(assemblyInstance, assemblyAreaCalculator);
                        // Cancel is honoured between assemblies, so values already written stay;
                        // for example, a stop seen after item 3 of 10 leaves three assemblies
                        // updated.
                        if (Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;

                        }
                    }
                    return Result.Succeeded;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide();
                }
            }
            return Result.Cancelled;
        }

        #endregion

        private void CalculateAssemblyDimensionParameters(AssemblyInstance assemblyInstance,
            IAssemblyAreaCalculator assemblyAreaCalculator)
        {
            if(assemblyInstance==null)
            {
                return;
            }
            // The measured set excludes walls, gravity-point elements and the frame hosts
            // themselves, matched by Id, so the hosts' own geometry does not enter the sizes.
            var assemblyMembers = assemblyInstance.GetAllAssemblyElements();
            var frameHosts = FrameAssemblyUtils.GetFrameHostFromMembers(assemblyMembers).Cast<Element>().ToList();
            assemblyMembers.RemoveAll(x => x.IsElementOfCategory(BuiltInCategory.OST_Walls));
            assemblyMembers.RemoveAll(GravityPointManager.IsElementPelreLiaGravityPoint);
            if (frameHosts.Any())
            {
                assemblyMembers.RemoveAll(
                    x => frameHosts.Any(y => y.Id == x.Id));
            }

            var points = assemblyMembers.GetAllPointsInGeometry().ToList();

            var assemblyVector =
                 GeometryAnalyzer.ValueObjects.FrameVectorBase.FromTransform(assemblyInstance.GetTransform());

            // Sizes are measured with GetDimensionInVector on the remaining points, along axes
            // taken from the assembly's transform: depth on Normal, height on BottomToTop and
            // length on LeftToRight.
            double depth = points.GetDimensionInVector(assemblyVector.Normal);
            double height = points.GetDimensionInVector(assemblyVector.BottomToTop);
            double length = points.GetDimensionInVector(assemblyVector.LeftToRight);
            // For floors and roofs, length and depth swap axes: length is taken on Normal and
            // depth on LeftToRight, while height is unchanged.
            if (GLOBAL_STATE.IsFloorRoof())
            {
                length = points.GetDimensionInVector(assemblyVector.Normal);
                height = points.GetDimensionInVector(assemblyVector.BottomToTop);
                depth = points.GetDimensionInVector(assemblyVector.LeftToRight);
            }
            SetDimensions(assemblyInstance, depth, length, height);
            // The default area is length times height, for example 4 × 3 = 12; a non-null
            // calculator replaces it.
            double area=length * height;
            if (assemblyAreaCalculator != null)
            {
                area = assemblyAreaCalculator.Calculate(assemblyInstance);
            }
            SetArea(assemblyInstance,area);

            // When no frame host was among the members, hosts are looked up through the assembly,
            // first as the Frame type and then as the FramedPart type, and their DirectFrameHost
            // is used.
            if (!frameHosts.Any())
            {
                frameHosts = ExtractFrameRelatedDataFromElement.GetFrameHostFromAssemblie(assemblyInstance, FrameAssemblyType.Frame).Select(x => x.DirectFrameHost).ToList();
                if (!frameHosts.Any())
                {
                    frameHosts = ExtractFrameRelatedDataFromElement.GetFrameHostFromAssemblie(assemblyInstance, FrameAssemblyType.FramedPart).Select(x => x.DirectFrameHost).ToList();
                }
            }
            // Every frame host receives the assembly's values, not measurements of its own.
            if (frameHosts.Any())
            {
                frameHosts.ForEach(
                frameHost =>
                    {
                        SetDimensions(frameHost, depth, length, height);
                        SetArea(frameHost, area);
                    });
            }
        }

        /// <summary>
        /// Depth is written to both Assembly Depth and Assembly Width, and volume is the product of
        /// all three sizes, for example 4 × 3 × 0.2 = 2.4.
        /// </summary>
        private static void SetDimensions(Element element,double depth, double length,double height)
        {
            element.SetParameterValue("Assembly Depth",depth);
            element.SetParameterValue("Assembly Width", depth);
            element.SetParameterValue("Assembly Length", length);
            element.SetParameterValue("Assembly Height", height);
            element.SetParameterValue("Assembly Volume", length*height*depth);
        }

        private static void SetArea(Element element, double area)
        {
            element.SetParameterValue("Assembly Area", area);
        }
    }
}
