namespace TalreZa.Models {
    public class News<TInfo> : ModelBase<TInfo>, INews<TInfo>, IModelBase<TInfo>, IResultDatum {
        private string _id;

        public string id {
            get {
                return _id;
            }

            set {
                _id = value;
            }
        }

        public News() {
        }
    }
}
