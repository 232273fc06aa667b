/*
 * Holds the login-queue state as plain readable and writable properties, each backed by its own
 * private field, plus the JSON token the values came from. No setter checks a value or ties it to
 * another. Nothing keeps startWindowMin at or below startWindowMax or orders the advance values,
 * and whatever is assigned is returned unchanged.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models {
    public class LoginQueueData : ILoginQueueData, IResultDatum {
        /// <summary>
        /// Starts false until set, just as every other field here starts at zero or null.
        /// </summary>
        private bool _isActive;

        private int _minimumWindowSize;

        private string _queueMessage;

        /// <summary>
        /// The only 64-bit number here; the window sizes, advances and minutes are all 32-bit ints.
        /// </summary>
        private long _startTime;

        private int _startWindowMax;

        private int _startWindowMin;

        private int _windowMaxAdvance;

        private int _windowMinAdvance;

        private int _minMinutes;

        /// <summary>
        /// Kept beside the typed fields, and setting either never updates the other, so edits made
        /// through the properties do not show up in this token.
        /// </summary>
        private JToken _originalJson;

        public bool isActive {
            get {
                return _isActive;
            }

            set {
                _isActive = value;
            }
        }

        public int minimumWindowSize {
            get {
                return _minimumWindowSize;
            }

            set {
                _minimumWindowSize = value;
            }
        }

        public string queueMessage {
            get {
                return _queueMessage;
            }

            set {
                _queueMessage = value;
            }
        }

        public long startTime {
            get {
                return _startTime;
            }

            set {
                _startTime = value;
            }
        }

        public int startWindowMax {
            get {
                return _startWindowMax;
            }

            set {
                _startWindowMax = value;
            }
        }

        public int startWindowMin {
            get {
                return _startWindowMin;
            }

            set {
                _startWindowMin = value;
            }
        }

        public int windowMaxAdvance {
            get {
                return _windowMaxAdvance;
            }

            set {
                _windowMaxAdvance = value;
            }
        }

        public int windowMinAdvance {
            get {
                return _windowMinAdvance;
            }

            set {
                _windowMinAdvance = value;
            }
        }

        public int minMinutes {
            get {
                return _minMinutes;
            }

            set {
                _minMinutes = value;
            }
        }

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
