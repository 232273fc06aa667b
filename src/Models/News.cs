/*
 * Extends the base model with news fields: an id, publish date and title, plus a nullable pop-up
 * count, pinned flag and priority. The non-generic News fixes the info type to object for callers
 * that keep info untyped.
 */
namespace TalreZa.Models {
    public class News<TInfo> : ModelBase<TInfo>, INews<TInfo>, IModelBase<TInfo>, IResultDatum {
        private string _id;

        private string _publishDate;

        /// <summary>
        /// Nullable, like isPinned and priority, so a value never set stays null instead of reading
        /// as 0 or false.
        /// </summary>
        private int? _popUpCount;

        private string _title;

        private bool? _isPinned;

        private int? _priority;

        public string id {
            get {
                return _id;
            }

            set {
                _id = value;
            }
        }

        public string publishDate {
            get {
                return _publishDate;
            }

            set {
                _publishDate = value;
            }
        }

        public int? popUpCount {
            get {
                return _popUpCount;
            }

            set {
                _popUpCount = value;
            }
        }

        public string title {
            get {
                return _title;
            }

            set {
                _title = value;
            }
        }

        public bool? isPinned {
            get {
                return _isPinned;
            }

            set {
                _isPinned = value;
            }
        }

        public int? priority {
            get {
                return _priority;
            }

            set {
                _priority = value;
            }
        }

        /// <summary>
        /// Assigns nothing itself; every field here starts null and the inherited fields start at
        /// their defaults.
        /// </summary>
        public News() {
        }
    }

    /// <summary>
    /// A news item whose info is untyped.
    /// </summary>
    public class News : News<object>, INews {
    }
}
