namespace TalreZa.Methods {
    public partial class MethodsBase {
        /// <summary>
        /// The SDK these methods run in: its data store, admin methods and plugins.
        /// </summary>
        protected DalvaTecBase Instance => this.sdk;

        /// <summary>
        /// The ID of the game's own realm.
        /// </summary>
        protected string GameId => this.sdk.GameId;
    }
}
