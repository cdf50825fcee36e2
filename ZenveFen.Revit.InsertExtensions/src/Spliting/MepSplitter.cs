/*
 * Cuts a straight MEP curve at given points and joins each pair of new ends with a union fitting.
 * Side elements attached along the curve are first disconnected, and split points at their origins
 * are dropped. Each point is then split in its own transaction. Once a fitting is placed, the
 * newly split-off piece becomes the next one cut. Afterwards the fittings are switched to the
 * configured union type and connections are remade at the curve's original ends. The side elements
 * are then handed, with the pieces, to be reconnected.
 */
using System.Collections.Generic;
using System.Linq;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.ElementUtils.GeometryUtils;
using ZenveFen.Geometry;
using ZenveFen.Geometry.Extensions;
using ZenveFen.MepUtils;
using ZenveFen.Revit.Extentions.Utilities;
using ZenveFen.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using ElementInfoUtils = ZenveFen.ElementUtils.ElementInfoUtils;

namespace ZenveFen.Revit.InsertExtensions.Spliting
{
    public class MepSplitter
    {
        private readonly Document _doc;
        /// <summary>
        /// Type that every returned union fitting is changed to, whatever type the fitting was
        /// created with.
        /// </summary>
        private readonly FamilySymbol _unionSymbol;

        public MepSplitter(Document doc, FamilySymbol unionSymbol)
        {
            _doc = doc;
            _unionSymbol = unionSymbol;
        }
        
        public List<FamilyInstance> SplitAndInsertUnionFittingsBetween(MEPCurve mepElement, List<XYZ> splitPoints)
        {
            var result = new List<FamilyInstance>();

            try
            {
                var curve = mepElement.GetLocationCurveCurve();
                // Arcs and other non-line curves are left untouched and give an empty list.
                if(curve is not Line) return result;
                
                XYZ startPoint = curve.GetEndPoint(0);
                XYZ endPoint = curve.GetEndPoint(1);

                XYZ vectorOfCurve = curve.GetVectorOfCurve();

                XYZ vectorOffset = vectorOfCurve.CrossProduct(XYZ.BasisZ).Normalize();

                // Sorting by distance from the start makes the cuts run along the curve; for
                // example, points at 6 and 2 feet become 2 then 6.
                splitPoints = splitPoints.OrderBy(p => startPoint.DistanceTo(p)).ToList();

                List<Element> proceededParents = new List<Element>();
                var connectedSideElements = mepElement.GetMepCurvesSideElementsWithInCurveConnectorType();

                if(!connectedSideElements.IsNullOrEmptyIList())
                {
                    // A point within 0.01 of a side element's origin is removed, so the curve is
                    // never cut where something is attached.
                    splitPoints.RemoveAll(x => 
                        connectedSideElements.Any(c => 
                            x.IsTwoPointsEqualByDoubleComparison(c.OriginOnParentLocation,0.01)));

                    foreach (var connectedSideElement in connectedSideElements)
                    {
                        connectedSideElement.Disconect();
                    }
                   
                    // proceededParents collects the original curve and each new piece as
                    // candidates for reattaching the side elements.
                    proceededParents.Add(mepElement);
                }
                
                var currentVectorOffset = 0d;
                Element parent = mepElement;
                var splitedElements = new List<Element>();

                foreach (var splitPoint in splitPoints)
                {
                    var siftedPoint = splitPoint + vectorOffset * currentVectorOffset;

                    _doc.RegenerateDocument();

                    var transaction = _doc.Start();

                    try
                    {
                        var newElement = parent.SplitElement(siftedPoint);

                        if (parent != null && newElement != null && !connectedSideElements.IsNullOrEmptyIList())
                        {
                            proceededParents.Add(newElement);
                        }

                        // A failed split keeps the same parent, so the next point is cut from it.
                        if(newElement is null)
                        {
                            SubTransactionUtilities.Commit(transaction);
                            continue;
                        }

                        splitedElements.Add(newElement);

                        _doc.RegenerateDocument();

                        var connectors = _doc.GetConnectorsAtPoint(siftedPoint);

                        // A fitting is placed only when exactly two connectors are found at the
                        // cut point; any other count leaves the cut unjoined and the parent
                        // unchanged.
                        if (connectors is not null && connectors.Count == 2)
                        {
                            var unionFitting = _doc.NewUnionFitting(connectors[0], connectors[1], vectorOfCurve);

                            _doc.RegenerateDocument();

                            List<Connector> connectorsFound = null;

                            // A fitting rejected by the connector check is not returned, though
                            // the split-off piece still becomes the next parent.
                            if(!MepCurveUtils.CheckUnionConnectors(ref unionFitting, mepElement, ref connectorsFound))
                            {
                                _doc.RegenerateDocument();
                                unionFitting = null;
                            }
                            
                            if (unionFitting is not null)
                            {
                                ElementTransformUtils.MoveElement(_doc, unionFitting.Id, XYZ.Zero);
                                _doc.RegenerateDocument();
                                parent = newElement;

                                result.Add(unionFitting);
                            }
                            else
                            {
                                parent = newElement;
                            }
                        }

                        SubTransactionUtilities.Commit(transaction);
                    }
                    catch
                    {
                        // A failure rolls back only this point's split, and the loop goes on with
                        // the next point.
                        transaction.RollBack();
                    }
                }

                try
                {
                    // Committing and restarting the shared transaction saves the splits before the
                    // types are changed; a failure here is ignored.
                    ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.DetailSettings.SmartDetailsTransaction.Commit();
                    ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.DetailSettings.SmartDetailsTransaction.Start();
                }
                catch
                {

                }

                // Each type change is committed on its own before the next one starts.
                for (int i = 0; i < result.Count; i++)
                {
                    var item = result[i];
                    if (item.Symbol.Id != this._unionSymbol.Id)
                    {
                        ElementInfoUtils.ChangeTypeId(ref item, _unionSymbol.Id);
                        try
                        {
                            ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.DetailSettings.SmartDetailsTransaction.Commit();
                            ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.DetailSettings.SmartDetailsTransaction.Start();
                        }
                        catch
                        {

                        }
                    }
                }
                
                // Connections are made again at the curve's original end points, taken before any
                // split.
                _doc.ConnectAtPoint(startPoint);
                _doc.ConnectAtPoint(endPoint);

                if (!proceededParents.IsNullOrEmptyIList() && !connectedSideElements.IsNullOrEmptyIList())
                {
                    ConnectorConnectedToElementConnector.Reconnect(connectedSideElements, proceededParents);
                }
            }
            catch
            {
                // ignored
            }

            // After an outer failure, the fittings created so far are still returned.
            return result;
        }
    }
}
