/*
 * Builds and serves a static, in-memory cache of element types gathered from the documents
 * returned for a given document, so Smart Details lookups need not query the model each time.
 * ConstructCache empties everything, then fills sorted lists of family symbols, per-category
 * buckets, connection types and a family-name/type-name dictionary. Most public getters call
 * ConstructCacheIfEmpty first, which rebuilds from DetailSettings.doc whenever the dictionary has
 * no keys. CheckElementInDocument resolves a stored type by UID, then by name, and filters the
 * result by category. AddToCache merges a newly loaded family's types into the existing cache
 * without a full rebuild.
 */
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using ZenveFen.CollectionExtensions;
using ZenveFen.ElementUtils;
using ZenveFen.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using ZenveFen.Utilities.Comparers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{  
    public static class SmartDetailsCacheController
    {
        /// <summary>
        /// Maps family name to type name to element type. Its key count is the "cache built" flag
        /// used by ConstructCacheIfEmpty and AddToCache, so a build that finds no types leaves it
        /// empty and the next getter rebuilds again.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Element>> _familyNameToTypeName = new Dictionary<string, Dictionary<string, Element>>();
        private static List<ElementAndIdAndName> _nonFilteredElementsLineBased = new List<ElementAndIdAndName>();
        private static List<ElementAndIdAndName> _nonFilteredElementsWithInfo = new List<ElementAndIdAndName>();
        /// <summary>
        /// Buckets keyed by the category's integer id, so the BuiltInCategory values passed to
        /// GetNonFilteredElementsByCategory can be cast and looked up directly.
        /// </summary>
        private static Dictionary<int, List<ElementAndIdAndName>> _nonFilteredElementsByCategory = new Dictionary<int, List<ElementAndIdAndName>>();
        private static List<Element> _nonFilteredConnectionElements = new List<Element>();
        private static List<ElementAndIdAndName> _allStructuralTypesLineBased = new List<ElementAndIdAndName>();
        private static List<ElementAndIdAndName> _allStructuralTypes = new List<ElementAndIdAndName>();
        private static List<ElementAndIdAndName> _pointbasedtructuralTypes = new List<ElementAndIdAndName>();
        private static List<ElementAndIdAndName> _linetbasedtructuralTypes = new List<ElementAndIdAndName>();
        private static List<ElementAndIdAndName> _lineBasedStructuralTypesFinal = new List<ElementAndIdAndName>();
        /// <summary>
        /// Fixed categories that GetConnetionCategories appends to the configured connection
        /// categories when they are missing from them.
        /// </summary>
        private static List<BuiltInCategory>  CategorriesTypes = new List<BuiltInCategory>() {BuiltInCategory.OST_StructuralFraming,
                                                                                  BuiltInCategory.OST_PipeCurves,
                                                                                  BuiltInCategory.OST_DuctCurves,
                                                                                  BuiltInCategory.OST_CableTray,
                                                                                  BuiltInCategory.OST_GenericModel,
                                                                                  BuiltInCategory.OST_StructuralColumns,
                                                                                  BuiltInCategory.OST_Windows,
                                                                                  BuiltInCategory.OST_Conduit,
                                                                                  BuiltInCategory.OST_Floors,
                                                                                  BuiltInCategory.OST_Roofs,
                                                                                  BuiltInCategory.OST_Walls,
                                                                                  (BuiltInCategory)(-2000269)};


        public static void ConstructCache(Document doc)
        {
            // A null document leaves the cache untouched rather than cleared.
            if (doc != null)
            {
                // Any exception ends the build silently, leaving the collections filled only up to
                // the failing step, so later lists may be empty while earlier ones are populated.
                try
                {

                    // Every collection is emptied first, so a repeated rebuild does not
                    // duplicate their contents.
                    ClearCache();



                    List<Document> docs = DocumentUtils.GetAllDocuments(doc);
                    List <FamilySymbol> symbols = GetSymbols(docs);


                    // Structural framing symbols, sorted with the alphanumeric comparer so that
                    // "Beam 2" sorts before "Beam 10".
                    _nonFilteredElementsLineBased = symbols.FindAll(x => x.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming))
                          .Select(x => new ElementAndIdAndName(x, x.Id, x.GetFamilyAndTypeName())).OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();


                    foreach (FamilySymbol symbol in symbols.Where(SmartDetailSupportedCategories.IsSuppordedDetail))
                    {
                        _nonFilteredElementsWithInfo.Add(new ElementAndIdAndName(symbol, symbol.Id, symbol.GetFamilyAndTypeName()));
                    }


                    _nonFilteredElementsWithInfo= _nonFilteredElementsWithInfo.OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();



                    List<ElementType> hangerSymbols = TestFabrication.GetFabricationHangerTypes(docs);
                    // The hanger bucket is created before the per-category loop below, so any
                    // detail symbol whose category is also fabrication hangers is appended to this
                    // same list after it has been sorted and de-duplicated.
                    _nonFilteredElementsByCategory.Add((int) BuiltInCategory.OST_FabricationHangers, new List<ElementAndIdAndName>());
                    var fabricationHangers = _nonFilteredElementsByCategory[(int) BuiltInCategory.OST_FabricationHangers];
                    foreach (ElementType hanger in hangerSymbols)
                    {
                        fabricationHangers.Add(new ElementAndIdAndName(hanger, hanger.Id, hanger.GetFamilyAndTypeNameFromParameter()));
                    }
                    fabricationHangers = fabricationHangers.OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
                    // Sorting happens before de-duplication, so the list stays ordered and two
                    // hanger types with the same family-and-type name from different documents
                    // collapse into one entry.
                    fabricationHangers = fabricationHangers.DistinctByExt(x => x.Name).ToList();
                    _nonFilteredElementsByCategory[(int)BuiltInCategory.OST_FabricationHangers] = fabricationHangers;


                    // Groups the already sorted detail list by category, so each bucket keeps the
                    // alphanumeric order without re-sorting.
                    foreach (var symbol in _nonFilteredElementsWithInfo)
                    {
                        if (!_nonFilteredElementsByCategory.ContainsKey(symbol.Elem.Category.Id.IntegerValue))
                        {
                            _nonFilteredElementsByCategory.Add(symbol.Elem.Category.Id.IntegerValue, new List<ElementAndIdAndName>());
                        }
                        _nonFilteredElementsByCategory[symbol.Elem.Category.Id.IntegerValue].Add(symbol);
                    }


                    _nonFilteredConnectionElements = GetConnectionElements(docs);

                    _allStructuralTypesLineBased.AddRange(_nonFilteredElementsLineBased);
                    _allStructuralTypes.AddRange(_nonFilteredElementsWithInfo);
                    _pointbasedtructuralTypes.AddRange(_nonFilteredElementsWithInfo);
                    // Connection types are labelled with GetFamilyAndTypeName(false), unlike the
                    // other lists, which use the call without an argument.
                    _nonFilteredConnectionElements.ForEach(x => _linetbasedtructuralTypes.Add(new ElementAndIdAndName(x, x.Id ,x.GetFamilyAndTypeName(false))));



                    // A "none" choice with a null element and InvalidElementId is seeded first.
                    // Because of the sort at the end, its final position depends on where its
                    // localized text falls alphabetically.
                    _lineBasedStructuralTypesFinal = new List<ElementAndIdAndName>() { new ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("cNone")) };
                    _lineBasedStructuralTypesFinal.AddRange(_linetbasedtructuralTypes);

                    if (SmartDetailsGlobalSettings.FindConnectionsAllowPointBasedStrConnections())
                    {
                        // Point-based detail types are added only when the global setting allows
                        // it and only for the additional point-based categories.
                        _lineBasedStructuralTypesFinal.AddRange(_pointbasedtructuralTypes.FindAll(x=> x.Elem.IsElementOfCategory(SmartDetailsGlobalSettings.AdditionalPointBasedConnetionCategories)));
                        // A type that is both a connection type and an allowed point-based type
                        // would appear twice; de-duplicating by ElementID keeps one. The "none"
                        // entry survives because no real element has InvalidElementId.
                        _lineBasedStructuralTypesFinal = _lineBasedStructuralTypesFinal.DistinctByExt(x => x.ElementID).ToList();
                    }

                    _lineBasedStructuralTypesFinal =  _lineBasedStructuralTypesFinal.OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
                    

                    // Family symbols go in first and then pipe, conduit, cable tray and duct
                    // types. Since AddToCahcedDictionary keeps the first entry for a family/type
                    // pair, a symbol shadows a later MEP type with the same names.
                    AddToCahcedDictionary(symbols);

                    AddToCahcedDictionary(CollectorUtils.GetElementsOfClass<PipeType>(docs));
                    AddToCahcedDictionary(CollectorUtils.GetElementsOfClass<ConduitType>(docs));
                    AddToCahcedDictionary(CollectorUtils.GetElementsOfClass<CableTrayType>(docs));
                    AddToCahcedDictionary(CollectorUtils.GetElementsOfClass<DuctType>(docs));
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Collects element types in the connection categories from every document in turn.
        /// </summary>
        private static List<Element> GetConnectionElements(List<Document> docs)
        {
          
            List<Element> conn = new List<Element>();

             foreach (Document currDoc in docs)
            {
                var collector = new FilteredElementCollector(currDoc);
                // Sorting is done per document before AddRange, so the combined list is ordered
                // within each document's block but not across documents.
                conn.AddRange(collector.WherePasses(new ElementMulticategoryFilter(GetConnetionCategories())).WhereElementIsElementType()
                    .OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ThenBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>())
                    .ToList());

               
            }

            return conn;

        }




        /// <summary>
        /// Returns the configured connection categories first, followed by any fixed category from
        /// CategorriesTypes not already present, so no category is listed twice.
        /// </summary>
        private static List<BuiltInCategory> GetConnetionCategories()
        {
            List<BuiltInCategory> connectionCategories = SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories();
            connectionCategories.AddRange(CategorriesTypes.FindAll(x => connectionCategories.All(y => y != x)));
            return connectionCategories;
        }


        /// <summary>
        /// Gathers every FamilySymbol whose category is either a supported detail category or a
        /// configured connection category.
        /// </summary>
        private static List<FamilySymbol> GetSymbols(List<Document> docs)
        {
           
            List<FamilySymbol> symbols = new List<FamilySymbol>();

            foreach (Document currDoc in docs)
            {
                var collector = new FilteredElementCollector(currDoc);

                // The category list is the union of both sources; Distinct drops categories
                // present in both so the multicategory filter gets each only once.
                var bics = SmartDetailSupportedCategories.DetailCategoryToNameMap.Keys.Concat(SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories()).Distinct().ToList();

                symbols.AddRange(collector.OfClass(typeof(FamilySymbol)).WherePasses(new ElementMulticategoryFilter(bics))
                                     .Cast<FamilySymbol>().ToList());
            }

            return symbols;
        }




        /// <summary>
        /// Assigns new collection instances rather than clearing the old ones, so lists previously
        /// handed out by reference (such as from GetAllStructuralTypes(true) or
        /// GetNonFilteredConnectionElements) keep their old contents.
        /// </summary>
        public static void ClearCache()
        {
            _familyNameToTypeName = new Dictionary<string, Dictionary<string, Element>>();
            _nonFilteredElementsLineBased = new List<ElementAndIdAndName>();
            _nonFilteredElementsWithInfo = new List<ElementAndIdAndName>();
            _nonFilteredElementsByCategory = new Dictionary<int, List<ElementAndIdAndName>>();
            _nonFilteredConnectionElements = new List<Element>();
            _allStructuralTypesLineBased = new List<ElementAndIdAndName>();
            _allStructuralTypes = new List<ElementAndIdAndName>();
            _pointbasedtructuralTypes = new List<ElementAndIdAndName>();
            _linetbasedtructuralTypes = new List<ElementAndIdAndName>();
            _lineBasedStructuralTypesFinal = new List<ElementAndIdAndName>();
        }

        /// <summary>
        /// Adds each type under its family name and type name. An existing pair is never
        /// overwritten, so with the same names in two documents the one met first wins.
        /// </summary>
        private static void AddToCahcedDictionary<T>(List<T> symbols) where T : ElementType
        {
            foreach (T s in symbols)
            {
                ElementType sAsType = s;
                if (!_familyNameToTypeName.ContainsKey(sAsType.FamilyName))
                {
                    _familyNameToTypeName.Add(sAsType.FamilyName, new Dictionary<string, Element>());
                }
                if (!_familyNameToTypeName[sAsType.FamilyName].ContainsKey(sAsType.Name))
                {
                    _familyNameToTypeName[sAsType.FamilyName][sAsType.Name] = sAsType  ;
                }
            }
        }

     
        public static List<ElementAndIdAndName> GetAllStructuralTypes(bool onlyLineBased)
        {
            ConstructCacheIfEmpty();
            // The line-based list is returned by reference, so a caller that changes it changes
            // the cache. The other branch returns a copy.
            if (onlyLineBased)
            {
                return _allStructuralTypesLineBased;
            }

            return _allStructuralTypes.ToList();
        }
        /// <summary>
        /// Does not trigger ConstructCacheIfEmpty, so before the first build it returns an empty
        /// list.
        /// </summary>
        public static List<ElementAndIdAndName> GetLineBasedStructuralTypesFina()
        {
   
            return _lineBasedStructuralTypesFinal.ToList();
        }

        public static List<ElementAndIdAndName> GetNonFilteredElementsByCategory(Document doc, List<BuiltInCategory> bics, bool onlyFromCurrentDocument)
        {
            ConstructCacheIfEmpty();

            List <ElementAndIdAndName> res = new List<ElementAndIdAndName>();
            foreach (BuiltInCategory bic in bics)
            {
                List<ElementAndIdAndName> cur = new List<ElementAndIdAndName>();
                // TryGetValue sets cur to null for a category without a bucket, which the null
                // check then skips.
                _nonFilteredElementsByCategory.TryGetValue((int)bic, out cur);
                if (cur != null)
                {
                    if (onlyFromCurrentDocument)
                    {
                        // Keeps only entries whose element belongs to the given document, as
                        // judged by DocumentUtils.IsDocumentsEqual. Entries with a null element
                        // yield a null document here.
                        res.AddRange(cur.Where(s => DocumentUtils.IsDocumentsEqual(s?.Elem?.Document, doc)));
                    }
                    else
                    {
                        res.AddRange(cur);
                    }
                    
                }
            }

            // A single bucket is already sorted from construction, so it is returned as is.
            // Concatenating several buckets breaks the order, so the result is re-sorted.
            if (bics.Count == 1)
            {
                return res;
            }

            return res.OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
        }



        public static List<Element> GetNonFilteredConnectionElements(Document doc)
        {
            ConstructCacheIfEmpty();
            return _nonFilteredConnectionElements;
        }



        /// <summary>
        /// A null family or type name makes the dictionary lookup throw; the catch turns that into
        /// a null result.
        /// </summary>
        private static Element GetSymbolByFamilyAndTypeName(string familyName, string typeName)
        {
            try
            {
                if (_familyNameToTypeName.ContainsKey(familyName) && _familyNameToTypeName[familyName].ContainsKey(typeName))
                {
                    return _familyNameToTypeName[familyName][typeName];
                }
            }
            catch
            {
                // ignored
            }
            return null;
        }

        /// <summary>
        /// Looks in the current documents and cache first, then falls back to the TemplateProject
        /// lookup with the same UID, names and categories. The document comes from the static
        /// DetailSettings.doc, not from the settings instance.
        /// </summary>
        public static Element CheckElementInDocument(DetailSettings detailSettings)
        {
            Element res = CheckElementInDocument(DetailSettings.doc, detailSettings.FamilySymboUID, detailSettings.FamilyName, detailSettings.FamilyTypeName, detailSettings.SelectCategory.ToBuiltinCategories());

            if (res == null)
            {
                res = new TemplateProject().FindElementInTemplateDocumentAndLoadFamily(DetailSettings.doc, detailSettings.FamilySymboUID, detailSettings.FamilyName, detailSettings.FamilyTypeName, detailSettings.SelectCategory.ToBuiltinCategories());
            }
            return res;
        }

        /// <summary>
        /// Same two-step lookup as the DetailSettings overload, but restricted to the single
        /// category stored in the connection settings.
        /// </summary>
        public static Element CheckElementInDocument(ConnTypeSettings connTypeSettings)
        {
            Element res = CheckElementInDocument(DetailSettings.doc, connTypeSettings.FamilySymboUID, connTypeSettings.FamilyName, connTypeSettings.FamilyTypeName, connTypeSettings.Category.OfOneExt());

            if (res == null)
            {
                res = new TemplateProject().FindElementInTemplateDocumentAndLoadFamily(DetailSettings.doc, connTypeSettings.FamilySymboUID, connTypeSettings.FamilyName, connTypeSettings.FamilyTypeName, connTypeSettings.Category.OfOneExt());
            }
            return res;
        }


        public static Element CheckElementInDocument(Document doc, string familySymbolUID, string familyName, string typeName, IEnumerable<BuiltInCategory> validCategories)
        {
            if (doc != null)
            {
                ConstructCacheIfEmpty();

                // The UID lookup takes priority. If it finds an element whose names do not match,
                // the method returns null and the name-based lookup below is not tried.
                Element res = CollectorUtils.GetElementFromDocumentOrLinkedDocuments(doc, familySymbolUID);

                if (res != null)
                {
                    if (res is FamilySymbol)
                    {
                        var asFamilySymbol = res as FamilySymbol;
                        // The match is lenient: either name matching, or either expected name
                        // being empty, is enough. For example, symbol family "A" type "X" passes a
                        // request for family "A" type "Y".
                        if (asFamilySymbol.Family.Name == familyName || asFamilySymbol.Name == typeName || familyName == "" || typeName == "")
                        {
                            return ValidateCategory(res, validCategories);
                        }
                        return null;
                    }
                   
                    else 
                    {
                        if (res is FamilyInstance)
                        {
                            var asFamilyInstance = res as FamilyInstance;
                            // An instance is accepted only when the family of its type has the
                            // expected family name; the type name is not checked.
                            if (asFamilyInstance.Symbol.Family.Name == familyName)
                            {
                                return ValidateCategory(res, validCategories);
                            }
                            return null;
                        }
                        if (res is ElementType)
                        {
                            var asElementType= res as ElementType;
                            // Other element types, such as MEP types, are matched on FamilyName
                            // alone. Any other kind of element falls through to null.
                            if (asElementType.FamilyName == familyName)
                            {
                                return ValidateCategory(res, validCategories);
                            }
                        }
                        return null;
                    }
                }

               // Without a UID hit, the cache is searched by family name and then type name.
               var res2 = GetSymbolByFamilyAndTypeName(familyName, typeName);
                if (res2 != null)
                {
                    return ValidateCategory(res2, validCategories);
                }

                // Retries with the two names swapped, so a lookup for ("F", "T") that fails is
                // tried again as ("T", "F").
                res2 = GetSymbolByFamilyAndTypeName(typeName, familyName);
                if (res2 != null)
                {
                    return ValidateCategory(res2, validCategories);
                }
            }

            return null;
        }

        private static Element ValidateCategory(Element element, IEnumerable<BuiltInCategory> validCategories)
        {
            // A null element passes through as null. Otherwise it is dropped only when it lies
            // outside every valid category.
            if (element != null && 
                !CategoryUtils.IsElementOfCategory(element, validCategories))
            {
                return null;
            }

            return element;
        }

        private static void ConstructCacheIfEmpty()
        {
            // Emptiness is judged only by the name dictionary, not by the lists.
            if (_familyNameToTypeName.Keys.Count == 0)
            {
                ConstructCache(DetailSettings.doc);
            }
        }

        public static void AddToCache(Family family)
        {
            if (family != null)
            {
                // Resolves each symbol id of the family within the family's own document and drops
                // ids that do not resolve to an ElementType.
                AddToCache(family.GetFamilySymbolIds().Select(x=> CollectorUtils.GetElement(family.Document, x) as ElementType).Where(x=> x!=null).ToList());
            }
        }

        private static void AddToCache<T>(List<T> symbols) where T : ElementType
        {
            if (symbols != null)
            {
                if (_familyNameToTypeName.Count == 0)
                {
                    // An emptied cache is rebuilt in full from the document, which already holds
                    // these types. Adding them alone would mark the cache as built.
                    ConstructCache(DetailSettings.doc);
                    return;
                }
                // Only the name dictionary, the detail list and the category buckets are extended
                // here. The structural, line-based and connection lists keep what was built at
                // construction.
                AddToCahcedDictionary(symbols);

                try
                {

                    List<ElementAndIdAndName> list = new List<ElementAndIdAndName>();


                    foreach (T s in symbols.Where(SmartDetailSupportedCategories.IsSuppordedDetail))
                    {
                        // Types whose id is already among the connection types are skipped. This
                        // does not check whether they are already in the detail list.
                        if (_nonFilteredConnectionElements.All(x => x.Id != s.Id))
                        {
                            list.Add(new ElementAndIdAndName(s, s.Id, s.GetFamilyAndTypeName()));
                        }
                    }

                    if (list.Any())
                    {
                        _nonFilteredElementsWithInfo.AddRange(list);
                        // The combined list is re-sorted so the newly added types take their
                        // alphanumeric place.
                        _nonFilteredElementsWithInfo = _nonFilteredElementsWithInfo.OrderBy(x => x.Name, new AlphanumComparatorIvariantCultureInfo<string>()).ToList();
                    }

                    foreach (var symbol in list)
                    {
                        // New entries are appended at the end of their category bucket without
                        // re-sorting, so a single-category query may return them out of order.
                        if (!_nonFilteredElementsByCategory.ContainsKey(symbol.Elem.Category.Id.IntegerValue))
                        {
                            _nonFilteredElementsByCategory.Add(symbol.Elem.Category.Id.IntegerValue, new List<ElementAndIdAndName>());
                        }
                        _nonFilteredElementsByCategory[symbol.Elem.Category.Id.IntegerValue].Add(symbol);
                    }
                    
                   
                    
   
                }
                catch
                {
                    // ignored
                }
            }
        }
    }
}
