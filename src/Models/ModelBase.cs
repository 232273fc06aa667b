/*
 * Holds the fields models share: creation and update times as both strings and epoch numbers, a
 * revision, an enabled flag, a TInfo payload with its version, binary info with its hash, and the
 * source JSON. UpgradeModel is the only logic. It finds a migration for a given version and
 * returns a shallow copy with its info and version replaced, leaving this instance untouched.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TalreZa.Methods;

namespace TalreZa.Models {
    public class ModelBase<TInfo> : IModelBase<TInfo>, IResultDatum {
        private string _createdAt;

        private string _updatedAt;

        /// <summary>
        /// Stored apart from createdAt, so setting one does not change the other.
        /// </summary>
        private double _createdAtEpoch;

        private double _updatedAtEpoch;

        private int _revision;

        private bool _enabled;

        private string _infoVersion;

        private TInfo _info;

        private byte[] _binaryInfo;

        private string _binaryInfoHash;

        private JToken _originalJson;

        public string createdAt {
            get {
                return _createdAt;
            }

            set {
                _createdAt = value;
            }
        }

        public string updatedAt {
            get {
                return _updatedAt;
            }

            set {
                _updatedAt = value;
            }
        }

        public double createdAtEpoch {
            get {
                return _createdAtEpoch;
            }

            set {
                _createdAtEpoch = value;
            }
        }

        public double updatedAtEpoch {
            get {
                return _updatedAtEpoch;
            }

            set {
                _updatedAtEpoch = value;
            }
        }

        public int revision {
            get {
                return _revision;
            }

            set {
                _revision = value;
            }
        }

        public bool enabled {
            get {
                return _enabled;
            }

            set {
                _enabled = value;
            }
        }

        public string infoVersion {
            get {
                return _infoVersion;
            }

            set {
                _infoVersion = value;
            }
        }

        public TInfo info {
            get {
                return _info;
            }

            set {
                _info = value;
            }
        }

        public byte[] binaryInfo {
            get {
                return _binaryInfo;
            }

            set {
                _binaryInfo = value;
            }
        }

        public string binaryInfoHash {
            get {
                return _binaryInfoHash;
            }

            set {
                _binaryInfoHash = value;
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

        /// <summary>
        /// A copy of this model with its info migrated from <paramref name="inVersion"/>, or null when no migration takes it.
        /// </summary>
        public IModelBase<TInfo> UpgradeModel(DalvaTecBase sdk, int inVersion, List<MigrationBase> migrations, MigrationChainLink link) {
            // Find returns the first match in list order, so if two migrations share inVersion and
            // both accept this info's type, the earlier one wins. A null info never matches
            // because IsInstanceOfType returns false for null.
            var migration = migrations.Find(m => m.inVersion == inVersion && m.inType.IsInstanceOfType(info));
            if (migration == null) return null;
            // MemberwiseClone keeps the runtime type, so a News copy stays a News. The copy is
            // shallow: binaryInfo and originalJson are shared with this instance, and originalJson
            // still holds the pre-migration JSON.
            var upgraded = (ModelBase<TInfo>)MemberwiseClone();
            upgraded.info = (TInfo)migration.migrate(info);
            // For a migration whose outVersion is 2 this stores "2". If migrate returns something
            // that is not a TInfo, the cast above throws InvalidCastException before this line
            // runs.
            upgraded.infoVersion = migration.outVersion.ToString();
            return upgraded;
        }
    }
}
