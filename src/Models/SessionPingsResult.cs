/*
 * Result of a session ping: the expiry string, a list of failed indexes and the raw JSON token,
 * each a plain stored value.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models
{
    public class SessionPingsResult : IPingSessionsResult
    {
        private string _expiresAt;
        public string expiresAt
        {
            get
            {
                return _expiresAt;
            }
            set
            {
                _expiresAt = value;
            }
        }

        /// <summary>
        /// Stays null until assigned; nothing here creates an empty list, so an unset result yields
        /// null rather than an empty list.
        /// </summary>
        private List<int> _failedIndexes;
        public List<int> failedIndexes
        {
            get
            {
                return _failedIndexes;
            }
            set
            {
                _failedIndexes = value;
            }
        }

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
