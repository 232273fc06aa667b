/*
 * Runs the news operations through sdk.api.POST, sending a dictionary or an anonymous object as
 * the request body. Each generic method has an object-typed overload that forwards to it. Calls
 * that return a single item take the first element of the returned array, so an empty reply throws
 * InvalidOperationException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using TalreZa.Methods.Opts;
using static TalreZa.Methods.Opts.NewsMethodOpts;
using TalreZa.Models;

namespace TalreZa.Methods
{
    public class NewsMethods : MethodsBase
    {
        public NewsMethods(DalvaTecBase sdk) : base(sdk) { }

        public async Task<INews<TInfo>> DeleteNews<TInfo>(string id) where TInfo : class
        {
            return (await this.sdk.api.POST<News<TInfo>[]>("DeleteNews", new {id})).First();
        }

        public async Task<INews<object>> DeleteNews(string id)
        {
            return await this.DeleteNews<object>(id);
        }

        public async Task<IList<INews<TInfo>>> GetNewsList<TInfo>([Optional] NewsListOpts opts) where TInfo : class
        {
            var body = new Dictionary<string, object>();
            // Fields left at their default are not added to the body. When opts is null, each
            // check compares null with default and fails, so the body is sent empty.
            if (opts?.id != default) body["id"] = opts.id;
            if (opts?.sortDirection != default) body["sortDirection"] = opts.sortDirection;
            if (opts?.limit != default) body["limit"] = opts.limit;
            if (opts?.skip != default) body["skip"] = opts.skip;
            return await this.sdk.api.POST<News<TInfo>[]>("GetNewsList", body);
        }

        public async Task<IList<INews<object>>> GetNewsList([Optional] NewsListOpts opts)
        {
            return await this.GetNewsList<object>(opts);
        }

        public async Task<INews<TInfo>> GetNews<TInfo>(string id, [Optional] NewsOpts opts) where TInfo : class
        {
            var body = new Dictionary<string, object>
            {
                {"id", id}
            };
            // The id is always sent, and each option is added only when it is set, as in
            // GetNewsList.
            if (opts?.publishDate != default) body["publishDate"] = opts.publishDate;
            if (opts?.popUpCount != default) body["popUpCount"] = opts.popUpCount;
            if (opts?.title != default) body["title"] = opts.title;
            if (opts?.isPinned != default) body["isPinned"] = opts.isPinned;
            if (opts?.info != default) body["info"] = opts.info;
            if (opts?.priority != default) body["priority"] = opts.priority;
            return (await this.sdk.api.POST<Models.News<TInfo>[]>("GetNews", body)).First();
        }

        public async Task<INews<object>> GetNews(string id, [Optional] NewsOpts opts)
        {
            return await this.GetNews<object>(id, opts);
        }

        public async Task<News<T>> UpsertNews<T>(INews<T> news, [Optional] NewsOpts opts)
        {
            // All six content fields are always sent, even when they hold defaults. The id is read
            // only from opts and never from news, so without opts the body has no id.
            var body = new Dictionary<string, object>
            {
                {"publishDate", news.publishDate},
                {"popUpCount", news.popUpCount},
                {"title", news.title},
                {"isPinned", news.isPinned},
                {"info", news.info},
                {"priority", news.priority}
            };

            if (opts?.id != default) body["id"] = opts.id;
            return (await this.sdk.api.POST<News<T>[]>("UpsertNews", body)).First();
        }

        public async Task<News<object>> UpsertNews(INews news)
        {
            // The generic overload takes the id only from opts, so news.id is passed through
            // NewsOpts and rebaked() supplies the content fields.
            return await this.UpsertNews<object>(news.rebaked(), new NewsOpts {id = news.id});
        }

        public async Task<News<object>> UpsertNews()
        {
            // The explicit type argument binds this call to the generic overload with opts null,
            // so the body carries a default News<object>'s fields and no id.
            return await this.UpsertNews<object>(new News<object>());
        }
    }
}
