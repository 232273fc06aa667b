#nullable disable
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using TalreZa.Api;
using TalreZa.Methods.Opts;
using TalreZa.Models;
using TalreZa.Exceptions;

namespace TalreZa.Methods
{
    public class QueryMethods : MethodsBase
    {
        public QueryMethods(DalvaTecBase sdk) : base(sdk) { }

        /// <inheritdoc cref="SelectQuery(SelectQueryOpts, QueryMethodOpts)"/>
        public async Task<IList<QueryItem<TInfo>>> SelectQuery<TInfo>(
            SelectQueryOpts selectOpts,
            QueryMethodOpts opts = null
        )
            where TInfo: class
        {
            // A null selectOpts runs the query with only the empty Key set.
            selectOpts = selectOpts ?? new SelectQueryOpts();
            // A null Key becomes an empty string so that it is still serialized, since null
            // members are left out of the JSON.
            selectOpts.Key ??= "";

            return await Fetch<QueryItem<TInfo>[]>(
                Methods.Query,
                selectOpts,
                opts
            );
        }

        /// <param name="selectOpts">The key of the data model that is built on the fly</param>
        /// <param name="opts">Settings for running the query</param>
        /// 
        /// <exception cref="System.UnauthorizedAccessException"/>
        /// <exception cref="HttpResponseException"/>
        public async Task<IList<QueryItem<object>>> SelectQuery(
            SelectQueryOpts selectOpts,
            QueryMethodOpts opts = null
        )
        {
            return await SelectQuery<object>(selectOpts, opts);
        }
    }
}
