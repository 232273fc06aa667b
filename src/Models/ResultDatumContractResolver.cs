using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace TalreZa.Models
{
    /// <summary>
    /// Reads every public member of the response's data, whatever member serialization its interfaces ask for.
    /// </summary>
    public class ResultDatumContractResolver : DefaultContractResolver
    {
        private readonly Type dataType;

        public ResultDatumContractResolver(Type dataType)
        {
            this.dataType = dataType;
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            var isData = type == dataType || typeof(IResultDatum).IsAssignableFrom(type);
            return base.CreateProperties(type, isData ? MemberSerialization.OptOut : memberSerialization);
        }
    }
}
