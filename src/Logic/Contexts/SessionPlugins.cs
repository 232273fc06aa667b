using System.Threading.Tasks;
using TalreZa.Models;

namespace TalreZa.Logic.Contexts
{
    /// <summary>
    /// A plugin that adds data to the sessions the SDK reads.
    /// </summary>
    public interface ISessionPlugin
    {
        /// <summary>
        /// The plugin answers with a session, which may be a different object from the one passed
        /// in.
        /// </summary>
        Task<ISession<TInfo>> HydrateSession<TInfo>(ISession<TInfo> session);
    }

    /// <summary>
    /// A plugin that is told when sessions are created and deleted.
    /// </summary>
    public interface ISessionHandlerPlugin
    {
        /// <summary>
        /// Takes the concrete Session type on creation and answers with one, so the plugin can hand
        /// back a changed session.
        /// </summary>
        Task<Session<TInfo>> OnSessionCreate<TInfo>(Session<TInfo> session);

        /// <summary>
        /// Deletion sees the session with untyped info, whatever type it was created with.
        /// </summary>
        Task OnSessionDelete(ISession<object> session);
    }
}
