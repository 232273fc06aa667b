/*
 * Carries the queue token, access token and verified flag of a login as plain get/set properties,
 * together with the JSON token they came from.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models {
    public class LoginQueueInfo : IResultDatum {
        private string _queueToken;

        private string _accessToken;

        private bool _verified;

        private JToken _originalJson;

        [JsonProperty]
        public string queueToken {
            get {
                return _queueToken;
            }

            set {
                _queueToken = value;
            }
        }

        [JsonProperty]
        public string accessToken {
            get {
                return _accessToken;
            }

            set {
                _accessToken = value;
            }
        }

        [JsonProperty]
        public bool verified {
            get {
                return _verified;
            }

            set {
                _verified = value;
            }
        }

        /// <summary>
        /// Unlike the three members above, this property has no JsonProperty attribute, and it is
        /// assigned independently of them.
        /// </summary>
        public JToken originalJson {
            get {
                return _originalJson;
            }

            set {
                _originalJson = value;
            }
        }
    }
}
