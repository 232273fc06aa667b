using Newtonsoft.Json.Linq;

namespace TalreZa.Models
{
    /// <summary>
    /// A datum read without a model.
    /// </summary>
    public class RawResultDatum : IResultDatum
    {
        public JToken originalJson { get; set; }
    }
}
