/*
 * Invite record that ties a realm id to an account id and holds its acceptance state and creation
 * time. Each property is a plain get/set over its backing field with no validation.
 */
using Newtonsoft.Json.Linq;

namespace TalreZa.Models
{
    public class RealmInvite : IRealmInvite
    {
        private string _realmId;
        public string realmId
        {
            get
            {
                return _realmId;
            }
            set
            {
                _realmId = value;
            }
        }

        private string _accountId;
        public string accountId
        {
            get
            {
                return _accountId;
            }
            set
            {
                _accountId = value;
            }
        }

        /// <summary>
        /// accepted and acceptedAt are stored independently; nothing here keeps acceptedAt in step
        /// with the flag.
        /// </summary>
        private bool _accepted;
        public bool accepted
        {
            get
            {
                return _accepted;
            }
            set
            {
                _accepted = value;
            }
        }

        /// <summary>
        /// Times are kept as unparsed strings. createdAtEpoch is a separate double that the class
        /// never derives from createdAt.
        /// </summary>
        private string _acceptedAt;
        public string acceptedAt
        {
            get
            {
                return _acceptedAt;
            }
            set
            {
                _acceptedAt = value;
            }
        }

        private string _createdAt;
        public string createdAt
        {
            get
            {
                return _createdAt;
            }
            set
            {
                _createdAt = value;
            }
        }

        private double _createdAtEpoch;
        public double createdAtEpoch
        {
            get
            {
                return _createdAtEpoch;
            }
            set
            {
                _createdAtEpoch = value;
            }
        }

        /// <summary>
        /// Raw JSON token, null until a caller assigns it.
        /// </summary>
        private JToken _originalJson;
        public JToken originalJson
        {
            get
            {
                return _originalJson;
            }

            set
            {
                _originalJson = value;
            }
        }
    }
}
