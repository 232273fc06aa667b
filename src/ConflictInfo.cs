namespace TalreZa
{
    /// <summary>
    /// A record that differs between the offline store (A) and the backend (B).
    /// </summary>
    public class ConflictInfo<T>
    {
        public string ObjectId { get; set; }
        public ObjectType? ObjectType { get; set; }
        public int RevisionA { get; set; }
        /// <summary>
        /// RevisionA is always set while RevisionB may be null, so the backend side can lack a
        /// revision.
        /// </summary>
        public int? RevisionB { get; set; }
        public int? SlotNumber { get; set; }
        public string ConflictTypeA { get; set; }
        public string ConflictTypeB { get; set; }
        public string BodyAHash { get; set; }
        public string BodyBHash { get; set; }
        /// <summary>
        /// Only B's body is kept; A is compared through BodyAHash alone.
        /// </summary>
        public T BodyB { get; set; }
        public string DateTimeBodyAModified { get; set; }
        public string DateTimeBodyBModified { get; set; }
    }
}
