/*
 * Works out whether a horizontal nogging sits too close to a top or bottom plate, so that
 * UpdateNoggingsProcessManager can delete it. On the first query,
 * DeleteNoggingIfLessThenMinimalDistanceFromPlates builds a PointsAndTransform for each plate
 * beam. It then builds one for the nogging from its location curve and tests the nogging against
 * every parallel plate. PointsAndTransform projects both point sets with the plate's transform,
 * takes their outlines, and reports both overlap and the smallest Y gap between their edges.
 * OutlineHelper and the Draw methods only draw geometry into the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ZenveFen.Geometry;
using ZenveFen.ElementUtils;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.FramingExtensions4D.Classes.DataClasses;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Mark;
using ZenveFen.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using ZenveFen.Revit.Extentions.Calculate.Intersections;
using ZenveFen.Utilities;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features;

/// <summary>
/// Pairs an Outline with the uid and OrientedXYZBox it was made from, and Draw uses only the
/// outline.
/// </summary>
public class OutlineHelper
{
    private Outline _outline;
    private string _elementUid;
    private OrientedXYZBox _box;

    public OutlineHelper(Outline outline, string elementUid, OrientedXYZBox box)
    {
        Outline1 = outline;
        _elementUid = elementUid;
        _box = box;
    }

    public Outline Outline1
    {
        get => _outline;
        set => _outline = value;
    }

    /// <summary>
    /// Draws the outline's diagonal from MinimumPoint to MaximumPoint and refreshes the active
    /// view; any failure, including a null Outline1, is swallowed so drawing never interrupts the
    /// caller.
    /// </summary>
    public void Draw(Document doc)
    {
        try
        {
            doc.DrawLine(Outline1.MinimumPoint, Outline1.MaximumPoint);
            doc.RegenerateWithRefreshActiveView();
        }
        catch
        {

        }
    }
}

public class DeleteNoggingIfLessThenMinimalDistanceFromPlates
{
    TotalFrame _frame;
    FramingHost _frameHost;
    /// <summary>
    /// Read from the frame's tool settings; it sets both the distance threshold and how boxes are
    /// built in GetElementBox (face offsets or bare axis).
    /// </summary>
    private NoggingToPlateLimits _limits;
    private List<OutlineHelper> _helpers = new ();
    /// <summary>
    /// Filled by Init; an empty list means not yet built, so Init reruns on every query if no plate
    /// yields a box.
    /// </summary>
    private List<PointsAndTransform> _plateBoxes = [];

    public DeleteNoggingIfLessThenMinimalDistanceFromPlates(TotalFrame frame, FramingHost frameHost)
    {
        _frame = frame;
        _frameHost = frameHost;
        _limits = frame.CommonWallFrameInfo.ToolsSettings.NoggingToPlateLimits;
    }

    /// <summary>
    /// Returns true when the nogging overlaps a parallel plate or its nearest edge lies closer than
    /// MinimalDistance to one. Example: a plate outline with Y from 0 to 0.15 and a nogging from
    /// 0.2 to 0.35 give edge gaps 0.2, 0.35, 0.05 and 0.2, so the distance is 0.05; with
    /// MinimalDistance 0.1 the nogging is reported. Any exception, or a nogging whose box can't be
    /// built, yields false.
    /// </summary>
    public bool IsNoggingIntersectingPlate(FamilyInstance nogging)
    {
        try
        {
            if (IsEmptyLimits())
            {
                return false;
            }

            if (!_plateBoxes.Any())
            {
                Init();
            }
            var nogBox = GetElementBox(nogging);

            if (nogBox != null)
            {
                foreach (PointsAndTransform plateBox in _plateBoxes)
                {
                    // Only plates parallel to the nogging within a 0.01 tolerance are tested, so a
                    // plate at an angle to the nogging never triggers a deletion.
                    if (IsParalel(plateBox, nogBox))
                    {
                        // IsIntersecting always sets distance, so when the outlines don't overlap
                        // the gap alone decides the result.
                        if (plateBox.IsIntersecting(nogBox, out var distance) || distance.IsLessAndNotEqual(_limits.MinimalDistance))
                        {
                            return true;
                        }
                    }
                }
            }

        }
        catch (Exception)
        {
        }

        return false;
    }

    /// <summary>
    /// Compares the two location curves; a null box passes a null curve on to AreParallel.
    /// </summary>
    private bool IsParalel(PointsAndTransform plateBox, PointsAndTransform noggingBox)
    {
        return CurveUtils.AreParallel(plateBox?.Curve, noggingBox?.Curve, 0.01);
    }

    /// <summary>
    /// True only when distances are measured between axes and MinimalDistance is zero; in face mode
    /// a zero minimum still flags noggings whose outline overlaps a plate.
    /// </summary>
    private bool IsEmptyLimits()
    {
        return _limits.MeasureDistanceBetweenAxis && _limits.MinimalDistance.IsZero();
    }

    /// <summary>
    /// Collects the frame's top and bottom stud beams and stores a box for each; beams whose box
    /// fails are skipped. Each call appends to _plateBoxes without clearing it.
    /// </summary>
    public void Init()
    {
        var beams = _frame.GetBeams(_frameHost.Document, new List<StudType> {StudType.TopStud, StudType.BottomStud});
        foreach (var beam in beams)
        {
            AddByBeamInfo(beam);
        }
        Draw();
    }

    private void Draw()
    {
    }

    /// <summary>
    /// Projects the box points with t and draws their axis-aligned bounding box into the document;
    /// errors are ignored.
    /// </summary>
    private void Draw(PointsAndTransform plateBox, Transform t)
    {
        try
        {
            var xyzs = plateBox.GetTransformedPoints(t);
            var outline = new Outline(xyzs.ToArray().GetXYZMinFromMany(), xyzs.ToArray().GetXYZMaxFromMany());
            var box = new BoundingBoxXYZ
            {
                Min = outline.MinimumPoint,
                Max = outline.MaximumPoint
            };
            _frameHost.Document.DrawBoundingBox(box);
            _frameHost.Document.RegenerateWithRefreshActiveView();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Adds the beam's box to the plate list; a null box or any exception leaves the list
    /// unchanged.
    /// </summary>
    public void AddByBeamInfo(FamilyInstance beam)
    {
        try
        {
            var box = GetElementBox(beam);
            if (box != null)
            {
                _plateBoxes.Add(box);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Builds the four-point box for a plate or nogging from its location curve and returns null if
    /// any step throws. The FrameVectorBase takes the curve direction as LeftToRight and the beam's
    /// facing as BottomToTop, and IsIntersecting projects both boxes with the transform built from
    /// these.
    /// </summary>
    private PointsAndTransform GetElementBox(FamilyInstance beam)
    {
        try
        {
            Curve locCurve = beam.GetLocationCurveCurve();
            XYZ lDirVector = locCurve.GetVectorOfCurve();
            var startPointOfCurve = CurveUtils.GetEndPoint(locCurve, 0);
            var endPointOfCurve = CurveUtils.GetEndPoint(locCurve, 1);
            double frontFaceOffsetForElement = 0,
                backFaceOffsetForElement = 0,
                beamD = 0;
            XYZ faceOrPipeOrientation = XYZ.Zero;
            XYZ cross = XYZ.Zero;
            
            // Face mode moves the start points along the facing direction by the front and back
            // face offsets, and the end points sideways along direction × facing by half of GetH.
            // Example: offsets 0.1 and 0.05 give start points 0.1 in front of the curve and 0.05
            // behind it.
            if (!_limits.MeasureDistanceBetweenAxis)
            {
                BeamOpenClosedFaceUtils.GetFaseSideOffset(beam, out frontFaceOffsetForElement, out backFaceOffsetForElement);
                
                beamD = FramingBeamUtils.GetH(beam);
                faceOrPipeOrientation = beam.FacingOrientation;
                cross = lDirVector.CrossProduct(faceOrPipeOrientation);
                var beamBox = new PointsAndTransform(new List<XYZ>
                {
                    startPointOfCurve + faceOrPipeOrientation * frontFaceOffsetForElement,
                    startPointOfCurve + faceOrPipeOrientation.Negate() * backFaceOffsetForElement,
                    endPointOfCurve + cross * beamD / 2,
                    endPointOfCurve + cross.Negate() * beamD / 2
                }, locCurve, new FrameVectorBase()
                {
                    LeftToRight = lDirVector,
                    BottomToTop = faceOrPipeOrientation,
                    Normal = _frameHost.Fv.Normal
                });
                return beamBox;
            }
            
            // Axis mode uses a zero offset, so the points are the curve's start twice and its end
            // twice; the box reduces to the location line and gaps are measured between axes.
            faceOrPipeOrientation = beam.FacingOrientation;
            cross = lDirVector.CrossProduct(_frameHost.Fv.Normal);
            var offset = 0;
            var nogBox = new PointsAndTransform(new List<XYZ>
            {
                startPointOfCurve + _frameHost.Fv.Normal * offset,
                startPointOfCurve,
                endPointOfCurve + cross * offset,
                endPointOfCurve
            }, locCurve, new FrameVectorBase()
            {
                LeftToRight = lDirVector,
                BottomToTop = faceOrPipeOrientation,
                Normal = _frameHost.Fv.Normal
            });
            return nogBox;
        }
        catch (Exception)
        {

        }

        return null;
    }

    /// <summary>
    /// Outline of the box's points transformed to XY, wrapped together with the box's uid.
    /// </summary>
    private OutlineHelper GetHelper(OrientedXYZBox box)
    {
        return new OutlineHelper((box.GetPointsTransformedToXY().ToArray()).GetOutlineFromPoints(), box.ElemenUid, box);
    }

    /// <summary>
    /// Same outline as GetHelper, without the wrapper.
    /// </summary>
    private Outline GetXyOutline(OrientedXYZBox box)
    {
        return (box.GetPointsTransformedToXY().ToArray()).GetOutlineFromPoints();
    }
}

/// <summary>
/// Holds a beam's four corner points, its location curve and its frame vectors. Each IsIntersecting
/// or GetDistance call overwrites the Outline on both boxes it compares.
/// </summary>
public class PointsAndTransform
{
    public List<XYZ> Points { get; set; }
    public Transform T { get; set; }
    public FrameVectorBase FvInModel { get; set; }
    public Outline Outline { get; set; }
    public Curve Curve { get; set; }

    public PointsAndTransform(List<XYZ> points, Curve curve, FrameVectorBase fvInModel)
    {
        Points = points;
        FvInModel = fvInModel;
        Curve = curve;
    }
    /// <summary>
    /// Built from LeftToRight and BottomToTop; IsIntersecting applies the calling (plate) box's
    /// transform to both boxes, so they share one frame.
    /// </summary>
    public Transform GetTransform()
    {
        return FvInModel.LeftToRight.GetTransformToXYPlane(FvInModel.BottomToTop);
    }

    public List<XYZ> GetTransformedPoints(Transform t)
    {
        var newPoints = Points.Select(x => t.OfPoint(x)).ToList();
        return newPoints;
    }

    /// <summary>
    /// Projects both boxes with this box's transform, takes axis-aligned outlines and tests them
    /// for overlap, where the small negative tolerance asks for real overlap rather than mere
    /// touching. distance is the smallest of the four absolute differences between the outlines'
    /// minimum and maximum Y values, and it is set whether or not they intersect.
    /// </summary>
    public bool IsIntersecting(PointsAndTransform other, out double distance)
    {
        var t = GetTransform();
        var thisPointsTransformed = GetTransformedPoints(t);
        Outline = new Outline(thisPointsTransformed.GetXYZMinFromMany(), thisPointsTransformed.GetXYZMaxFromMany());
        var otherPointsTransformed = other.GetTransformedPoints(t);
        other.Outline = new Outline(otherPointsTransformed.GetXYZMinFromMany(), otherPointsTransformed.GetXYZMaxFromMany());

        var isIntersecting = Outline.Intersects(other.Outline, -0.00001);
        var dist = new double[]
        {
            Math.Abs(Outline.MinimumPoint.Y - other.Outline.MinimumPoint.Y), Math.Abs(Outline.MinimumPoint.Y - other.Outline.MaximumPoint.Y),
            Math.Abs(Outline.MaximumPoint.Y - other.Outline.MinimumPoint.Y), Math.Abs(Outline.MaximumPoint.Y - other.Outline.MaximumPoint.Y)
        }.GetMin();
        distance = dist;
        return isIntersecting;
    }

    /// <summary>
    /// Uses the same projection and Y gap as IsIntersecting and returns only the gap; it also
    /// overwrites both Outline properties.
    /// </summary>
    public double GetDistance(PointsAndTransform other)
    {
        var t = GetTransform();
        var thisPointsTransformed = GetTransformedPoints(t);
        Outline = new Outline(thisPointsTransformed.ToArray().GetXYZMinFromMany(), thisPointsTransformed.ToArray().GetXYZMaxFromMany());
        var otherPointsTransformed = other.GetTransformedPoints(t);
        other.Outline = new Outline(otherPointsTransformed.ToArray().GetXYZMinFromMany(), otherPointsTransformed.ToArray().GetXYZMaxFromMany());

        var isIntersecting = Outline.Intersects(other.Outline, 0);
        var dist = new double[]
        {
            Math.Abs(Outline.MinimumPoint.Y - other.Outline.MinimumPoint.Y), Math.Abs(Outline.MinimumPoint.Y - other.Outline.MaximumPoint.Y),
            Math.Abs(Outline.MaximumPoint.Y - other.Outline.MinimumPoint.Y), Math.Abs(Outline.MaximumPoint.Y - other.Outline.MaximumPoint.Y)
        }.GetMin();
        return dist;
    }
}
