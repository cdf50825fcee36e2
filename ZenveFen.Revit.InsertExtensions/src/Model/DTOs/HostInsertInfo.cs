/*
 * Bundles one host wrapper with the SDRule applied to it, the direction used to search its faces,
 * and the inserts computed for it. The three-argument constructor starts from a new empty list;
 * the four-argument one keeps the caller's list reference, so edits to either list show in both.
 */
using ZenveFen.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using ZenveFen.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ZenveFen.Revit.InsertExtensions.Model.DTOs
{
    public class HostInsertInfo
    {
        public HostInsertInfo(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection) : this(host, rule, faceSearchingDirection, new List<InsertInfo>())
        { }

        public HostInsertInfo(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection, List<InsertInfo> insertInfos)
        {
            Host = host;
            Rule = rule;
            FaceSearchingDirection = faceSearchingDirection;
            InsertInfos = insertInfos;
        }

        public ElementHostBase Host { get; private set; }

        public SDRule Rule { get; private set; }

        public XYZ FaceSearchingDirection { get; private set; }

        public List<InsertInfo> InsertInfos { get; private set; }
    }
}
