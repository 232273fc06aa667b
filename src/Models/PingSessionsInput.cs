/*
 * Two plain data holders for session pings: one identifies sessions by id, the other identifies
 * realms by id. Both carry a server id, an expiry value and the raw JSON token. Neither class
 * checks or converts anything, so each property returns exactly what was last stored, including
 * null.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace TalreZa.Models
{
    public class PingPvpSessionsInput : IPingPvpSessionsInput
    {
        /// <summary>
        /// Holds whatever sequence the caller assigns, without copying it, so later changes to a
        /// list passed in show through ids.
        /// </summary>
        private IEnumerable<string> _ids;
        public IEnumerable<string> ids
        {
            get
            {
                return _ids;
            }
            set
            {
                _ids = value;
            }
        }

        private string _serverId;
        public string serverId
        {
            get
            {
                return _serverId;
            }
            set
            {
                _serverId = value;
            }
        }

        /// <summary>
        /// There is no range check, so zero or negative values are kept as given.
        /// </summary>
        private int _expiresIn;
        public int expiresIn
        {
            get
            {
                return _expiresIn;
            }
            set
            {
                _expiresIn = value;
            }
        }

        /// <summary>
        /// Nothing in this class fills the raw token in, so it stays null unless a caller sets it.
        /// </summary>
        private JToken _originalJson;
        public JToken originalJson {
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

    public class PingSessionsInput : IPingSessionsInput
    {
        /// <summary>
        /// The constructor sets three fields but leaves originalJson null; assign it afterwards if
        /// the raw token is needed.
        /// </summary>
        public PingSessionsInput(IEnumerable<string> realmIds, string serverId, int expiresIn)
        {
            _realmIds = realmIds;
            _serverId = serverId;
            _expiresIn = expiresIn;
        }

        private IEnumerable<string> _realmIds;
        public IEnumerable<string> realmIds
        {
            get
            {
                return _realmIds;
            }
            set
            {
                _realmIds = value;
            }
        }

        private string _serverId;
        public string serverId
        {
            get
            {
                return _serverId;
            }
            set
            {
                _serverId = value;
            }
        }

        private int _expiresIn;
        public int expiresIn
        {
            get
            {
                return _expiresIn;
            }
            set
            {
                _expiresIn = value;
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
