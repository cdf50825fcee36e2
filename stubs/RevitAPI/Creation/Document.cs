// Stand-in for Autodesk.Revit.Creation.Document (Revit API): the creation methods of a document.
namespace Autodesk.Revit.Creation
{
    public class Document
    {
        private readonly Autodesk.Revit.DB.Document _document;

        public Document(Autodesk.Revit.DB.Document document)
        {
            _document = document;
        }

        public Autodesk.Revit.DB.Dimension NewDimension(Autodesk.Revit.DB.View view, Autodesk.Revit.DB.Line line, Autodesk.Revit.DB.ReferenceArray references) =>
            NewDimension(view, line, references, null);

        /// <summary>Adds a dimension of the references along the line to the document; Revit needs two references at least.</summary>
        public Autodesk.Revit.DB.Dimension NewDimension(Autodesk.Revit.DB.View view, Autodesk.Revit.DB.Line line, Autodesk.Revit.DB.ReferenceArray references, Autodesk.Revit.DB.DimensionType dimensionType)
        {
            _document.EnsureModifiable();
            if (view == null || line == null || references == null)
            {
                throw new System.ArgumentNullException(view == null ? nameof(view) : line == null ? nameof(line) : nameof(references));
            }
            if (references.Size < 2)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The references must hold two references at least.");
            }
            var dimension = new Autodesk.Revit.DB.Dimension(view, line, references, dimensionType);
            _document.AddElement(dimension);
            return dimension;
        }

        /// <summary>Groups the elements: adds a new group type and a group of that type holding them.</summary>
        public Autodesk.Revit.DB.Group NewGroup(System.Collections.Generic.ICollection<Autodesk.Revit.DB.ElementId> elementIds)
        {
            _document.EnsureModifiable();
            var type = new Autodesk.Revit.DB.GroupType();
            _document.AddElement(type);
            type.Name = "Group " + type.Id.IntegerValue;
            var group = new Autodesk.Revit.DB.Group(elementIds) { GroupType = type, Category = new Autodesk.Revit.DB.Category(Autodesk.Revit.DB.BuiltInCategory.OST_IOSModelGroups) };
            _document.AddElement(group);
            foreach (var id in elementIds)
            {
                var member = _document.GetElement(id);
                if (member != null) member.GroupId = group.Id;
            }
            return group;
        }

        /// <summary>Places a face-based instance on the face at the location, its X along the reference direction within the face.</summary>
        public Autodesk.Revit.DB.FamilyInstance NewFamilyInstance(Autodesk.Revit.DB.Face face, Autodesk.Revit.DB.XYZ location, Autodesk.Revit.DB.XYZ referenceDirection, Autodesk.Revit.DB.FamilySymbol symbol)
        {
            var planar = face as Autodesk.Revit.DB.PlanarFace;
            if (planar == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The stand-in places instances on planar faces only.");
            var normal = planar.FaceNormal;
            var x = referenceDirection.Subtract(normal.Multiply(referenceDirection.DotProduct(normal))).Normalize();
            if (x.IsZeroLength()) throw new Autodesk.Revit.Exceptions.ArgumentException("The reference direction is perpendicular to the face.");
            var orientation = Autodesk.Revit.DB.Transform.Identity;
            orientation.BasisX = x;
            orientation.BasisY = normal.CrossProduct(x);
            orientation.BasisZ = normal;
            var instance = NewInstance(symbol, new Autodesk.Revit.DB.LocationPoint(location));
            instance.Orientation = orientation;
            return instance;
        }

        /// <summary>
        /// Places an instance at the point, in the host and on the level. A beam or brace placed so is
        /// still a member on a line, as in Revit, whose callers set its line next (stand-in: 1 ft along X).
        /// </summary>
        public Autodesk.Revit.DB.FamilyInstance NewFamilyInstance(Autodesk.Revit.DB.XYZ location, Autodesk.Revit.DB.FamilySymbol symbol, Autodesk.Revit.DB.Element host, Autodesk.Revit.DB.Level level, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            bool onLine = structuralType == Autodesk.Revit.DB.Structure.StructuralType.Beam || structuralType == Autodesk.Revit.DB.Structure.StructuralType.Brace;
            var instance = NewInstance(symbol, onLine ? new Autodesk.Revit.DB.LocationCurve(Autodesk.Revit.DB.Line.CreateBound(location, location + Autodesk.Revit.DB.XYZ.BasisX)) : (Autodesk.Revit.DB.Location)new Autodesk.Revit.DB.LocationPoint(location));
            instance.Host = host;
            instance.LevelId = level?.Id ?? Autodesk.Revit.DB.ElementId.InvalidElementId;
            instance.StructuralType = structuralType;
            if (onLine) AddFramingParameters(instance);
            return instance;
        }

        /// <summary>Places a non-hosted instance at the point.</summary>
        public Autodesk.Revit.DB.FamilyInstance NewFamilyInstance(Autodesk.Revit.DB.XYZ location, Autodesk.Revit.DB.FamilySymbol symbol, Autodesk.Revit.DB.Structure.StructuralType structuralType) =>
            NewFamilyInstance(location, symbol, null, null, structuralType);

        /// <summary>Places a line-based instance along the line, hosted by the element of the reference (a plane or face).</summary>
        public Autodesk.Revit.DB.FamilyInstance NewFamilyInstance(Autodesk.Revit.DB.Reference reference, Autodesk.Revit.DB.Line position, Autodesk.Revit.DB.FamilySymbol symbol)
        {
            var instance = NewInstance(symbol, new Autodesk.Revit.DB.LocationCurve(position.Clone()));
            instance.Host = _document.GetElement(reference.ElementId);
            return instance;
        }

        /// <summary>Places a line-based instance along the line on the face, hosted by the face's element.</summary>
        public Autodesk.Revit.DB.FamilyInstance NewFamilyInstance(Autodesk.Revit.DB.Face face, Autodesk.Revit.DB.Line position, Autodesk.Revit.DB.FamilySymbol symbol)
        {
            var instance = NewInstance(symbol, new Autodesk.Revit.DB.LocationCurve(position.Clone()));
            instance.Host = face?.Reference == null ? null : _document.GetElement(face.Reference.ElementId);
            return instance;
        }

        /// <summary>Makes the instances of the batch, each along its curve on its level; their ids.</summary>
        public System.Collections.Generic.ICollection<Autodesk.Revit.DB.ElementId> NewFamilyInstances2(System.Collections.Generic.List<FamilyInstanceCreationData> dataList)
        {
            var ids = new System.Collections.Generic.List<Autodesk.Revit.DB.ElementId>();
            foreach (var data in dataList) ids.Add(NewFamilyInstance(data.Curve, data.Symbol, data.Level, data.StructuralType).Id);
            return ids;
        }

        /// <summary>Places a curve-based instance along the curve, on the level.</summary>
        public Autodesk.Revit.DB.FamilyInstance NewFamilyInstance(Autodesk.Revit.DB.Curve curve, Autodesk.Revit.DB.FamilySymbol symbol, Autodesk.Revit.DB.Level level, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            var instance = NewInstance(symbol, new Autodesk.Revit.DB.LocationCurve(curve.Clone()));
            instance.LevelId = level?.Id ?? Autodesk.Revit.DB.ElementId.InvalidElementId;
            instance.StructuralType = structuralType;
            if (structuralType != Autodesk.Revit.DB.Structure.StructuralType.NonStructural) AddFramingParameters(instance);
            return instance;
        }

        /// <summary>A line-based detail instance of the type along the line, drawn in the view.</summary>
        public Autodesk.Revit.DB.FamilyInstance NewFamilyInstance(Autodesk.Revit.DB.Line line, Autodesk.Revit.DB.FamilySymbol symbol, Autodesk.Revit.DB.View specView)
        {
            var instance = NewInstance(symbol, new Autodesk.Revit.DB.LocationCurve(line.Clone()));
            instance.OwnerViewId = specView.Id;
            return instance;
        }

        /// <summary>
        /// The instance parameters that Revit gives a structural member on a line: its join cutbacks
        /// (a negative cutback extends the end), its coping distances (its own, as a cutting beam's and
        /// its section's), its smart extension limit, its cross-section rotation and its computed
        /// volume. Stand-in: the member's section is its type's width "b" by height "h".
        /// </summary>
        private static void AddFramingParameters(Autodesk.Revit.DB.FamilyInstance member)
        {
            var width = member.Symbol.LookupParameter("b");
            var height = member.Symbol.LookupParameter("h");
            if (member.BoxSize == null && width != null && height != null)
                member.BoxSize = new Autodesk.Revit.DB.XYZ(0, width.AsDouble(), height.AsDouble());

            Autodesk.Revit.DB.Parameter Add(Autodesk.Revit.DB.BuiltInParameter id, string name, double value)
            {
                return member.AddParameter(new Autodesk.Revit.DB.Parameter(id, name, Autodesk.Revit.DB.StorageType.Double, value));
            }
            Add(Autodesk.Revit.DB.BuiltInParameter.STRUCTURAL_FRAME_CUT_START_EXTENSION_ACTUAL, "Start Join Cutback", 0.0);
            Add(Autodesk.Revit.DB.BuiltInParameter.STRUCTURAL_FRAME_CUT_END_EXTENSION_ACTUAL, "End Join Cutback", 0.0);
            Add(Autodesk.Revit.DB.BuiltInParameter.STRUCTURAL_COPING_DISTANCE, "Coping Distance", 0.0);
            Add(Autodesk.Revit.DB.BuiltInParameter.CUTTING_BEAM_FRAMING_COPE_DISTANCE, "Cutting Beam Cope Distance", 0.0);
            Add(Autodesk.Revit.DB.BuiltInParameter.STRUCTURAL_SECTION_COPE_DISTANCE, "Section Cope Distance", 0.0);
            Add(Autodesk.Revit.DB.BuiltInParameter.STRUCTURAL_FRAME_CORNER_CUT_MAX_LENGTH, "Smart Extension Limit", 0.0);
            Add(Autodesk.Revit.DB.BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE, "Cross-Section Rotation", 0.0);
            double volume = member.BoxSize == null ? 0 : member.BoxSize.Y * member.BoxSize.Z * ((Autodesk.Revit.DB.LocationCurve)member.Location).Curve.Length;
            Add(Autodesk.Revit.DB.BuiltInParameter.HOST_VOLUME_COMPUTED, "Volume", volume).IsReadOnly = true;
        }

        /// <summary>
        /// Joins two connectors at one point with a union of the first type of the fitting category
        /// that belongs to the curves; throws when the document holds none, as Revit does when no
        /// union is set.
        /// </summary>
        public Autodesk.Revit.DB.FamilyInstance NewUnionFitting(Autodesk.Revit.DB.Connector connector1, Autodesk.Revit.DB.Connector connector2)
        {
            var fittingCategory = FittingCategoryOf(connector1.Owner);
            Autodesk.Revit.DB.FamilySymbol symbol = null;
            foreach (var element in new Autodesk.Revit.DB.FilteredElementCollector(_document).OfClass(typeof(Autodesk.Revit.DB.FamilySymbol)).OfCategory(fittingCategory))
            {
                symbol = (Autodesk.Revit.DB.FamilySymbol)element;
                break;
            }
            if (symbol == null) throw new System.InvalidOperationException("No union fitting is set for the curves.");
            var point = connector1.Origin;
            var union = NewInstance(symbol, new Autodesk.Revit.DB.LocationPoint(point));
            union.MEPModel = new Autodesk.Revit.DB.MEPModel(union, point, point);
            var connectors = new System.Collections.Generic.List<Autodesk.Revit.DB.Connector>();
            foreach (Autodesk.Revit.DB.Connector connector in union.MEPModel.ConnectorManager.Connectors) connectors.Add(connector);
            foreach (var connector in connectors) connector.Shape = connector1.Shape;
            connectors[0].ConnectTo(connector1);
            connectors[1].ConnectTo(connector2);
            return union;
        }

        private static Autodesk.Revit.DB.BuiltInCategory FittingCategoryOf(Autodesk.Revit.DB.Element curve)
        {
            switch ((Autodesk.Revit.DB.BuiltInCategory)(curve.Category?.Id.IntegerValue ?? -1))
            {
                case Autodesk.Revit.DB.BuiltInCategory.OST_PipeCurves: return Autodesk.Revit.DB.BuiltInCategory.OST_PipeFitting;
                case Autodesk.Revit.DB.BuiltInCategory.OST_DuctCurves: return Autodesk.Revit.DB.BuiltInCategory.OST_DuctFitting;
                case Autodesk.Revit.DB.BuiltInCategory.OST_CableTray: return Autodesk.Revit.DB.BuiltInCategory.OST_CableTrayFitting;
                case Autodesk.Revit.DB.BuiltInCategory.OST_Conduit: return Autodesk.Revit.DB.BuiltInCategory.OST_ConduitFitting;
                default: throw new Autodesk.Revit.Exceptions.ArgumentException("The connector does not belong to a pipe, duct, cable tray or conduit.");
            }
        }

        private Autodesk.Revit.DB.FamilyInstance NewInstance(Autodesk.Revit.DB.FamilySymbol symbol, Autodesk.Revit.DB.Location location)
        {
            _document.EnsureModifiable();
            if (symbol == null) throw new Autodesk.Revit.Exceptions.ArgumentException("The symbol is null.");
            if (!symbol.IsActive) throw new Autodesk.Revit.Exceptions.ArgumentException("The symbol is not active.");
            var instance = new Autodesk.Revit.DB.FamilyInstance(symbol)
            {
                Location = location,
                Category = symbol.Category ?? symbol.Family?.Category,
            };
            _document.AddElement(instance);
            return instance;
        }
    
        /// <summary>Adds a model curve drawn on the sketch plane; the curve must lie on the plane.</summary>
        public Autodesk.Revit.DB.ModelCurve NewModelCurve(Autodesk.Revit.DB.Curve curve, Autodesk.Revit.DB.SketchPlane sketchPlane)
        {
            _document.EnsureModifiable();
            var plane = sketchPlane.GetPlane();
            for (int i = 0; i < 2; i++)
            {
                if (System.Math.Abs((curve.GetEndPoint(i) - plane.Origin).DotProduct(plane.Normal)) > 1e-9)
                {
                    throw new Autodesk.Revit.Exceptions.ArgumentException("The curve does not lie on the sketch plane.");
                }
            }
            var modelCurve = curve is Autodesk.Revit.DB.Line line ? new Autodesk.Revit.DB.ModelLine(line, sketchPlane) : new Autodesk.Revit.DB.ModelCurve(curve, sketchPlane);
            _document.AddElement(modelCurve);
            return modelCurve;
        }
    }
}
