/*
 * Reads the outlines a part would have after splitting, without keeping the split. Provide opens a
 * Revit TransactionGroup and runs the injected split action inside it. It then takes each part
 * that PartUtilities.GetAllParts returns for the stored part and skips any marked build-in-place.
 * For each remaining part it picks the front face by the frame normal and converts it into a
 * ProfileCurveModel, using the frame's left-to-right and bottom-to-top vectors. Rolling the group
 * back at the end discards what was committed inside it, so only the collected models outlive the
 * call.
 */
using System;
using System.Collections.Generic;
using ZenveFen.ElementUtils.PartUtilities;
using ZenveFen.Geometry;
using ZenveFen.Geometry.DataClasses;
using ZenveFen.GeometryAnalyzer.Analyzers;
using ZenveFen.GeometryAnalyzer.ValueObjects;
using ZenveFen.Revit.Extentions.InsertElements;
using ZenveFen.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using ZenveFen.Revit.FramingExtensions4D.Classes.Profile;
using ZenveFen.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace ZenveFen.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;

public class ProfileCurveModelsProvider
{
    private Document _doc;

    private Action _splitParts;

    private Part _part;

    private readonly FrameVectors _frameVectors;

    public ProfileCurveModelsProvider(Part part, Document doc, FramingHost frameHost, Action splitParts)
    {
        _part = part;
        _doc = doc;
        _frameVectors = new FrameVectors(frameHost);
        _splitParts = splitParts;
    }

    public List<ProfileCurveModel> Provide()
    {
        // Commits before the group starts, so earlier work lies outside the group and is not
        // undone by the rollback below.
        GlobalTransaction.CommitOnlyTransaction();
        
        TransactionGroup profileTransactionGroup = new TransactionGroup(_doc);
        profileTransactionGroup.Start("Get Splitted Parts Profiles And Rollback TransactionGroup");

        GlobalTransaction.CommitTransactionWallPlus();

        try
        {
            // A failed split is ignored, and the parts present afterwards are still read.
            _splitParts();
        }
        catch
        {
        }

        List<ProfileCurveModel> result = new List<ProfileCurveModel>();

        //collect all parts
        List<Part> allPartsListFromFaceToProfiles =
            PartUtilities.GetAllParts(_part);

        //go throuugh all parts and get fortn face and transform it into profile Curve Model
        foreach (Part f in allPartsListFromFaceToProfiles)
        {
            // An exception for one part skips only that part; the loop goes on with the next.
            try
            {
                Boolean buildInPlace =
                    FramingParameterUtils.GetParameterValueAsBooleanNotNullable(f,
                        GLOBAL_PARAMETERS.BUILD_IN_PLACE);

                if (!buildInPlace)
                {
                    Transform partTransform;
                    var partSolids = FaceUtils.GetFacesAll(f,out partTransform);

                    PlanarFace
                        frontFace = PartUtilities.GetPartFrontFace(partSolids, partTransform,
                            _frameVectors.Normal); //get front face(side face, maybe upper or lower)
                  


                    ProfileCurveModel
                        profileCurveModel = ProfileCurveUtils.GetFaceProfileModel(frontFace, _frameVectors.LeftToRight,
                            _frameVectors.BottomToTop); //get profile Model
                    // Faces that yield no model are left out rather than added as null.
                    if (profileCurveModel != null)
                    {
                        result.Add(profileCurveModel);
                    }
                }
            }
            catch
            {
            }

        }

        GlobalTransaction.CommitTransactionWallPlus();

        profileTransactionGroup.RollBack();


        return result;
    }
    
  
}
