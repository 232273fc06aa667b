namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that a record was requested but not found by the API.
    /// </summary>
    public class NotFoundException : TalreZaException
    {
        private readonly string _table;
        private readonly string _id;
        private readonly string _realmId;

        /// <summary>
        /// With neither an id nor a realm, the table text alone is the message, e.g. "Account".
        /// </summary>
        private static string ProcessErrorMessages(string table, string? id = null, string? realmId = null)
        {
            if (id == null && realmId == null) return table;
            // Table "Realm", id "7" and realm "r1" give "Realm item with ID 7 not found in realm
            // r1."; with no id, the ID part is dropped.
            return $"{table} item{(id != null ? $" with ID {id}" : "")} not found{(realmId != null ? $" in realm {realmId}" : "")}.";
        }

        /// <summary>
        /// The data table that the item was not found in.
        /// </summary>
        public string Table => _table;

        /// <summary>
        /// The record ID that was not found.
        /// </summary>
        public string? Id => _id;

        /// <summary>
        /// The realm ID in which the requested data was not found.
        /// </summary>
        public string? RealmId => _realmId;

        /// <summary>
        /// Initialize from properties that may be included in the error.
        /// </summary>
        /// <param name="table">Table that the item was not found in.</param>
        /// <param name="id">Record ID that was not found.</param>
        public NotFoundException(string table, string? id = null, string? realmId = null) 
            : base(ProcessErrorMessages(table, id, realmId))
        {
            _table = table;
            _id = id;
            _realmId = realmId;
        }
    }
}
