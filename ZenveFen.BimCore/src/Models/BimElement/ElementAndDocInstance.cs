/*
 * Pairs a Revit Element with an Instance (DocInst) so that both can be handled as one IBimElement.
 * Parameter values are read and written through ParamInfo against the element alone. Identity and
 * UGUID are both built from the two UniqueIds.
 */
using ZenveFen.BimCore.Comparers;
using ZenveFen.BimCore.Models.Parameters;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace ZenveFen.BimCore.Models.BimElement
{
    public class ElementAndDocInstance : IBimElement
    {
        private string _uGUID = "";
        private Dictionary<ParamInfo, object> _cachedValues = new Dictionary<ParamInfo, object>(new ParamInfoComaparer());
        public Instance DocInst { get; set; } = null;
        public Element E { get; set; } = null;
        /// <summary>
        /// Null when E is null.
        /// </summary>
        public Document Doc => E?.Document;
        public string UGUID
        {
            get
            {
                // Built once, on first read, and then cached, so later changes to DocInst or E do
                // not update it. A missing part adds nothing, so with both null the cached value
                // is "-".
                if (string.IsNullOrWhiteSpace(_uGUID))
                    _uGUID = DocInst?.UniqueId + "-" + E?.UniqueId;
                return _uGUID;
            }
        }
        public object this[ParamInfo p]
        {
            get
            {
                // Uses ParamInfo's default apiValue = true, so the raw API value is returned with
                // no converter applied.
                return p[this.E];
            }
            set
            {
                p[this.E] = value;
            }
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as IBimElement);
        }

        public bool Equals(IBimElement other)
        {
            // Two wrappers count as equal when their element and instance UniqueIds match.
            var o = other as ElementAndDocInstance;
            // Any other IBimElement type compares unequal. Null parts match null parts.
            return o != null && E?.UniqueId == o.E?.UniqueId && DocInst?.UniqueId == o.DocInst?.UniqueId;
        }

        public override int GetHashCode()
        {
            // Built from the same two UniqueIds that Equals compares, so wrappers that are equal
            // share a hash code.
            return (E?.UniqueId + "-" + DocInst?.UniqueId).GetHashCode();
        }
    }
}
