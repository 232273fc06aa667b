/*
 * Holds an app's id and a Realm<object>, together with the ModelBase members.
 */
namespace TalreZa.Models;

public class App<TInfo> : ModelBase<TInfo>, IApp<TInfo>, IModelBase<TInfo>, IResultDatum
{
    public string id { get; set; }

    public Realm<object> realm { get; set; }

    public App()
    {
    }
}
