/*
 * Pairs a Guid string with a Name; equality and hashing use only Guid, so entries with the same
 * Guid but different names match in sets and dictionaries.
 */
using System;

namespace ZenveFen.CommonControls.DTO {
    public class EntryGuidAndName:IEquatable<EntryGuidAndName> {
        public string Guid { set; get; }
        public string Name { set; get; }
        public override string ToString() {
            return Name + " - " + Guid;
        }
        public override bool Equals(object obj) {
            return Equals(obj as EntryGuidAndName);
        }
        public bool Equals(EntryGuidAndName other) {
            return other != null && this.Guid == other.Guid;
        }
        public override int GetHashCode() {
            // A null Guid hashes to 0, and Equals also treats two null Guids as equal.
            return Guid?.GetHashCode() ?? 0;
        }
    }
}
